using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace PackageSetup
{
	/// <summary>
	/// Reads the entries of a package archive (zip), on System.IO.Compression.
	/// </summary>
	internal class ZipStorer
	{
		/// <summary>
		/// One entry of the archive's central directory.
		/// </summary>
		public struct ZipFileEntry
		{
			/// <summary>
			/// The entry's name as stored in the archive.
			/// </summary>
			public string FilenameInZip;
		}

		private ZipArchive mArchive;

		/// <summary>
		/// Opens the archive file; read access opens it read-only.
		/// </summary>
		public static ZipStorer Open( string filename, FileAccess access )
		{
			ZipStorer zip = new ZipStorer();
			FileStream stream = new FileStream( filename, FileMode.Open, access );
			zip.mArchive = new ZipArchive( stream, access == FileAccess.Read ? ZipArchiveMode.Read : ZipArchiveMode.Update );
			return zip;
		}

		/// <summary>
		/// Lists the entries of the archive.
		/// </summary>
		public List<ZipFileEntry> ReadCentralDir()
		{
			List<ZipFileEntry> entries = new List<ZipFileEntry>();
			foreach ( ZipArchiveEntry entry in mArchive.Entries )
			{
				ZipFileEntry item = new ZipFileEntry();
				item.FilenameInZip = entry.FullName;
				entries.Add( item );
			}
			return entries;
		}

		/// <summary>
		/// Returns the entry's content as text.
		/// </summary>
		public string ExtractStoredFileToString( ZipFileEntry entry )
		{
			using ( StreamReader reader = new StreamReader( OpenEntry( entry ) ) )
			{
				return reader.ReadToEnd();
			}
		}

		/// <summary>
		/// Writes the entry's content to the file; throws on failure.
		/// </summary>
		public void ExtractStoredFile( ZipFileEntry entry, string filename )
		{
			using ( Stream input = OpenEntry( entry ) )
			using ( FileStream output = File.Create( filename ) )
			{
				input.CopyTo( output );
			}
		}

		/// <summary>
		/// Closes the archive and its file.
		/// </summary>
		public void Close()
		{
			mArchive.Dispose();
		}

		private Stream OpenEntry( ZipFileEntry entry )
		{
			ZipArchiveEntry item = mArchive.GetEntry( entry.FilenameInZip );
			if ( item == null )
			{
				throw new FileNotFoundException( entry.FilenameInZip );
			}
			return item.Open();
		}
	}
}
