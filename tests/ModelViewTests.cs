/*
 * Drives the diagram view inside a Workbench without real input. The helpers call the layout
 * control's protected OnDragDrop, OnMouse* and OnKeyDown methods through reflection, with screen
 * or layout points. They also read private fields: ModelView's mLayout for the GoDiagram layout,
 * and ViewFrame's mNavBar for the breadcrumb bar. Most tests change the model, then undo and redo
 * through the view's UndoManager. They check that the brix document and the layout's nodes and
 * links change together. Node returns null for a brix with no node, which is how a removal is
 * detected after undo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DranoNo.Documents;
using DranoNoDocView;
using DranoNoDocView.Controls;
using Northwoods.Go;
using RenvoDor.Model;
using Xunit;

namespace DranoNo.Tests
{
    using ModelLayout = DranoNo.ModelView.ModelLayout;
    using ModelView = DranoNo.ModelView.ModelView;

    /// <summary>
    /// Building a model in the diagram view, as File ▸ New opens it for the tests' Plant template
    /// (Tank: ports In and Out for the Pipe connection, Feeds as a reference, Tanks as children).
    /// </summary>
    public class ModelViewTests
    {
        /// <summary>
        /// These flags match public and non-public instance members. Reflection needs them to reach
        /// protected On* handlers and private fields.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        [Fact]
        public void ANewModelOpensInTheDiagramWithItsPalette()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                Assert.IsType<ModelView>(frame.View);
                Assert.Equal(ControlStates.Enabled, frame.View.GetControlState(FrameworkControl.FileSaveAs));
                // The palette lists the template buttons in order, with Tank and BigTank first.
                Assert.Equal(new[] { "Tank", "BigTank" }, Palette(frame).Take(2).Select(b => b.Text));
            });
        }

        [Fact]
        public void DroppingAPaletteItemAddsABrixThereUntilUndone()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                IBrix tank = Drop(frame, "Tank", new Point(200, 120));
                // The drop point (200,120) becomes the brix position unchanged, and its node
                // reports the same position.
                Assert.Equal(new PointF(200, 120), tank.Position);
                Assert.Equal(new PointF(200, 120), Node(frame, tank).Position);
                // Undo removes the brix from the document and its node from the layout. Redo
                // brings back a node for the same brix object.
                View(frame).UndoManager.Undo();
                Assert.Empty(Doc(frame).Brix);
                Assert.Null(Node(frame, tank));
                View(frame).UndoManager.Redo();
                Assert.NotNull(Node(frame, tank));
            });
        }

        [Fact]
        public void LinkingPortsAddsAConnectionOnlyWhereTheRulesAllow()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                IBrix a = Drop(frame, "Tank", new Point(100, 100));
                IBrix b = Drop(frame, "Tank", new Point(300, 100));
                // Out to Out is refused, so no connection is added. Only Out to In gives a pipe.
                Drag(frame, Port(frame, a, "Out"), Port(frame, b, "Out"));
                Assert.Empty(Doc(frame).Connections);

                Drag(frame, Port(frame, a, "Out"), Port(frame, b, "In"));
                IConnection pipe = Assert.Single(Doc(frame).Connections);
                Assert.Equal(new object[] { a.Id, "Out", b.Id, "In" }, new object[] { pipe.FromId, pipe.FromAssociation, pipe.ToId, pipe.ToAssociation });
                // Exactly one GoLink in the layout carries the connection as its UserObject.
                Assert.Single(Layout(frame).Document.OfType<GoLink>(), l => l.UserObject == pipe);

                // In takes one link only.
                IBrix c = Drop(frame, "Tank", new Point(100, 250));
                Drag(frame, Port(frame, c, "Out"), Port(frame, b, "In"));
                Assert.Single(Doc(frame).Connections);

                // Two undos step back over c's drop and the a-to-b pipe. This shows that the
                // refused c-to-b link left no undo entry of its own.
                View(frame).UndoManager.Undo();
                View(frame).UndoManager.Undo();
                Assert.Empty(Doc(frame).Connections);
                Assert.Empty(Layout(frame).Document.OfType<GoLink>());
            });
        }

        [Fact]
        public void LinkingAReferencePortSetsTheReferenceAndMovingItsEndMovesIt()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                // The References button is pressed first. Dragging from a's Definition.Feeds port
                // to b's Reference Link port then sets Feeds to b's id, with no connection object.
                Click(w, frame, "&References");
                IBrix a = Drop(frame, "Tank", new Point(100, 100));
                IBrix b = Drop(frame, "Tank", new Point(300, 100));
                IBrix c = Drop(frame, "Tank", new Point(300, 250));
                Drag(frame, Port(frame, a, "Definition.Feeds"), Port(frame, b, "Reference Link"));
                Assert.Equal(b.Id, a.GetValue("Definition.Feeds"));

                GoLink link = Layout(frame).Document.OfType<GoLink>().Single();
                // The link is selected so that the drag from its last point, its To end, grabs
                // that end. Dropping it on c's port changes Feeds to c, and undo gives b again.
                Layout(frame).Selection.Add(link);
                Drag(frame, link.GetPoint(link.PointsCount - 1), Port(frame, c, "Reference Link"));
                Assert.Equal(c.Id, a.GetValue("Definition.Feeds"));
                View(frame).UndoManager.Undo();
                Assert.Equal(b.Id, a.GetValue("Definition.Feeds"));
            });
        }

        [Fact]
        public void MovingAPipesEndToAnotherTanksInMovesTheConnection()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                IBrix a = Drop(frame, "Tank", new Point(100, 100));
                IBrix b = Drop(frame, "Tank", new Point(300, 100));
                IBrix c = Drop(frame, "Tank", new Point(300, 250));
                Drag(frame, Port(frame, a, "Out"), Port(frame, b, "In"));
                GoLink link = Layout(frame).Document.OfType<GoLink>().Single();
                Layout(frame).Selection.Add(link);
                // Out takes any number of links (no maximum), In one.
                Drag(frame, link.GetPoint(link.PointsCount - 1), Port(frame, c, "In"));
                IConnection pipe = Assert.Single(Doc(frame).Connections);
                Assert.Equal(new object[] { a.Id, "Out", c.Id, "In" }, new object[] { pipe.FromId, pipe.FromAssociation, pipe.ToId, pipe.ToAssociation });
            });
        }

        [Fact]
        public void MovingABrixKeepsItsPlaceThroughSaveAndOpen()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                IBrix tank = Drop(frame, "Tank", new Point(100, 100));
                // The drag starts at (116,116), inside the node dropped at (100,100), and ends at
                // (216,156). That moves the brix by (100,40) to (200,140).
                Drag(frame, new PointF(116, 116), new PointF(216, 156));
                Assert.Equal(new PointF(200, 140), tank.Position);
                View(frame).UndoManager.Undo();
                // Undo puts the node back at (100,100). Redo restores (200,140) before the
                // document is reopened from the file.
                Assert.Equal(new PointF(100, 100), Node(frame, tank).Position);
                View(frame).UndoManager.Redo();

                string path = Path.Combine(TestData.NewFolder(), "moved.tmd");
                ViewFrame back = w.Reopen(path);
                Assert.Equal(new PointF(200, 140), Node(back, Doc(back).Brix.Single()).Position);
            });
        }

        [Fact]
        public void DeletingABrixTakesItsConnectionsUntilUndone()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                IBrix a = Drop(frame, "Tank", new Point(100, 100));
                IBrix b = Drop(frame, "Tank", new Point(300, 100));
                Drag(frame, Port(frame, a, "Out"), Port(frame, b, "In"));
                // The Delete key goes to the layout with b's node selected. It removes b and the
                // pipe touching it, and one undo restores both and the link.
                Layout(frame).Selection.Add(Node(frame, b));
                Key(frame, Keys.Delete);
                Assert.Equal(new[] { a }, Doc(frame).Brix);
                Assert.Empty(Doc(frame).Connections);
                View(frame).UndoManager.Undo();
                Assert.Equal(2, Doc(frame).Brix.Count);
                Assert.Single(Doc(frame).Connections);
                Assert.Single(Layout(frame).Document.OfType<GoLink>());
            });
        }

        [Fact]
        public void CutAndPasteGiveTheBrixANewIdUntilUndone()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                IBrix tank = Drop(frame, "Tank", new Point(100, 100));
                tank.SetValue("Definition.Capacity", 42);
                Layout(frame).Selection.Add(Node(frame, tank));
                // Cut and Paste are run through the view's handlers for the framework controls,
                // not through ribbon buttons.
                View(frame).GetEventHandler(FrameworkControl.EditCut)(null, EventArgs.Empty);
                Assert.Empty(Doc(frame).Brix);

                View(frame).GetEventHandler(FrameworkControl.EditPaste)(null, EventArgs.Empty);
                IBrix copy = Assert.Single(Doc(frame).Brix);
                Assert.NotEqual(tank.Id, copy.Id);
                Assert.Equal(42, copy.GetValue("Definition.Capacity"));
                // The paste places the copy at (150,150), offset by 50 on each axis from the cut
                // tank at (100,100). It has a new id but keeps the overridden Capacity of 42.
                Assert.Equal(new PointF(150, 150), Node(frame, copy).Position);
                View(frame).UndoManager.Undo();
                Assert.Empty(Doc(frame).Brix);
            });
        }

        [Fact]
        public void ZoomAndAlignFromTheLayoutTab()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                IBrix a = Drop(frame, "Tank", new Point(100, 100));
                IBrix b = Drop(frame, "Tank", new Point(300, 180));
                Click(w, frame, "&In");
                // Zoom In takes DocScale from 1.0 to 1.25, and Normal returns it to 1.0.
                Assert.Equal(1.25F, Layout(frame).DocScale);
                Click(w, frame, "&Normal");
                Assert.Equal(1.0F, Layout(frame).DocScale);

                Layout(frame).Selection.Add(Node(frame, a));
                Layout(frame).Selection.Add(Node(frame, b));
                Click(w, frame, "&Top");
                // Align Top moves b up to a's top, from (300,180) to (300,100). Its x is kept, and
                // undo restores 180.
                Assert.Equal(new PointF(300, 100), b.Position);
                View(frame).UndoManager.Undo();
                Assert.Equal(new PointF(300, 180), b.Position);
            });
        }

        [Fact]
        public void DoubleClickingABrixShowsItsInsideAndTheRootCrumbLeadsBack()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                IBrix tank = Drop(frame, "Tank", new Point(100, 100));
                // A double click at (116,116), inside the tank's node, makes the tank the active
                // brix. The next drop then adds a child, because Drop looks at the active brix's
                // children.
                Mouse(Layout(frame), "DoubleClick", new PointF(116, 116));
                Assert.Same(tank, ((DranoNoBrixView)frame.View).ActiveBrix);
                IBrix inner = Drop(frame, "Tank", new Point(50, 50));
                Assert.Same(tank, inner.Parent);

                Bar crumbs = (Bar)typeof(ViewFrame).GetField("mNavBar", Any).GetValue(frame);
                // The crumb bar shows a Root link, a separator and the tank's name. Clicking Root
                // clears the active brix and shows the tank's node again.
                Assert.Equal(new[] { "<a>Root</a>", ":", "Tank" }, crumbs.Items.Cast<BaseItem>().Select(i => i.Text));
                Workbench.Click(crumbs.Items[0]);
                Assert.Null(((DranoNoBrixView)frame.View).ActiveBrix);
                Assert.NotNull(Node(frame, tank));
            });
        }

        [Fact]
        public void FilePrintPreviewsTheDiagram()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                Drop(frame, "Tank", new Point(100, 100));
                string dialog = null;
                // The handler given to Answer records the dialog's type name and accepts it with
                // OK.
                w.Answer((Action<Form>)(f => { dialog = f.GetType().Name; f.DialogResult = DialogResult.OK; }));
                w.Click("btnFilePrintView");
                Assert.Equal("PrintPreviewDialog", dialog);

                // The page the preview draws (this machine has no printer to lay it out).
                PrintDocument doc = (PrintDocument)typeof(GoView).GetMethod("CreatePrintDocument", Any).Invoke(Layout(frame), null);
                // The page is 425 by 550 pixels, with 50-pixel margins that leave a 325 by 450
                // area to draw in.
                Bitmap page = new Bitmap(425, 550);
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(50, 50, 325, 450), new Rectangle(0, 0, 425, 550), null);
                    typeof(PrintDocument).GetMethod("OnPrintPage", Any).Invoke(doc, new object[] { e });
                }
                // Every pixel is scanned. The page, cleared to white, must have at least one pixel
                // with red below 128, which shows the diagram drew something dark.
                Assert.Contains(Enumerable.Range(0, page.Width).SelectMany(x => Enumerable.Range(0, page.Height).Select(y => page.GetPixel(x, y))), c => c.R < 128);
            });
        }

        [Fact]
        public void ABrixExportedAsAUserTemplateIsOfferedInTheNextPalette()
        {
            // The BeerGame palette names its facilities, as the program ships it.
            Workbench.Run(w =>
            {
                // The BeerGame document template is used because its palette offers a Warehouse
                // button.
                ViewFrame frame = w.NewDocument(BeerGameTests.DocId);
                IBrix warehouse = Drop(frame, "Warehouse", new Point(100, 100));
                warehouse.SetValue(Brix.NameProperty, "Big warehouse");
                Layout(frame).Selection.Add(Node(frame, warehouse));
                string path = Path.Combine(TestData.NewFolder(), "big.brix");
                w.Answer((Action<Form>)(f =>
                {
                    // The export dialog's only TextBox receives the target path before it is
                    // accepted.
                    f.Controls.OfType<TextBox>().Single().Text = path;
                    f.DialogResult = DialogResult.OK;
                }));
                Click(w, frame, "&Export");
                Assert.True(File.Exists(path));
                // A new document's palette now has a button named after the exported brix.
                // Dropping it gives a brix with that name.
                Assert.Equal("Big warehouse", Drop(w.NewDocument(BeerGameTests.DocId), "Big warehouse", new Point(100, 100)).Name);
            });
        }

        [Fact]
        public void ResetPropertiesPutsTheTemplateValueBack()
        {
            Workbench.Run(w =>
            {
                ViewFrame frame = w.NewDocument(TestApp.Plant);
                IBrix tank = Drop(frame, "Tank", new Point(100, 100));
                tank.SetValue("Definition.Capacity", 42);
                Layout(frame).Selection.Add(Node(frame, tank));
                w.Answer((Action<Form>)(f =>
                {
                    CheckedListBox list = f.Controls.OfType<CheckedListBox>().Single();
                    // The Capacity entry is found by its text ending and checked. If no entry ends
                    // that way, FindIndex gives -1 and SetItemChecked throws.
                    list.SetItemChecked(list.Items.Cast<string>().ToList().FindIndex(i => i.EndsWith("Capacity")), true);
                    f.DialogResult = DialogResult.OK;
                }));
                Click(w, frame, "&Reset");
                // Reset restores the template's Capacity of 10 in place of the override of 42.
                Assert.Equal(10, tank.GetValue("Definition.Capacity"));
            });
        }

        #region Helpers

        internal static ModelView View(ViewFrame frame)
        {
            return (ModelView)frame.View;
        }

        internal static IBrixDocument Doc(ViewFrame frame)
        {
            return (IBrixDocument)frame.View.Document;
        }

        internal static ModelLayout Layout(ViewFrame frame)
        {
            // The layout is a private field of ModelView, read by reflection with the Any flags.
            return (ModelLayout)typeof(ModelView).GetField("mLayout", Any).GetValue(frame.View);
        }

        internal static GoObject Node(ViewFrame frame, IBrix brix)
        {
            // Returns the node whose UserObject is the brix, or null if none. Tests use the null
            // to see that a node is gone after undo or delete.
            return Layout(frame).Document.OfType<GoNode>().SingleOrDefault(n => n.UserObject == brix);
        }

        internal static ButtonItem[] Palette(ViewFrame frame)
        {
            // Expects one Palette control with one panel. The buttons are returned in their panel
            // order.
            return frame.Controls.OfType<Palette>().Single().Panels.Cast<SideBarPanelItem>().Single().SubItems.Cast<ButtonItem>().ToArray();
        }

        /// <summary>The centre of the brix's port of that name.</summary>
        private static PointF Port(ViewFrame frame, IBrix brix, string name)
        {
            // A port's Name is read by reflection from its runtime type, because the test reaches
            // ports through IGoPort. The port's centre is returned as the drag point.
            IGoPort port = ((GoNode)Node(frame, brix)).Ports.Single(p => (string)p.GetType().GetProperty("Name").GetValue(p) == name);
            return port.GoObject.Center;
        }

        /// <summary>Drops the palette item on the diagram at the point; returns the brix it added.</summary>
        internal static IBrix Drop(ViewFrame frame, string item, Point at)
        {
            ModelLayout layout = Layout(frame);
            // The brix at the current level are snapshotted first: the active brix's children when
            // drilled in, otherwise the document's top level. The added brix is the single new
            // one, and Single throws if the drop added none or several.
            IBrix[] before = (((DranoNoBrixView)frame.View).ActiveBrix?.ChildBrix ?? Doc(frame).Brix).ToArray();
            Point screen = layout.PointToScreen(at);
            // DragEventArgs carries screen coordinates, so the layout point is converted first.
            // The dropped data wraps the palette's ButtonItem itself.
            DragEventArgs e = new DragEventArgs(new DataObject(Palette(frame).Single(b => b.Text == item)), 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.Copy);
            typeof(Control).GetMethod("OnDragDrop", Any).Invoke(layout, new object[] { e });
            return (((DranoNoBrixView)frame.View).ActiveBrix?.ChildBrix ?? Doc(frame).Brix).Except(before).Single();
        }

        /// <summary>Presses the left button at one point, moves to another and lets go there.</summary>
        private static void Drag(ViewFrame frame, PointF from, PointF to)
        {
            ModelLayout layout = Layout(frame);
            Mouse(layout, "Down", from);
            // The mouse goes down, moves to the midpoint, moves to the target and is released
            // there. For example, a drag from (116,116) to (216,156) passes through (166,136).
            Mouse(layout, "Move", new PointF((from.X + to.X) / 2, (from.Y + to.Y) / 2));
            Mouse(layout, "Move", to);
            Mouse(layout, "Up", to);
        }

        private static void Mouse(Control control, string what, PointF at)
        {
            // The click count is 2 only for DoubleClick. Coordinates are truncated to whole
            // pixels.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, what == "DoubleClick" ? 2 : 1, (int)at.X, (int)at.Y, 0);
            // The method name is built from the action, for example OnMouseDown, and called on the
            // control with the left-button event.
            typeof(Control).GetMethod("OnMouse" + what, Any).Invoke(control, new object[] { e });
        }

        private static void Key(ViewFrame frame, Keys key)
        {
            // The key goes to the layout control, so it acts on the layout's current selection.
            typeof(Control).GetMethod("OnKeyDown", Any).Invoke(Layout(frame), new object[] { new KeyEventArgs(key) });
        }

        /// <summary>Clicks the view's ribbon button with that text.</summary>
        internal static void Click(Workbench w, ViewFrame frame, string text)
        {
            // Flattens a panel item and its nested SubItems recursively, treating null SubItems as
            // none.
            IEnumerable<IPanelItem> All(IPanelItem i) => new[] { i }.Concat((i.SubItems ?? new IPanelItem[0]).SelectMany(All));
            // Every tab, panel and nested item of the view is searched. Distinct drops an item
            // reached twice, and Single requires exactly one item whose Name, for example "&Top",
            // matches.
            IPanelItem button = ((DranoNoView)frame.View).Tabs.SelectMany(t => t.Panels).SelectMany(p => p.Items).SelectMany(All).Distinct().Single(i => i.Name == text);
            // The button's click handler is called directly with the button as sender.
            button.ClickEventHandler(button, EventArgs.Empty);
        }

        #endregion
    }
}
