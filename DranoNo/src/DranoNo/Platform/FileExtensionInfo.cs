using System.Globalization;
using System.Text;
using System;

namespace DranoNo.Platform
{
	/// <summary>
	/// <para>
	/// <see cref="FileExtensionInfo"/> maintains what file extensions and formats avaibale
	/// for a file type. Normally used when you want to create instances of <c>DocumentType</c>.
	/// </para>
	/// </summary>
	public sealed class FileExtensionInfo : IFileExtensionInfo
	{
		private string mExtension;
		private string mDescription;
		private DocFormats mFormat;

		/// <summary>
		/// Creates a new instance of <see cref="FileExtensionInfo"/>.
		/// </summary>
		/// <param name="extension">The file exension.</param>
		/// <param name="description">The textual description of the file type.</param>
		/// <param name="format">The documnet formats supported.</param>
		public FileExtensionInfo(string extension, string description, DocFormats format)
		{
			mExtension = extension;
			mDescription = description;
			mFormat = format;
		}

		/// <summary>
		/// Gets the extension to associate with a file type.
		/// </summary>
		public string Extension
		{
			get { return mExtension; }
		}

		/// <summary>
		/// Gets the description of a file type.
		/// </summary>
		public string Description
		{
			get { return mDescription; }
		}

		/// <summary>
		/// Gets the document format supported.
		/// </summary>
		public DocFormats Format
		{
			get { return mFormat; }
		}

		/// <summary>
		/// Gets the document format based on a specified file extension.
		/// </summary>
		public DocFormats GetFormatForExtension(string extension)
		{
			// The Xml and Text variants are the base pattern plus one letter, e.g. "*.mdl" gives
			// "*.mdlx" and "*.mdlt".
			string xmlExtension = mExtension + "x";
			string txtExtension = mExtension + "t";

			DocFormats result = DocFormats.None;

			// The suffixed forms are checked before the base extension and whatever mFormat
			// declares, so an "x" or "t" name always maps to Xml or Text here.
			if (xmlExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
				result = DocFormats.Xml;
			else if (txtExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
				result = DocFormats.Text;
			else if (mExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
			{
				switch (mFormat)
				{
				case DocFormats.Text:
				case DocFormats.Binary:
				case DocFormats.Xml:
					result = mFormat;
					break;
				// Any combined or None value on the base extension is reported as Binary.
				default:
					result = DocFormats.Binary;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the save as dialog file type filter string based on the supported document formats.
		/// </summary>
		public string Filter
		{
			get
			{
                StringBuilder sb = new StringBuilder();

                switch (mFormat)
				{
				// Each entry is "description (pattern)|pattern" and entries are joined by "|", the
				// layout the file dialog filter expects, e.g. "Model (*.mdl)|*.mdl|Model as Xml
				// (*.mdlx)|*.mdlx".
				case (DocFormats.Binary | DocFormats.Xml):
                    sb.Append(string.Format(CultureInfo.CurrentCulture, "{0} ({1})|{1}", mDescription, mExtension));
					sb.Append(string.Format(CultureInfo.CurrentCulture, "|{0} as Xml ({1}x)|{1}x", mDescription, mExtension));
					break;
				case (DocFormats.Binary | DocFormats.Text):
                    sb.Append(string.Format(CultureInfo.CurrentCulture, "{0} ({1})|{1}", mDescription, mExtension));
					sb.Append(string.Format(CultureInfo.CurrentCulture, "|{0} as Text ({1}t)|{1}t", mDescription, mExtension));
					break;
				case (DocFormats.Binary | DocFormats.Xml | DocFormats.Text):
                    sb.Append(string.Format(CultureInfo.CurrentCulture, "{0} ({1})|{1}", mDescription, mExtension));
					sb.Append(string.Format(CultureInfo.CurrentCulture, "|{0} as Xml ({1}x)|{1}x", mDescription, mExtension));
					sb.Append(string.Format(CultureInfo.CurrentCulture, "|{0} as Text ({1}t)|{1}t", mDescription, mExtension));
					break;
				case (DocFormats.Xml | DocFormats.Text):
					sb.Append(string.Format(CultureInfo.CurrentCulture, "{0} as Xml ({1}x)|{1}x", mDescription, mExtension));
					sb.Append(string.Format(CultureInfo.CurrentCulture, "|{0} as Text ({1}t)|{1}t", mDescription, mExtension));
					break;
				// Single formats and None produce only the base-extension
				// entry.
				default:
                    sb.Append(string.Format(CultureInfo.CurrentCulture, "{0} ({1})|{1}", mDescription, mExtension));
					break;
				}

				return sb.ToString();
			}
		}

		/// <summary>
		/// Ascertains whether this instance of <c>FileExtensionInfo</c> supports the
		/// specified <c>extension</c>.
		/// </summary>
		/// <returns><c>true</c> if this instance of <c>FileExtensionInfo</c>
		/// supports the specified <c>extension</c>, <c>false</c> otherwise.
		/// </returns>
		public bool ContainsExtension(string extension, ref DocFormats format)
		{
			bool found = false;
			format = DocFormats.None;

			if (extension != null)
			{
				// A bare ".mdl" is turned into "*.mdl" so it compares against mExtension, which
				// this method expects in wildcard form; an empty string is left as is and matches
				// nothing.
				if (extension.Length > 0 && extension[0] == '.')
					extension = "*" + extension;

				string xmlExtension = mExtension + "x";
				string txtExtension = mExtension + "t";

				// A single-format type matches only the base extension; format is set before the
				// match is known, and line 210 clears it again on a miss.
				if ((mFormat == DocFormats.Binary) ||
					(mFormat == DocFormats.Text) ||
					(mFormat == DocFormats.Xml))
				{
					format = mFormat;
					found = mExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase);
				}
				else if (mFormat == (DocFormats.Binary | DocFormats.Xml))
				{
					if (mExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
					{
						format = DocFormats.Binary;
						found = true;
					}
					else if (xmlExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
					{
						format = DocFormats.Xml;
						found = true;
					}
				}
				else if (mFormat == (DocFormats.Binary | DocFormats.Text))
				{
					if (mExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
					{
						format = DocFormats.Binary;
						found = true;
					}
					else if (txtExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
					{
						format = DocFormats.Text;
						found = true;
					}
				}
				else if (mFormat == (DocFormats.Xml | DocFormats.Text))
				{
					if (xmlExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
					{
						format = DocFormats.Xml;
						found = true;
					}
					else if (txtExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
					{
						format = DocFormats.Text;
						found = true;
					}
				}
				else if (mFormat == (DocFormats.Binary | DocFormats.Xml | DocFormats.Text))
				{
					if (mExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
					{
						format = DocFormats.Binary;
						found = true;
					}
					else if (xmlExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
					{
						format = DocFormats.Xml;
						found = true;
					}
					else if (txtExtension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
					{
						format = DocFormats.Text;
						found = true;
					}
				}

				// On a miss the out value is always None, whatever branch ran.
				if (!found)
					format = DocFormats.None;
			}

			return found;
		}

        /// <summary>
        /// Hashes case-insensitively so that instances equal under Equals, which ignores case,
        /// share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (mExtension == null)
                return base.GetHashCode();
            return StringComparer.InvariantCultureIgnoreCase.GetHashCode(mExtension);
        }

        public override bool Equals(object obj)
        {
            // Non-FileExtensionInfo arguments, including null, fall back to reference equality.
            FileExtensionInfo fei = obj as FileExtensionInfo;
            if (null != fei)
                return mExtension.Equals(fei.mExtension, StringComparison.InvariantCultureIgnoreCase);
            else
                return base.Equals(obj);
        }
	}
}
