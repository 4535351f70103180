/*
 * Exercises model documents through the shared app's doc manager. It covers a save-and-open round
 * trip and the holds that Release drops. It also covers the dirty flag after a failed save, unique
 * brix names, and opening a file that another stream holds. Loading a path that is already open
 * returns the same document object, so each test releases what it creates or loads. Otherwise a
 * later load could get a stale document.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using DranoNo.Documents;
using RenvoDor.Model;
using Xunit;

namespace DranoNo.Tests
{
    /// <summary>Model documents made from a document template, saved and opened through the doc manager.</summary>
    public class DocumentTests
    {
        [Fact]
        public void AModelDocumentSavedAndOpenedAgainHasTheSameBrixConnectionAndValues()
        {
            TestApp app = TestApp.Instance;
            DranoNoBrixDoc doc = TestApp.NewPlant();
            IBrix tank = app.BrixManager.GetBrixTemplate(TestApp.Tank).CreateBrix(doc, null, new PointF(10, 20));
            IBrix big = app.BrixManager.GetBrixTemplate(TestApp.BigTank).CreateBrix(doc, null);
            doc.AddBrix(null, tank);
            doc.AddBrix(null, big);
            IBrixTemplate ticker = app.BrixManager.GetBrixTemplate(TestApp.Ticker);
            // The Ticker template may appear only once. AllowBrix is true before one Ticker is
            // added and false after.
            Assert.True(doc.AllowBrix(big.BrixTemplate));
            Assert.True(doc.AllowBrix(ticker));
            doc.AddBrix(null, ticker.CreateBrix(doc, null));
            Assert.False(doc.AllowBrix(ticker));
            IConnection pipe = app.BrixManager.GetConnectionTemplate(TestApp.Pipe).CreateConnection(doc, null);
            pipe.From = tank;
            pipe.To = big;
            doc.AddConnection(null, pipe);
            tank.SetValue("Definition.Capacity", 42);
            // Feeds holds another brix's id. After reopening it must still equal the tank's id.
            big.SetValue("Definition.Feeds", tank.Id);
            doc.SetValue("Simulation.EndTime", 5.0);

            string path = Path.Combine(TestData.NewFolder(), "plant.tmd");
            app.DocManager.SaveDocumentAs(doc, path);
            // Releasing the original before loading makes the manager read the file, so back is a
            // different object with the same ids.
            doc.Release();
            DranoNoBrixDoc back = (DranoNoBrixDoc)app.DocManager.LoadDocument(path);

            Assert.NotSame(doc, back);
            Assert.Equal(doc.Id, back.Id);
            // The reopened document's name is the file name without its extension.
            Assert.Equal("plant", back.Name);
            Assert.Equal(5.0, back.GetValue("Simulation.EndTime"));
            Assert.Equal(doc.Brix.Select(b => b.Id), back.Brix.Select(b => b.Id));
            IBrix tank2 = back.Brix[0], big2 = back.Brix[1];
            Assert.Same(big.BrixTemplate, big2.BrixTemplate);
            Assert.Equal(new PointF(10, 20), tank2.Position);
            Assert.Equal(42, tank2.GetValue("Definition.Capacity"));
            // BigTank's Capacity of 50 comes from its template. Only the tank's Capacity is an
            // override, and the pipe keeps none.
            Assert.Equal(50, big2.GetValue("Definition.Capacity"));
            Assert.Equal(tank.Id, big2.GetValue("Definition.Feeds"));
            IConnection pipe2 = Assert.Single(back.Connections);
            Assert.Equal(pipe.Id, pipe2.Id);
            Assert.Same(tank2, pipe2.From);
            Assert.Same(big2, pipe2.To);
            Assert.Equal(new[] { "Definition.Capacity" }, tank2.OverriddenProperties.Select(m => m.Key));
            Assert.Empty(pipe2.OverriddenProperties);
            Assert.False(back.IsDirty);
            // A second load of an open path returns the document already held.
            Assert.Same(back, app.DocManager.LoadDocument(path));

            string unknown = Path.Combine(TestData.NewFolder(), "plant.xyz");
            File.WriteAllText(unknown, "");
            // The unknown extension .xyz makes the load throw FileLoadException, even though the
            // file is empty.
            Assert.Throws<FileLoadException>(() => app.DocManager.LoadDocument(unknown));
        }

        [Fact]
        public void ADocumentSavedUnderANewNameStaysOpenWhenAnotherHolderReleasesIt()
        {
            TestApp app = TestApp.Instance;
            string path = Path.Combine(TestData.NewFolder(), "first.tmd");
            app.DocManager.SaveDocumentAs(TestApp.NewPlant(), path);
            IDocument doc = app.DocManager.LoadDocument(path);
            string other = Path.Combine(TestData.NewFolder(), "second.tmd");
            // After Save As, whatever the new path loads is released at once. The document must
            // stay registered under its id until the test's own hold is dropped on the next lines.
            app.DocManager.SaveDocumentAs(doc, other);
            app.DocManager.LoadDocument(other).Release();
            Assert.Same(doc, app.DocManager.GetDocument(doc.Id));
            doc.Release();
            Assert.Null(app.DocManager.GetDocument(doc.Id));
        }

        [Fact]
        public void ASaveThatFailsLeavesTheDocumentDirty()
        {
            DranoNoBrixDoc doc = TestApp.NewPlant();
            doc.SetValue("Simulation.EndTime", 5.0);
            Assert.True(doc.IsDirty);
            // The folder "missing" does not exist, so the save cannot write. The call returns
            // without throwing, and the document must still be dirty.
            TestApp.Instance.DocManager.SaveDocumentAs(doc, Path.Combine(TestData.NewFolder(), "missing", "plant.tmd"));
            Assert.True(doc.IsDirty);
            doc.Release();
        }

        [Fact]
        public void ABrixRenamedToATakenNameGetsANameNoOtherBrixHas()
        {
            DranoNoBrixDoc doc = TestApp.NewPlant();
            IBrixTemplate tank = TestApp.Instance.BrixManager.GetBrixTemplate(TestApp.Tank);
            IBrix[] brix = { tank.CreateBrix(doc, null), tank.CreateBrix(doc, null), tank.CreateBrix(doc, null) };
            foreach (IBrix b in brix)
                doc.AddBrix(null, b);
            brix[0].SetValue(Brix.NameProperty, "North");
            brix[1].SetValue(Brix.NameProperty, "North_2");
            // "North" and "North_2" are both taken, so the third brix becomes "North_3". All three
            // names stay distinct.
            brix[2].SetValue(Brix.NameProperty, "North");
            Assert.Equal(3, brix.Select(b => b.Name).Distinct().Count());
            Assert.Equal("North_3", brix[2].Name);
            doc.Release();
        }

        [Fact]
        public void ADocumentOpensWhileAnotherReaderHoldsItsFile()
        {
            TestApp app = TestApp.Instance;
            string path = Path.Combine(TestData.NewFolder(), "shared.tmd");
            DranoNoBrixDoc doc = TestApp.NewPlant();
            app.DocManager.SaveDocumentAs(doc, path);
            doc.Release();
            // Loading must succeed while this stream holds the file for reading and shares reads
            // only.
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                IDocument back = app.DocManager.LoadDocument(path);
                Assert.Equal(doc.Id, back.Id);
                back.Release();
            }
        }
    }
}
