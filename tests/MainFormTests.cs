/*
 * Drives the main window, as the Workbench harness opens it, through its File menu and Analysis
 * ribbon. Each test creates documents from the Model template and saves them to fresh folders from
 * TestData. It then clicks named buttons and checks the view tabs (w.Frames), the DocManager's
 * documents and the files written. Dialog answers are handed to w.Answer before the click that
 * raises the dialog. w.Prompts counts the save questions asked.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DranoNo.Documents;
using DranoNoDocView;
using DranoNoUI;
using Xunit;

namespace DranoNo.Tests
{
    /// <summary>The File jobs of the main window as Program.Main opens it, driven through its File menu items.</summary>
    public class MainFormTests
    {
        /// <summary>The core add-in's Model template (DranoNoUI/addin/Model.doctemplate).</summary>
        private static readonly Guid Model = new Guid("d904d0c3-0042-4878-b9ec-7598e7b821ca");

        [Fact]
        public void FileNewListsTheTemplatesAndCreatesADocumentInAViewTab()
        {
            Workbench.Run(w =>
            {
                // The tab count is taken first, so the check holds however many tabs the window
                // already has open.
                int tabs = w.Frames.Count;
                ViewFrame frame = w.NewDocument(Model);
                Assert.Equal(tabs + 1, w.Frames.Count);
                // The new document's view becomes the active one, which is what later File
                // commands act on.
                Assert.Same(frame.View, w.Form.ActiveView);
                Assert.Equal(Model, frame.View.Document.DocTemplate.Id);
                Assert.Contains(frame.View.Document, w.Form.DocManager.Documents);
            });
        }

        [Fact]
        public void SaveAsWritesTheDocumentToTheChosenFile()
        {
            Workbench.Run(w =>
            {
                IDocument doc = w.NewDocument(Model).View.Document;
                // Setting a value marks the document dirty, so the IsDirty check after saving
                // shows that Save As cleared it.
                doc.SetValue("Simulation.EndTime", 7.0);
                string path = Path.Combine(TestData.NewFolder(), "saved.mdl");
                w.SaveAs(path);
                Assert.Equal(path, doc.FilePath);
                Assert.False(doc.IsDirty);
                // Loading the path anew shows the value reached the file, not just the document in
                // memory.
                Assert.Equal(7.0, w.Form.DocManager.LoadDocument(path).GetValue("Simulation.EndTime"));
            });
        }

        [Fact]
        public void ADocumentClosedComesBackThroughOpen()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(Model);
                // The id is captured now because after Close the frame's document is no longer in
                // the manager to ask.
                Guid id = frame.View.Document.Id;
                string path = Path.Combine(TestData.NewFolder(), "open.mdl");
                w.SaveAs(path);
                w.Click("btnFileClose");
                Assert.DoesNotContain(frame, w.Frames);
                Assert.DoesNotContain(w.Form.DocManager.Documents, d => d.Id == id);

                // The path is handed over before the click, so the Open dialog raised by
                // btnFileOpen receives it as its chosen file.
                w.Answer(path);
                w.Click("btnFileOpen");
                // The reopened document appears as the last tab; an equal Id shows the document's
                // identity is stored in the file.
                IDocument back = w.Frames.Last().View.Document;
                Assert.Equal(id, back.Id);
                Assert.Equal(path, back.FilePath);
            });
        }

        [Fact]
        public void ADocumentClosedComesBackThroughTheRecentList()
        {
            Workbench.Run(w =>
            {
                w.NewDocument(Model);
                string path = Path.Combine(TestData.NewFolder(), "recent.mdl");
                w.SaveAs(path);
                w.Click("btnFileClose");

                // The recent panels are read only after the File menu has been opened.
                w.OpenFileMenu();
                MruEntryItem entry = ((ItemPanel)w.Field("recentDocsItemPanel")).Items.OfType<MruEntryItem>().First();
                // The first recent entry splits the saved path: FullPath holds the folder and Name
                // the file name.
                Assert.Equal(path, Path.Combine(entry.FullPath, entry.Name));
                MruEntryItem place = ((ItemPanel)w.Field("recentPlacesItemsPanel")).Items.OfType<MruEntryItem>().Last();
                Assert.Equal(Path.GetDirectoryName(path), place.FullPath);
                // Clicking the entry's second sub item opens the document again as a new last tab.
                Workbench.Click(entry.SubItems[1]);
                Assert.Equal(path, w.Frames.Last().View.Document.FilePath);
            });
        }

        [Fact]
        public void ClosingAModifiedDocumentAsksToSaveItAndCancelKeepsItOpen()
        {
            Workbench.Run(w =>
            {
                // Another tab stands before it: Close closes the active tab.
                w.NewDocument(Model);
                ViewFrame frame = w.NewDocument(Model);
                IDocument doc = frame.View.Document;
                doc.SetValue("Simulation.EndTime", 9.0);
                // Prompts are counted relative to this baseline, so earlier questions in the
                // shared window do not matter.
                int prompts = w.Prompts.Count;
                w.Answer(DialogResult.Cancel);
                w.Click("btnFileClose");
                Assert.Equal(prompts + 1, w.Prompts.Count);
                // The save question names the document it is about.
                Assert.Contains(doc.DocName, w.Prompts.Last());
                Assert.Contains(frame, w.Frames);

                // Yes, then Cancel in the Save As dialog: nothing was saved, so the tab stays.
                w.Answer(DialogResult.Yes, DialogResult.Cancel);
                w.Click("btnFileClose");
                Assert.Contains(frame, w.Frames);
                Assert.True(doc.IsDirty);

                string path = Path.Combine(TestData.NewFolder(), "asked.mdl");
                // Yes to the question, then the path for Save As: the document is saved and its
                // tab closes.
                w.Answer(DialogResult.Yes, path);
                w.Click("btnFileClose");
                Assert.DoesNotContain(frame, w.Frames);
                Assert.Equal(9.0, w.Form.DocManager.LoadDocument(path).GetValue("Simulation.EndTime"));
            });
        }

        [Fact]
        public void ExitAsksToSaveAModifiedDocumentAndCancelKeepsItOpenAndAsking()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(Model);
                frame.View.Document.SetValue("Simulation.EndTime", 9.0);
                int prompts = w.Prompts.Count;
                w.Answer(DialogResult.Cancel);
                w.Click("btnFileExit");
                Assert.Equal(prompts + 1, w.Prompts.Count);
                Assert.Contains(frame, w.Frames);

                // A cancelled Exit must leave the document still dirty, so closing its tab asks
                // again, giving two prompts in all.
                w.Answer(DialogResult.Cancel);
                w.Click("btnFileClose");
                Assert.Equal(prompts + 2, w.Prompts.Count);
                Assert.Contains(frame, w.Frames);
            });
        }

        [Fact]
        public void TheAnalysisTabMakesAnAnalysisOfTheSavedModelAndShowsAgainWithTheModel()
        {
            Workbench.Run(w =>
            {
                ViewFrame model = w.NewDocument(Model);
                w.SaveAs(Path.Combine(TestData.NewFolder(), "analysed.mdl"));
                // The Monte Carlo item is found by its text; its first sub item creates an
                // analysis document from the active, saved model.
                BaseItem monteCarlo = ((RibbonBar)w.Field("ribbonBarAnalysisDocs")).Items.Cast<BaseItem>().Single(i => i.Text == "Monte Carlo");
                Workbench.Click(monteCarlo.SubItems.Cast<object>().First());
                // The new analysis refers back to the model by its document Id.
                Assert.Equal(model.View.Document.Id, ((DranoNo.Analysis.IAnalysisDocument)w.Frames.Last().View.Document).ReferenceDocumentId);

                ((Bar)w.Field("viewBar")).Items.OfType<DockContainerItem>().Single(d => d.Control == model).Selected = true;
                // After the model's tab is selected again, the Analysis tab's private mView item
                // is read by reflection and must be visible.
                Assert.True(((ToolStripItem)Workbench.Field(w.Field("ribbonTabAnalysis"), "mView")).Visible);
            });
        }
    }
}
