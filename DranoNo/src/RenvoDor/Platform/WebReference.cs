/*
 * Holds a name, a web address and a flag for opening a browser, all set once by a constructor and
 * read through properties.
 */
using System;

namespace RenvoDor.Platform
{
	public sealed class WebReference
	{
		private string mName;
		private Uri mUri;
		private bool mOpenBrowser;

		public WebReference(string name, string uri, bool openBrowser)
		{
			mName = name;
			mOpenBrowser = openBrowser;
			try
			{
				var uriBuilder = new UriBuilder(uri);
				mUri = uriBuilder.Uri;
			}
			catch (UriFormatException)
			{
			}
			catch (ArgumentNullException)
			{
			}
		}

		public WebReference(string name, Uri uri, bool openBrowser)
		{
			mName = name;
			// Rebuilds the address from its string form; a null uri throws here.
			mUri = new Uri(uri.ToString());
			mOpenBrowser = openBrowser;
		}

		public string Name => mName;

		public Uri Uri => mUri;

		public bool OpenBrowser => mOpenBrowser;
	}
}
