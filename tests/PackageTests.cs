/*
 * Builds .sbpkg zip packages from the add-in files beside the test assembly, runs
 * PkgInstaller.InstallPackages over a package folder and the add-in folder beside it, then checks
 * the unpacked files, the package's new name and the brix class paths. Pack writes each package;
 * its brix file has class paths pointing to a build folder, so the installer has to rewrite them.
 * AssertClassPathsLeadTo reads those paths back from the installed brix. The constructor gives
 * every test its own root folder, because xUnit creates a new instance per test, so packages from
 * one test never reach another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using DranoNo.Platform;
using PackageSetup;
using RenvoDor.Platform;
using Xunit;

namespace DranoNo.Tests
{
    /// <summary>
    /// Packages (*.sbpkg) made from bin/BeerGame's add-in files, installed by PkgInstaller.InstallPackages
    /// as MainForm calls it at start: a package folder and the add-in folder beside it.
    /// </summary>
    public class PackageTests
    {
        /// <summary>
        /// Manifest start shared by the tests: it names the add-in file and the subfolder of the
        /// add-in folder to install into.
        /// </summary>
        private const string Addin = "[BeerGame.addin]\r\nInstallDir=BeerGame\r\n";
        private readonly string mPackages;
        private readonly string mAddins;

        public PackageTests()
        {
            string root = TestData.NewFolder();
            mPackages = Path.Combine(root, "DranoNoPackages");
            mAddins = Path.Combine(root, "DranoNo");
            Directory.CreateDirectory(mPackages);
            Directory.CreateDirectory(mAddins);
        }

        [Fact]
        public void APackageUnpacksIntoItsAddinFolderWithItsPathsRewrittenAndIsRenamed()
        {
            // Readme.txt is packed but not listed, and the file assertion below expects it to be
            // absent from the add-in's folder.
            string package = Pack("BeerGame", Addin + "[Addin Root]\r\nBeerGame.dll\r\nBeerGame.brix\r\nBeerGame.doctemplate\r\nBeerGame.palette\r\n");
            PkgInstaller.InstallPackages(mPackages, mAddins);

            // A package that installs is renamed with the ".installed" suffix, so the next run
            // does not install it again.
            Assert.False(File.Exists(package));
            Assert.True(File.Exists(package + ".installed"));
            string dir = Path.Combine(mAddins, "BeerGame");
            Assert.Equal(new[] { "BeerGame.addin", "BeerGame.brix", "BeerGame.dll", "BeerGame.doctemplate", "BeerGame.palette" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
            // The DLL is listed under [Addin Root], so the class paths must lead to the add-in's
            // own folder.
            AssertClassPathsLeadTo(dir);
            List<IAddinInfo> loaded = new List<IAddinInfo>();
            // Loading the installed folder the way the program does shows that the result can be
            // used: exactly one add-in with one document template.
            PluginManager.LoadAddins(mAddins, loaded, null);
            Assert.Equal("BeerGame", Assert.Single(loaded).DocTemplates.Single().XmlSource);
            Assert.Equal(3, BrixFactory.LoadBrixSet(Path.Combine(dir, "BeerGame.brix")).Items.Count(t => t is RenvoDor.Platform.Serialization.Brix));
        }

        [Fact]
        public void AnAssemblyInTheAppRootIsNamedThereThoughTheAddinFolderHasSubfolders()
        {
            // Here the DLL goes to [App Root] and Readme.txt to an Images subfolder, so the
            // rewritten class paths must lead back up to the add-in folder itself.
            Pack("BeerGame", Addin + "[Addin Root]\r\nBeerGame.brix\r\n[Addin Root/Images]\r\nReadme.txt\r\n[App Root]\r\nBeerGame.dll\r\n");
            PkgInstaller.InstallPackages(mPackages, mAddins);

            Assert.True(File.Exists(Path.Combine(mAddins, "BeerGame", "Images", "Readme.txt")));
            AssertClassPathsLeadTo(mAddins);
        }

        [Fact]
        public void PackagesThatFailToInstallKeepTheirNames()
        {
            string bad = Path.Combine(mPackages, "Bad.sbpkg");
            // A file that is not a zip must fail and keep its .sbpkg name.
            File.WriteAllText(bad, "not a zip");
            // InstallDir uses ".." to leave the add-in folder, so this package must be refused,
            // must keep its name and must create nothing beside that folder.
            string outside = Pack("Outside", "[BeerGame.addin]\r\nInstallDir=../Outside\r\n[Addin Root]\r\nBeerGame.brix\r\n");
            PkgInstaller.InstallPackages(mPackages, mAddins);

            Assert.True(File.Exists(bad));
            Assert.True(File.Exists(outside));
            Assert.False(Directory.Exists(Path.Combine(mAddins, "..", "Outside")));
        }

        /// <summary>Every class path of the installed brix file leads from the add-in folder to the assembly's folder.</summary>
        private void AssertClassPathsLeadTo(string folder)
        {
            string brix = Directory.GetFiles(mAddins, "BeerGame.brix", SearchOption.AllDirectories).Single();
            // Only elements whose assembly attribute is BeerGame are checked; their path
            // attributes are relative to the add-in folder.
            string[] paths = XDocument.Load(brix).Descendants().Where(e => (string)e.Attribute("assembly") == "BeerGame").Select(e => (string)e.Attribute("path")).ToArray();
            Assert.NotEmpty(paths);
            // GetFullPath resolves ".." and TrimEnd removes a trailing separator. For example, the
            // path "BeerGame/" resolves to the add-in folder plus BeerGame and then matches dir.
            Assert.All(paths, p => Assert.Equal(Path.GetFullPath(folder), Path.GetFullPath(Path.Combine(mAddins, p)).TrimEnd(Path.DirectorySeparatorChar)));
        }

        /// <summary>
        /// Writes a package of the manifest, a readme and bin/BeerGame's files, whose class paths name the
        /// folder the add-in was built in.
        /// </summary>
        private string Pack(string name, string manifest)
        {
            string file = Path.Combine(mPackages, name + ".sbpkg");
            // Source files are the BeerGame folder copied beside the test assembly.
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BeerGame");
            // Disposing the archive writes the zip's directory and closes the file before
            // InstallPackages reads it.
            using (ZipArchive zip = new ZipArchive(File.Create(file), ZipArchiveMode.Create))
            {
                Add(zip, "package.manifest", Encoding.UTF8.GetBytes(manifest));
                Add(zip, "Readme.txt", Encoding.UTF8.GetBytes("BeerGame"));
                foreach (string f in Directory.GetFiles(source, "BeerGame.*"))
                {
                    byte[] data = File.ReadAllBytes(f);
                    if (f.EndsWith(".brix"))
                    {
                        // Points the class paths at the build folder, so the installed paths only
                        // match if the installer rewrites them.
                        data = Encoding.UTF8.GetBytes(File.ReadAllText(f).Replace("path=\"BeerGame\"", "path=\"build/bin\""));
                    }
                    Add(zip, Path.GetFileName(f), data);
                }
            }
            return file;
        }

        private static void Add(ZipArchive zip, string name, byte[] data)
        {
            // Each entry's stream is closed before the next entry is created, because Create mode
            // allows only one open entry stream at a time.
            using (Stream s = zip.CreateEntry(name).Open())
            {
                s.Write(data, 0, data.Length);
            }
        }
    }
}
