/*
 * Installs zipped add-in packages found in a folder: it reads each package's manifest, extracts
 * the listed files into folders under an application root, and then rewrites the paths stored in
 * the extracted XML descriptors so they point where the assemblies and images actually landed.
 * InstallPackages walks the package folder and calls InstallPackage for each file. InstallPackage
 * parses the manifest, uses ExtractFile and IsPathWithin to place files, and finishes with
 * UpdateRelativePaths, which sends each descriptor by extension to one of the Update*Paths
 * methods. Those methods locate files with GetClassPath and FindFilePath and save a descriptor
 * only when something was changed. The static fields mBasePath, mInstallDir and mAddinFile carry
 * state from the manifest parse into the path updates, so one package must be fully processed
 * before another starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;
using ClassInfo = RenvoDor.Platform.Serialization.ClassInfo;
using Template = RenvoDor.Platform.Serialization.Template;





namespace PackageSetup
{
	/// <summary>
	/// All members are static and share the fields at the bottom of the class, so the class holds
	/// the state of the package currently being installed.
	/// </summary>
	public static class PkgInstaller
	{
		#region public methods
		/// <summary>
		/// Installs every .sbpkg file in packageDir into unpackDir; nothing happens unless both
		/// folders exist. A package that throws keeps its original name and the loop moves on to
		/// the next one. Only exceptions raised outside the per-package loop, such as from
		/// GetFiles, are collected and written to a fixed error file when the method ends.
		/// </summary>
		public static void InstallPackages( string packageDir, string unpackDir )
		{
			StringBuilder sb = new StringBuilder();

			try
			{
				///// Install the packages.
				if ( Directory.Exists( packageDir ) && Directory.Exists( unpackDir ) )
				{
					foreach ( string sbpkgFile in Directory.GetFiles( packageDir, "*.sbpkg" ) )
					{
						try
						{
							// The unpack folder serves as both the application path and the root
							// that all installed files must stay within. Paths are made relative to
							// the folder itself, so the application path ends in a separator.
							InstallPackage( sbpkgFile, unpackDir.TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar, unpackDir );

							// Adding the .installed suffix means the "*.sbpkg" search no longer
							// matches the file, so a later run does not install it again. The
							// rename happens only after InstallPackage returns without throwing.
							File.Move( sbpkgFile, sbpkgFile + ".installed" );
						}
						catch ( Exception ex )
						{
						    string msg = ex.Message;
						}
					}
				}
			}
			catch ( Exception ex )
			{
                sb.AppendLine( ex.Message );
			}
			finally
			{
				// The log file is created only when an error was recorded, and StreamWriter
				// overwrites any earlier contents.
				if ( sb.Length > 0 )
				{
					StreamWriter writer = new StreamWriter( "C:\\DranoNo Package Error.txt" );

					writer.Write( sb.ToString() );
					writer.Close();
				}
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// Opens the package as a zip, finds the entry named by strManifest and walks it line by
		/// line. Lines starting with ';' are ignored. A bracketed line ending in ".addin]" names
		/// the descriptor, and the next non-section line gives the install folder as key=value.
		/// Other bracketed lines pick a target folder, and plain lines are file names to extract
		/// there. A package with no manifest entry, or an empty one, installs nothing.
		/// </summary>
		private static void InstallPackage( string packageName, string appPath, string rootPath )
		{
			string strPkgManifest = string.Empty;

			ZipStorer zipFile = ZipStorer.Open( packageName, FileAccess.Read );
			// If several entries share the manifest name, the last one read wins.
			foreach ( ZipStorer.ZipFileEntry entry in zipFile.ReadCentralDir() )
			{
				if ( entry.FilenameInZip == strManifest )
				{
					strPkgManifest = zipFile.ExtractStoredFileToString( entry );
				}
			}

			if ( string.IsNullOrEmpty( strPkgManifest ) )
				return;

			// Lines are separated by CRLF pairs, and RemoveEmptyEntries drops empty lines before
			// the loop sees them.
			string[] manifestSections = strPkgManifest.Split( new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries );
			try
			{
				// mBasePath must be set before any section is resolved, since Addin Root, App Root
				// and InstallDir all build on it.
				mBasePath = rootPath;

				string strCurrDir = string.Empty;
				string strInstallDir = string.Empty;

				bool bInstallDir = false;

				foreach ( string line in manifestSections )
				{
					string lineEntry = line.Trim();
					if ( ( lineEntry.Length > 0 ) && ( lineEntry[0] != ';' ) )
					{
						///// addin index
						if ( lineEntry.Contains( ".addin]" ) )
						{
							// Strips the surrounding brackets, so "[Tool.addin]" gives
							// "Tool.addin". It also sets bInstallDir so the next plain line is
							// read as the install folder rather than as a file to extract.
							mAddinFile = lineEntry.Substring( 1, lineEntry.Length - 2 );
							bInstallDir = true;
						}
						else if ( lineEntry[0] == '[' )
						{
							///// Get specified path.
							string strPath = lineEntry.Substring( 1, lineEntry.Length - 2 );
							// A section name that matches none of the three branches leaves
							// strCurrDir as it was, so its files go to the previous section's
							// folder.
							if ( strPath.Contains( strAddinRoot ) )
							{
								// Example: with mBasePath "C:\App" and install folder
								// "Addins\Tool", "Addin Root\Images" becomes
								// "C:\App\Addins\Tool\Images". A result that resolves outside
								// mBasePath clears strCurrDir, so the file lines under that
								// section are skipped. This depends on the install-folder line
								// having appeared earlier in the manifest.
								strCurrDir = strPath.Replace( strAddinRoot, Path.Combine( mBasePath, strInstallDir ) );
								if ( !IsPathWithin( strCurrDir, mBasePath ) )
								{
									strCurrDir = string.Empty;
								}
							}
							else if ( strPath == strAppRoot )
							{
								strCurrDir = mBasePath;
							}
							else if ( strPath == strSysDir )
							{
								strCurrDir = Environment.GetFolderPath( Environment.SpecialFolder.System );
							}

							///// Verify that the path exists.
							if ( !Directory.Exists( strCurrDir ) )
							{
								// An empty strCurrDir makes CreateDirectory throw, which is caught
								// here and keeps it empty. The same happens if the folder cannot
								// be created, so that section's files are skipped.
								try
								{
									///// Create the path if it doesn't exist.
									Directory.CreateDirectory( strCurrDir );
								}
								catch
								{
									strCurrDir = string.Empty;
								}
							}
						}
						else if ( bInstallDir )
						{
							///// Save the install directory
							strInstallDir = lineEntry.Split( '=' )[1];
							// The value is the text after the first '=' up to any second one, so
							// "Dir=Addins\Tool" gives "Addins\Tool". A folder that resolves
							// outside mBasePath aborts the whole package with
							// InvalidDataException, which InstallPackages catches per package.
							if ( !IsPathWithin( Path.Combine( mBasePath, strInstallDir ), mBasePath ) )
							{
								throw new InvalidDataException( "Install directory is outside the application folder: " + strInstallDir );
							}
							mInstallDir = strInstallDir;
							bInstallDir = false;
						}
						else if ( strCurrDir != string.Empty )
						{
							// Slot 1 receives ExtractFile's "True" or "False" result, and slot 2
							// holds the folder's relative path.
							string[] parameters = { lineEntry, string.Empty, PluginManager.GetRelativePath( strCurrDir ) };

							// The IsPathWithin check below keeps a file name such as "..\x.dll"
							// from being written outside the section folder; such lines are
							// skipped without notice.
							string fileName = Path.Combine( strCurrDir, lineEntry );

							///// Extract the file to the apropriate folder.
							if ( IsPathWithin( fileName, strCurrDir ) )
							{
								ExtractFile( zipFile, fileName, lineEntry, parameters );
							}
						}
					}
				}

				// Once the manifest is processed, the descriptor named in the .addin section is
				// extracted into rootPath plus the install folder. Its paths, and those of the
				// other descriptors beside it, are then adjusted.
				string addinFile = Path.Combine( rootPath, strInstallDir );
				addinFile = Path.Combine( addinFile, mAddinFile );

				///// We need to extract the wizard extension file.
				string[] args = { mAddinFile, string.Empty, ".\\" + strInstallDir };

				if ( IsPathWithin( addinFile, rootPath ) )
				{
					ExtractFile( zipFile, addinFile, mAddinFile, args );
				}

				///// Change all absolute paths to relative
				UpdateRelativePaths( appPath );
			}
			finally
			{
				// The zip is closed even when manifest processing throws, for example on an
				// install folder outside the root.
				zipFile.Close();
			}

			return;
		}

		/// <summary>
		/// Scans only the top level of InstallDir, not its subfolders, and picks a handler by file
		/// extension, compared case-insensitively. appPath is passed on for relative-path
		/// conversion, while path is the folder searched for images. Nothing happens if no install
		/// folder was read from the manifest.
		/// </summary>
		private static void UpdateRelativePaths( string appPath )
		{
			if ( !string.IsNullOrEmpty( mInstallDir ) )
			{
				string path = InstallDir;
				foreach ( string filename in Directory.GetFiles( path ) )
				{
					FileInfo info = new FileInfo( filename );

					if ( string.Compare( info.Extension, strAddinExt, true ) == 0 )
					{
						UpdateAddinInfoPaths( filename, appPath, path );
					}
					else if ( string.Compare( info.Extension, ".brix", true ) == 0 )
					{
						UpdateBrixPaths( filename, appPath, path );
					}
					else if ( string.Compare( info.Extension, ".doctemplate", true ) == 0 )
					{
						UpdateDocTemplatePaths( filename, appPath, path );
					}
					else if ( string.Compare( info.Extension, ".viewtemplate", true ) == 0 )
					{
						UpdateViewTemplatePaths( filename, appPath, path );
					}
				}
			}
		}

		/// <summary>
		/// Extracts the entry whose stored name equals zipItem exactly into filename, replacing any
		/// file already there. The target is deleted even when the entry is not in the archive.
		/// display[1] is set to "True" or "False" from bool.ToString(), and any other exception is
		/// absorbed by the outer catch.
		/// </summary>
		private static void ExtractFile( ZipStorer zipFile, string filename, string zipItem, string[] display )
		{
			try
			{
				ZipStorer.ZipFileEntry itemInfo = new ZipStorer.ZipFileEntry();

				bool bFound = false;
                                // The central directory is read again on every call rather than
                                // reusing the list from InstallPackage.
                                List<ZipStorer.ZipFileEntry> entries = zipFile.ReadCentralDir();
				foreach ( ZipStorer.ZipFileEntry entry in entries)
				{
					if ( entry.FilenameInZip == zipItem )
					{
						itemInfo = entry;
						bFound = true;
						break;
					}
				}

				if ( File.Exists( filename ) )
				{
					File.Delete( filename );
				}

				if ( bFound )
				{
					try
					{
						zipFile.ExtractStoredFile( itemInfo, filename );

						if ( display != null )
							display[1] = true.ToString();
					}
					catch
					{
						if ( display != null )
							display[1] = false.ToString();
					}
				}
				else
					display[1] = false.ToString();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Both paths are made absolute and given exactly one trailing separator before the prefix
		/// test. As a result, "C:\App2\x" is not treated as inside "C:\App", while a path equal to
		/// baseDir counts as inside. The comparison ignores case, and any path that GetFullPath
		/// rejects yields false.
		/// </summary>
		private static bool IsPathWithin( string path, string baseDir )
		{
			try
			{
				string fullPath = Path.GetFullPath( path ).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar;
				string fullBase = Path.GetFullPath( baseDir ).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar;
				return fullPath.StartsWith( fullBase, StringComparison.OrdinalIgnoreCase );
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Searches depth-first for assembly + ".dll" starting at path and returns the folder that
		/// holds it, or null. Subfolders are tried in the order GetDirectories returns them. The
		/// mBasePath check runs at every level, so when the base folder holds the DLL, the first
		/// leaf folder reached that lacks it returns mBasePath and the remaining siblings are not
		/// searched.
		/// </summary>
		private static string GetClassPath( string assembly, string path )
		{
			string dllFile = assembly + ".dll";

			if ( File.Exists( Path.Combine( path, dllFile ) ) )
			{
				return path;
			}

			string[] dirs = Directory.GetDirectories( path );
			foreach ( string dir in dirs )
			{
				string found = GetClassPath( assembly, dir );
				if ( found != null )
					return found;

			}


			if ( File.Exists( Path.Combine( mBasePath, dllFile ) ) )
			{
				return mBasePath;
			}

			return null;
		}

		/// <summary>
		/// Runs the same depth-first walk for a file name, compared case-insensitively, and returns
		/// the containing folder or null. Callers pass the result to Path.Combine, which throws on
		/// null; the caller's catch then ends that descriptor's update without saving.
		/// </summary>
		private static string FindFilePath( string filename, string installPath )
		{
			string[] files = Directory.GetFiles( installPath );
			foreach ( string fname in files )
			{
				FileInfo info = new FileInfo( fname );

				if ( string.Compare( info.Name, filename, true ) == 0 )
				{
					return installPath;
				}
			}

			string[] dirs = Directory.GetDirectories( installPath );
			foreach ( string dirname in dirs )
			{
				string foundPath = FindFilePath( filename, dirname );
				if ( foundPath != null )
					return foundPath;
			}

			return null;
		}

		/// <summary>
		/// Absolute install folder: mBasePath combined with the folder read from the manifest.
		/// </summary>
		private static string InstallDir
		{
			get { return Path.Combine( mBasePath, mInstallDir ); }
		}

		/// <summary>
		/// Loads the .addin descriptor with XmlSerializer. For each ClassInfo in its four template
		/// lists, it points path at the folder where GetClassPath finds the assembly. If the DLL
		/// sits in the install folder itself, path becomes ".\" plus the install folder; otherwise
		/// it becomes the relative form of the found folder. Entries whose DLL is not found keep
		/// their path, and the file is rewritten only when an entry changed.
		/// </summary>
		private static void UpdateAddinInfoPaths( string filename, string appPath, string path )
		{
			try
			{
				addin info = null;
				XmlSerializer serializer = new XmlSerializer( typeof( addin ) );

				bool bEdited = false;
				using ( System.Xml.XmlReader reader = System.Xml.XmlReader.Create( filename ) )
				{
					try
					{
						info = new addin();
						// If deserialization fails, info keeps the freshly constructed addin and
						// the checks below run on that.
						info = (addin)serializer.Deserialize( reader );
					}
					catch
					{
					}
				}

				if ( info.docTemplates != null )
				{
					foreach ( TemplateEntry entry in info.docTemplates )
					{
						ClassInfo cInfo = entry.Item as ClassInfo;
						if ( cInfo != null )
						{
							string classPath = GetClassPath( cInfo.assembly, InstallDir );
							if ( classPath != null )
							{
								///// The file has been installed in an alternate location.
								if ( string.Compare( classPath, Path.Combine( mBasePath, mInstallDir ) ) != 0 )
								{
									// This list converts with the one-argument GetRelativePath,
									// whereas the other three lists pass appPath.
									cInfo.path = PluginManager.GetRelativePath( classPath );
									bEdited = true;
								}
								else if (string.Compare( cInfo.path, ".\\" + mInstallDir, true ) != 0 )
								{
									cInfo.path = ".\\" + mInstallDir;
									bEdited = true;
								}
							}
						}
					}
				}

				if ( info.viewTemplates != null )
				{
					foreach ( TemplateEntry entry in info.viewTemplates )
					{
						ClassInfo cInfo = entry.Item as ClassInfo;
						if ( cInfo != null )
						{
							string classPath = GetClassPath( cInfo.assembly, InstallDir );
							if ( classPath != null )
							{
								///// The file has been installed in an alternate location.
								if ( string.Compare( classPath, Path.Combine( mBasePath, mInstallDir ) ) != 0 )
								{
									cInfo.path = PluginManager.GetRelativePath( classPath, appPath );
									bEdited = true;
								}
								else if ( string.Compare( cInfo.path, ".\\" + mInstallDir, true ) != 0 )
								{
									cInfo.path = ".\\" + mInstallDir;
									bEdited = true;
								}
							}
						}

					}
				}

				if ( info.extensions != null )
				{
					foreach ( TemplateEntry entry in info.extensions )
					{
						ClassInfo cInfo = entry.Item as ClassInfo;
						if ( cInfo != null )
						{
							string classPath = GetClassPath( cInfo.assembly, InstallDir );
							if ( classPath != null )
							{
								///// The file has been installed in an alternate location.
								if ( string.Compare( classPath, Path.Combine( mBasePath, mInstallDir ) ) != 0 )
								{
									cInfo.path = PluginManager.GetRelativePath( classPath, appPath );
									bEdited = true;
								}
								else if ( string.Compare( cInfo.path, ".\\" + mInstallDir, true ) != 0 )
								{
									cInfo.path = ".\\" + mInstallDir;
									bEdited = true;
								}
							}
						}
					}
				}

				if ( info.brixTemplates != null )
				{
					foreach ( TemplateEntry entry in info.brixTemplates )
					{
						ClassInfo cInfo = entry.Item as ClassInfo;
						if ( cInfo != null )
						{
							string classPath = GetClassPath( cInfo.assembly, InstallDir );
							if ( classPath != null )
							{
								///// The file has been installed in an alternate location.
								if ( string.Compare( classPath, Path.Combine( mBasePath, mInstallDir ) ) != 0 )
								{
									cInfo.path = PluginManager.GetRelativePath( classPath, appPath );
									bEdited = true;
								}
								else if ( string.Compare( cInfo.path, ".\\" + mInstallDir, true ) != 0 )
								{
									cInfo.path = ".\\" + mInstallDir;
									bEdited = true;
								}
							}
						}
					}
				}

				if ( bEdited )
				{
					using ( System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create( filename ) )
					{
						serializer.Serialize( writer, info );
					}
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// Updates a .brix descriptor. For every template it rewrites the property editor paths;
		/// for a Brix it also updates the image path and the renvoDor and dataBrix assembly
		/// folders, and for a Connection the simConnection folder. Unlike the .addin case, an
		/// assembly found anywhere sets the relative path and marks the file edited even when the
		/// value is unchanged.
		/// </summary>
		private static void UpdateBrixPaths( string filename, string appPath, string path )
		{
			try
			{
				brixSet info = null;

				XmlSerializer serializer = new XmlSerializer( typeof( brixSet ) );

				bool bEdited = false;
				using ( System.Xml.XmlReader reader = System.Xml.XmlReader.Create( filename ) )
				{
					try
					{
						info = new brixSet();
						info = (brixSet)serializer.Deserialize( reader );
					}
					catch
					{
					}
				}

				if ( info.Items != null )
				{
					foreach ( Template brixInfo in info.Items )
					{
						// Using |= keeps earlier edits recorded when this template's properties
						// need none.
						bEdited |= UpdatePropertySettings( appPath, brixInfo.properties );

						Brix brix = brixInfo as Brix;
						Connection conn = brixInfo as Connection;
						if ( brix != null )
						{
							if ( brix.image != null )
							{
								if ( brix.image.path != null )
								{
									FileInfo imageInfo = new FileInfo( brix.image.path );
									// The image is looked up by file name alone under path, so a
									// stored absolute or stale location is replaced by wherever
									// the file was extracted, then made relative to appPath.
									string imagePath = FindFilePath( imageInfo.Name, path );

									imagePath = Path.Combine( imagePath, imageInfo.Name );
									imagePath = PluginManager.GetRelativePath( imagePath, appPath );
									if ( brix.image.path != imagePath )
									{
										brix.image.path = imagePath;
										bEdited = true;
									}
								}
							}
							if ( brix.renvoDor != null )
							{
								if ( brix.renvoDor.assembly != null )
								{
									string classPath = GetClassPath( brix.renvoDor.assembly, InstallDir );
									if ( classPath != null )
									{
										brix.renvoDor.path = PluginManager.GetRelativePath( classPath, appPath );
										bEdited = true;
									}
								}
							}

							if ( brix.dataBrix != null )
							{
								if ( brix.dataBrix.assembly != null )
								{
									string classPath = GetClassPath( brix.dataBrix.assembly, InstallDir );
									if ( classPath != null )
									{
										brix.dataBrix.path = PluginManager.GetRelativePath( classPath, appPath );
										bEdited = true;
									}
								}
							}
						}
						else if ( conn != null )
						{
							if ( conn.simConnection != null )
							{
								if ( conn.simConnection.assembly != null )
								{
									string classPath = GetClassPath( conn.simConnection.assembly, InstallDir );
									if ( classPath != null )
									{
										conn.simConnection.path = PluginManager.GetRelativePath( classPath, appPath );
										bEdited = true;
									}
								}
							}

						}
					}
				}

				if ( bEdited )
				{
					using ( System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create( filename ) )
					{
						serializer.Serialize( writer, info );
					}
				}
			}
			catch ( Exception ex )
			{ }
		}

		/// <summary>
		/// Applies the same pattern to a .doctemplate loaded through BrixFactory. It updates the
		/// property editors, the large and small images, the document class and each process class;
		/// SimProcessInfo processes also update their universe, scheduler and world.
		/// </summary>
		private static void UpdateDocTemplatePaths( string filename, string appPath, string path )
		{
			try
			{
				DocTemplate info = RenvoDor.Platform.BrixFactory.LoadDocTemplate( filename );

				bool bEdited = false;

				if ( info.properties != null )
				{
					// Plain assignment works here because this is the first change check in the
					// method.
					bEdited = UpdatePropertySettings( appPath, info.properties );
				}

				if ( info.largeImage != null )
				{
					FileInfo imageInfo = new FileInfo( info.largeImage.path );

					string imagePath = FindFilePath( imageInfo.Name, path );
					imagePath = Path.Combine( imagePath, imageInfo.Name );
					imagePath = PluginManager.GetRelativePath( imagePath, appPath );
					if ( info.largeImage.path != imagePath )
					{
						info.largeImage.path = imagePath;
						bEdited = true;
					}
				}

				if ( info.smallImage != null )
				{
					FileInfo imageInfo = new FileInfo( info.smallImage.path );

					string imagePath = FindFilePath( imageInfo.Name, path );
					imagePath = Path.Combine( imagePath, imageInfo.Name );
					imagePath = PluginManager.GetRelativePath( imagePath, appPath );
					if ( info.smallImage.path != imagePath )
					{
						info.smallImage.path = imagePath;
						bEdited = true;
					}
				}

				if ( ( info.doc != null ) && ( info.doc.@class != null ) )
				{
					if ( info.doc.@class != null )
					{
						string docPath = GetClassPath( info.doc.assembly, InstallDir );
						info.doc.path = PluginManager.GetRelativePath( docPath, appPath );
						bEdited = true;
					}
				}

				if ( info.processes != null )
				{
					foreach ( ProcessInfo item in info.processes )
					{
						if ( ( item.@class.@class != null ) && ( item.@class.assembly != null ) )
						{
							string processPath = GetClassPath( item.@class.assembly, InstallDir );
							item.@class.path = PluginManager.GetRelativePath( processPath, appPath );
							bEdited = true;
						}

						RenvoDor.Platform.Serialization.SimProcessInfo spi = item as RenvoDor.Platform.Serialization.SimProcessInfo;
						if ( spi != null )
						{
							bEdited |= UpdateSimProcessInfo( spi, appPath );
						}
					}
				}

				if ( bEdited )
				{
					using ( System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create( filename ) )
					{
						XmlSerializer serializer = new XmlSerializer( typeof( DocTemplate ) );
						serializer.Serialize( writer, info );
					}
				}
			}
			catch ( Exception ex )
			{ }
		}

		/// <summary>
		/// Returns true when any of universe, scheduler or world has both a class and an assembly
		/// set. Each of these has its path rewritten from GetClassPath.
		/// </summary>
		private static bool UpdateSimProcessInfo( RenvoDor.Platform.Serialization.SimProcessInfo spi, string appPath )
		{
			bool bEdited = false;
			if ( ( spi.universe.@class != null ) && ( spi.universe.assembly != null ) )
			{
				string universePath = GetClassPath( spi.universe.assembly, InstallDir );
				spi.universe.path = PluginManager.GetRelativePath( universePath, appPath );
				bEdited = true;
			}

			if ( ( spi.scheduler.@class != null ) && ( spi.scheduler.assembly != null ) )
			{
				string schedulerPath = GetClassPath( spi.scheduler.assembly, InstallDir );
				spi.scheduler.path = PluginManager.GetRelativePath( schedulerPath, appPath );
				bEdited = true;
			}

			if ( ( spi.world.@class != null ) && ( spi.world.@class.@class != null ) && ( spi.world.@class.assembly != null ) )
			{
				string initWorldPath = GetClassPath( spi.world.@class.assembly, InstallDir );
				spi.world.@class.path = PluginManager.GetRelativePath( initWorldPath, appPath );
				bEdited = true;
			}

			return bEdited;
		}

		/// <summary>
		/// For a .viewtemplate, re-points the image to its extracted copy under path and the view
		/// class to the folder holding its assembly, saving only if either changed.
		/// </summary>
		private static void UpdateViewTemplatePaths( string filename, string appPath, string path )
		{
			try
			{
				viewTemplate info = RenvoDor.Platform.BrixFactory.LoadViewTemplate( filename );

				bool bEdited = false;
				if ( info.image != null )
				{
					FileInfo imageInfo = new FileInfo( info.image.path );

					string imagePath = FindFilePath( imageInfo.Name, path );
					imagePath = Path.Combine( imagePath, imageInfo.Name );
					imagePath = PluginManager.GetRelativePath( imagePath, appPath );
					if ( info.image.path != imagePath )
					{
						info.image.path = imagePath;
						bEdited = true;
					}
				}

				if ( info.@class != null )
				{
					if ( info.@class.assembly != null )
					{
						string viewPath = GetClassPath( info.@class.assembly, InstallDir );
						info.@class.path = PluginManager.GetRelativePath( viewPath, appPath );
						bEdited = true;
					}

				}

				if ( bEdited )
				{
					using ( System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create( filename ) )
					{
						XmlSerializer serializer = new XmlSerializer( typeof( viewTemplate ) );
						serializer.Serialize( writer, info );
					}
				}
			}
			catch ( Exception ex )
			{
			}
		}

		/// <summary>
		/// Walks the property array, tolerating null, and rewrites each editor's path to the folder
		/// where its assembly is found. Returns true if at least one editor was rewritten.
		/// </summary>
		private static bool UpdatePropertySettings( string appPath, RenvoDor.Platform.Serialization.Property[] properties )
		{
			bool bEdited = false;
			if ( properties != null )
			{
				foreach ( RenvoDor.Platform.Serialization.Property prop in properties )
				{
					if ( prop.editor != null )
					{
						if ( prop.editor.assembly != null )
						{
							string editorPath = GetClassPath( prop.editor.assembly, InstallDir );
							if ( editorPath != null )
							{
								prop.editor.path = PluginManager.GetRelativePath( editorPath, appPath );
								bEdited = true;
							}
						}
					}
				}
			}

			return bEdited;
		}
		#endregion

		#region private data
		/// <summary>
		/// Name of the zip entry that holds the install manifest.
		/// </summary>
		private const string strManifest = "package.manifest";
		/// <summary>
		/// Section names recognized in the manifest. Addin Root is replaced as a prefix within a
		/// section name, while the other two must match a whole section name.
		/// </summary>
		private const string strAppRoot = "App Root";
		private const string strAddinRoot = "Addin Root";
		private const string strSysDir = "Sys Dir";
		private const string strAddinExt = ".addin";

		/// <summary>
		/// Set for each package by InstallPackage and read by GetClassPath and InstallDir.
		/// </summary>
		private static string mBasePath = string.Empty;
		/// <summary>
		/// mInstallDir and mAddinFile are written while the manifest is parsed and are not reset
		/// between packages.
		/// </summary>
		private static string mInstallDir = string.Empty;
		private static string mAddinFile = string.Empty;
		#endregion
	}
}
