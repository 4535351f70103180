/*
 * Holds descriptive author data (name, firm, description, phone, web address, version) behind
 * read/write properties. The parameterless constructor starts the version at 0.0.0, while the
 * other constructor fills every field from another IAuthorInformation.
 */
using System;

namespace DranoNo.Platform
{
	/// <summary>Аннотация к элементу библиотеки</summary>
	public sealed class AuthorInformation : IAuthorInformation
	{
		// реализация
		private string mAuthor;
		private string mFirm;
		private string mDescription;
		private string mPhone;
		private string mWeb;
		private Version mVersion;

		/// <summary>Create</summary>
		public AuthorInformation()
		{
			mVersion = new Version(0, 0, 0);
		}
		
		/// <summary>Copy-constructor</summary>
		public AuthorInformation(IAuthorInformation authorInfo)
		{
			// With a null source every field stays null, mVersion included, so Version then
			// returns null rather than 0.0.0.
			if (authorInfo != null)
			{
				mAuthor = authorInfo.Name;
				mFirm = authorInfo.Firm;
				mDescription = authorInfo.Description;
				mPhone = authorInfo.Phone;
				mWeb = authorInfo.Web;
				mVersion = new Version(authorInfo.Version);
			}
		}

		/// <summary><see cref="IAuthorInformation.Name">IAuthorInformation.Name</see></summary>
		public string Name
		{
			get { return mAuthor; }
			set { mAuthor = value; }
		}

		public string Firm
		{
			get { return mFirm; }
			set { mFirm = value; }
		}

		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; }
		}

		public string Phone
		{
			get { return mPhone; }
			set { mPhone = value; }
		}

		public string Web
		{
			get { return mWeb; }
			set { mWeb = value; }
		}

		public IVersion Version
		{
			get { return mVersion; }
			// Stores a new Version built from the given value, not the value itself.
			set { mVersion = new Version(value); }
		}
	}
}
