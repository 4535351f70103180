/*
 * Checks that the plugin manager finds add-in descriptions in a test data folder and that the brix
 * factory parses each kind of file an add-in names. The first test loads the folder twice, first
 * with no edition set and then with the ModelCreator edition. The edition is a static setting that
 * every later load reads, so it is put back to Unknown in a finally block. The second test parses
 * each file directly from the Model add-in's folder. The third asks the shared app's brix manager
 * which palettes a grid view gets for a new plant document.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DranoNo.Licensing;
using DranoNo.Platform;
using RenvoDor.Platform;
using Xunit;
using Ser = RenvoDor.Platform.Serialization;

namespace DranoNo.Tests
{
    /// <summary>Add-in files and the data files they name, as the program reads them at start.</summary>
    public class AddinTests
    {
        /// <summary>
        /// This is the folder of the add-in that loads without an edition. The first test compares
        /// that add-in's Directory with it, and the parsing test builds every file path from it.
        /// </summary>
        private static readonly string Dir = TestData.Path(Path.Combine("Addins", "Model"));

        [Fact]
        public void AddinFilesLoadFromTheFolderAndOneBelowEditionFilesOnlyForTheirEdition()
        {
            List<string> errors = new List<string>();
            Logger logger = new Logger(null);
            // Each logged description is kept so the test can check that the malformed Bad.addin
            // is reported, while the good add-in beside it still loads.
            logger.MessageRaised += (owner, message) => errors.Add(message.Description);
            List<IAddinInfo> addins = new List<IAddinInfo>();
            PluginManager.LoadAddins(TestData.Path("Addins"), addins, logger);

            // With no edition active exactly one add-in must load. Assert.Single fails on zero or
            // several and returns the one it finds.
            IAddinInfo model = Assert.Single(addins);
            Assert.Equal(Dir, model.Directory);
            Assert.Equal("Model", model.DocTemplates.Single().XmlSource);
            Assert.Equal("Grid", model.ViewTemplates.Single().XmlSource);
            Assert.Equal("Model", model.BrixTemplates.Single().XmlSource);
            Assert.Equal("Model", model.PaletteTemplates.Single().XmlSource);
            Assert.Contains(errors, e => e.Contains("Bad.addin"));

            // Setting the edition changes what the next load accepts. The finally block resets it
            // even when an assertion throws, so other tests see the default.
            PluginManager.ActiveEdition = Edition.ModelCreator;
            try
            {
                addins.Clear();
                // This load passes no logger, because only the count and the edition add-in's
                // extension are checked.
                PluginManager.LoadAddins(TestData.Path("Addins"), addins, null);
                // The edition load adds a second add-in. It is picked out as the one with exactly
                // one extension, and that extension's class is Extra.
                Assert.Equal(2, addins.Count);
                Assert.Equal("Extra", addins.Single(a => a.Extensions.Count == 1).Extensions.Single().ClassSource.Class);
            }
            finally
            {
                PluginManager.ActiveEdition = Edition.Unknown;
            }
        }

        [Fact]
        public void BrixFactoryReadsBrixSetPaletteDocAndViewTemplateFiles()
        {
            Ser.brixSet set = BrixFactory.LoadBrixSet(Path.Combine(Dir, "Model.brix"));
            // Items keep their file order and mix kinds: the fourth, Pipe, is a connection, and
            // the third names its class through its renvoDor element.
            Assert.Equal(new[] { "Tank", "BigTank", "Ticker", "Pipe" }, set.Items.Select(t => t.name));
            Assert.IsType<Ser.Connection>(set.Items[3]);
            Assert.Equal(3, set.Items[0].properties.Length);
            Assert.Equal("Definition.Capacity", set.Items[1].overrides.Single().key);
            Assert.Equal("Ticker", ((Ser.Brix)set.Items[2]).renvoDor.@class);

            Ser.PaletteDef palette = Assert.Single(BrixFactory.LoadPalettes(Path.Combine(Dir, "Model.palette")));
            Assert.Equal("Tanks", palette.name);
            Assert.False(Assert.Single(palette.entry).instance);

            Ser.DocTemplate doc = BrixFactory.LoadDocTemplate(Path.Combine(Dir, "Model.doctemplate"));
            Assert.Equal("Model", doc.docType);
            Assert.Equal("DranoNoBrixDoc", doc.doc.@class);
            Assert.Equal("*.tmd", doc.fileExtension.extension);
            Assert.IsType<Ser.SimProcessInfo>(Assert.Single(doc.processes));
            Assert.Equal(2, doc.allowedBrix.allowed.Length);

            Ser.viewTemplate view = BrixFactory.LoadViewTemplate(Path.Combine(Dir, "Grid.viewtemplate"));
            Assert.Equal("Grid", view.name);
            Assert.Equal("GridView", view.@class.@class);
            Assert.Single(view.palettes.id);
        }

        [Fact]
        public void ThePaletteAViewNamesOffersItsEntryAndTheTemplatesDerivedFromIt()
        {
            TestApp app = TestApp.Instance;
            // Exactly one palette is offered to the grid view. Entry names are sorted before
            // comparing, so the test does not depend on entry order.
            IPalette palette = Assert.Single(app.BrixManager.Palettes(TestApp.NewPlant(), TestApp.Grid, false));
            Assert.Equal("Tanks", palette.Name);
            Assert.Equal(new[] { "BigTank", "Tank" }, palette.Entries.Select(e => e.Name).OrderBy(n => n));
        }
    }
}
