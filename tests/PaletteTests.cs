/*
 * Opens a grid view of a new model document in a ViewFrame and checks that the frame's palette
 * panel shows the single palette BrixManager gives for that view template: its name, its entry
 * names and enabled buttons. The test then adds tanks until the document refuses more. It checks
 * that the buttons are disabled both in place and after BuildPalettes rebuilds them. Document
 * events are bound at the start and released at the end.
 */
using System.Linq;
using DevComponents.DotNetBar;
using DranoNo.Documents;
using DranoNoDocView;
using RenvoDor.Model;
using Xunit;
using IPalette = RenvoDor.Platform.IPalette;

namespace DranoNo.Tests
{
    /// <summary>The palettes a view frame shows beside a view of a model document.</summary>
    public class PaletteTests
    {
        [Fact]
        public void AFrameListsThePaletteTemplatesEnabledWhileTheDocumentAllowsThem()
        {
            TestApp app = TestApp.Instance;
            DranoNoBrixDoc doc = TestApp.NewPlant();
            app.BrixManager.BindDocEvents(doc);
            DranoNoBrixView view = new DranoNoBrixView();
            view.Document = doc;
            view.Initialize(app.DocManager, app.DocManager.GetViewTemplate(TestApp.Grid), null);
            ViewFrame frame = new ViewFrame(app);
            frame.View = view;

            IPalette palette = app.BrixManager.Palettes(doc, TestApp.Grid, true).Single();
            SideBarPanelItem panel = Panel(frame);
            Assert.Equal(palette.Name, panel.Text);
            ButtonItem[] buttons = panel.SubItems.Cast<ButtonItem>().ToArray();
            Assert.Equal(palette.Entries.Select(e => e.Name), buttons.Select(b => b.Text));
            Assert.All(buttons, b => Assert.True(b.Enabled, b.Text));

            IBrixTemplate tank = app.BrixManager.GetBrixTemplate(TestApp.Tank);
            // Fills the document up to its own limit for tanks.
            while (doc.AllowBrix(tank))
            {
                doc.AddBrix(null, tank.CreateBrix(doc, null));
            }
            // The existing buttons must turn disabled without a rebuild.
            Assert.All(buttons, b => Assert.False(b.Enabled, b.Text));
            frame.BuildPalettes();
            Assert.All(Panel(frame).SubItems.Cast<BaseItem>(), b => Assert.False(b.Enabled, b.Text));
            app.BrixManager.ReleaseDocEvents(doc);
        }

        private static SideBarPanelItem Panel(ViewFrame frame)
        {
            // Requires exactly one Palette control holding exactly one panel.
            return frame.Controls.OfType<Palette>().Single().Panels.Cast<SideBarPanelItem>().Single();
        }
    }
}
