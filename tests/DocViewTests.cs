using System;
using System.Drawing;
using System.IO;
using System.Linq;
using DevComponents.DotNetBar;
using DranoNo.Documents;
using DranoNoDocView;
using DranoNoDocView.DataSourcesView;
using RenvoDor.Model;
using Xunit;

namespace DranoNo.Tests
{
    /// <summary>The Content Summary and Data Sources views of 009, opened on a Plant model from the View tab.</summary>
    public class DocViewTests
    {
        [Fact]
        public void TheContentSummarySavesAReportNamingTheModelsBrix()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                ModelViewTests.Drop(frame, "Tank", new Point(100, 100)).SetValue(Brix.NameProperty, "North tank");
                ModelViewTests.Drop(frame, "BigTank", new Point(300, 100)).SetValue(Brix.NameProperty, "South tank");
                ModelViewTests.Drop(frame, "Tank", new Point(100, 250)).SetValue(Brix.NameProperty, "<b>East</b> & co");
                ShowView(w, "Content Summary");
                Assert.IsType<DocContentsView>(frame.View);
                // File ▸ Print prints the report only, not also the diagram that the view replaced.
                Assert.All(((EventHandler)Workbench.Field(w.Field("btnFilePrintView"), "Click")).GetInvocationList(), h => Assert.Same(frame.View, h.Target));

                string path = Path.Combine(TestData.NewFolder(), "report.htm");
                w.Answer(path);
                w.Click("btnFileSave");
                string report = File.ReadAllText(path);
                Assert.Contains("North tank", report);
                Assert.Contains("South tank", report);
                // A name is shown as text, not read as markup.
                Assert.Contains("&lt;b&gt;East&lt;/b&gt; &amp; co", report);
                Assert.Contains("Capacity", report);
            });
        }

        [Fact]
        public void TheDataSourcesViewListsTheModelsSourcesBesideTheirPalette()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                ShowView(w, "Data Sources");
                Assert.IsType<DataSrcDefinitionVw>(frame.View);
                // The palette offers the data-source templates of the add-ins: none here.
                Assert.Equal(DataSource.PaletteId, Assert.Single(w.Form.BrixManager.Palettes(frame.View.Document, frame.View.Template.Id, true)).Id);
                Assert.Empty(frame.Controls.OfType<Palette>().Single().Panels);
                Assert.Same(frame.View.Document, Assert.Single(frame.View.SelectedItems));
            });
        }

        /// <summary>Presses the view's button in the View tab.</summary>
        private static void ShowView(Workbench w, string name)
        {
            Workbench.Click(((RibbonBar)w.Field("ribbonBarViews")).Items.OfType<ButtonItem>().Single(b => b.Text == name));
        }
    }
}
