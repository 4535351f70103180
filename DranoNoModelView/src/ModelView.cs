using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;
using System.Windows.Forms;
using DranoNo.Documents;
using DranoNo.Platform;
using DranoNo.Platform.Events;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DranoNoDocView;
using DranoNoDocView.Controls;
using Northwoods.Go;
using Orientation = DranoNoDocView.Controls.Orientation;
using HorizontalAlignment = DranoNoDocView.Controls.HorizontalAlignment;

namespace DranoNo.ModelView
{
	public class ModelView : DranoNoBrixView
	{
		public enum RibbonTabs
		{
			Layout,
			Template
		}

		public enum TemplatePanels
		{
			Manage
		}

		public enum LayoutPanels
		{
			Alignment,
			Zoom,
			Comments,
			Mode
		}

		/// <summary>
		/// The values are bit flags: both modes may be on at once, and the toggle handlers flip one
		/// bit with XOR.
		/// </summary>
		[Flags]
		public enum LinkModes
		{
			Associations = 0x01,
			Connections = 0x02
		}

		private const string ClipboardFormat = "RenvoDorItems";
		protected const int UserIndex = 1000;
		private LinkModes mLinkMode;
		private static IConnectionTemplate mAssociativeConnection;
		private GoDocument mGoDoc;
		private GoOverview mOverview;
		private System.ComponentModel.IContainer components = null;
		private ModelLayout mLayout;

		#region Constructor, Properties, & Public Methods

		public ModelView()
		{
			InitializeComponent();
			this.mOverview = new GoOverview();
			this.mGoDoc = new GoDocument();
			this.IgnoredTemplates = new System.Collections.Generic.List<Guid>();

			// A new view shows connections only; associations start hidden.
			this.mLinkMode = LinkModes.Connections;
		}

		/// <summary>
		/// The modes of display for links (connections, associations).
		/// </summary>
		public LinkModes LinkMode
		{
			get { return this.mLinkMode; }
			set { this.mLinkMode = value; }
		}

		#endregion

		#region IView Implementation

		public override void Close()
		{
			// Unattach the event handlers.
			this.BrixDocument.BrixModified -= new EventHandler<BrixEventArgs>(this.mLayout.OnBrixModified);
			this.BrixDocument.BrixAdded -= new EventHandler<BrixEventArgs>(this.mLayout.OnBrixAdded);
			this.BrixDocument.BrixDeleted -= new EventHandler<BrixEventArgs>(this.mLayout.OnBrixDeleted);
		}

		public override void Initialize(IDocManager mgr, DranoNo.Views.IViewTemplate template, IBrix brix)
		{
			base.Initialize(mgr, template, brix);
			// BrixDocument is only read after base.Initialize has run.
			this.Text = this.BrixDocument.DocName;

			// The template is static, so it is fetched once and then shared by every ModelView
			// instance.
			if (ModelView.mAssociativeConnection == null)
			{
				ModelView.mAssociativeConnection = ((IManager)mgr).ParentApp.BrixManager.GetConnectionTemplate(ConnectionTemplate.ReferenceTemplateId);
			}

			this.mLayout.InitGoView(this);

			this.mOverview.AllowCopy = false;
			this.mOverview.AllowDelete = false;
			this.mOverview.AllowDragOut = false;
			this.mOverview.AllowDrop = false;
			this.mOverview.AllowEdit = false;
			this.mOverview.AllowInsert = false;
			this.mOverview.AllowLink = false;
			this.mOverview.AllowReshape = false;
			this.mOverview.AllowResize = false;
			this.mOverview.AllowSelect = false;
			this.mOverview.ArrowMoveLarge = 10.0F;
			this.mOverview.ArrowMoveSmall = 1.0F;
			this.mOverview.BackColor = Color.White;
			// The overview draws at one eighth of document scale. Every editing permission is
			// turned off, so the overview only navigates the observed layout.
			this.mOverview.DocScale = 0.125F;
			this.mOverview.DragsRealtime = true;
			this.mOverview.ShowsNegativeCoordinates = false;
			this.mOverview.Observed = this.mLayout;

			this.DefineUIComponents();

			// The layout goes to the back of the z-order once the ribbon components are defined.
			this.mLayout.SendToBack();
		}

		/// <summary>
		/// Redraw the layout of the view.
		/// </summary>
		public override void Refresh()
		{
			// Suspending layout during the redraw keeps the rebuild from triggering intermediate
			// layout passes.
			this.mLayout.SuspendLayout();
			this.DrawLayout();
			this.mLayout.ResumeLayout();
		}

		/// <summary>
		/// This sets the text of the page based on the components of the document, being the name of it with
		/// a * at the front if it is not saved.
		/// </summary>
		public override string Text
		{
			get
			{
				// The getter returns only the document name, without the dirty flag.
				if (this.Document == null)
					return string.Empty;
				return this.Document.DocName;
			}
			// The assigned value is ignored. The caption is always built from the document: the
			// dirty flag first, then the name.
			set
			{
				if (this.Document != null)
				{
					if (this.Document.IsDirty)
						base.Text = Resource1.strDirtyFlag;
					base.Text += this.Document.DocName;
				}
			}
		}

		/// <summary>
		/// Gets a list of the selected items in this view.
		/// </summary>
		public override IList<Object> SelectedItems
		{
			get
			{
				List<Object> result = new List<Object>();

				// An empty selection reports the document itself. Selected objects that have no
				// user object are left out.
				if (this.mLayout.Selection.Count == 0)
				{
					result.Add(this.Document);
				}
				else
				{
					foreach (GoObject obj in this.mLayout.Selection)
					{
						IGoGraphPart part = obj as IGoGraphPart;
						DranoNoComment comment = obj as DranoNoComment;
						if (part != null && part.UserObject != null)
						{
							result.Add(part.UserObject);
						}
						else if (comment != null && comment.UserObject != null)
						{
							result.Add(comment.UserObject);
						}
					}
				}
				return result;
			}
		}

		#endregion

		#region Accessor Methods

		public override bool SelectBrix(IBrix brix)
		{
			bool result = base.SelectBrix(brix);
			if (result == false)
			{
				foreach (GoObject obj in this.mLayout.Document)
				{
					IGoGraphPart part = obj as IGoGraphPart;
					if (part != null && part.UserObject == brix)
					{
						this.mLayout.Selection.Clear();
						this.mLayout.Selection.Add(obj);
						break;
					}
				}
			}
			return result;
		}

		public override void SelectConnection(IConnection connection)
		{
			// The view first switches to the connection's parent level, and only then searches the
			// diagram for the link.
			if (connection.Parent != this.ActiveBrix)
				this.ActiveBrix = connection.Parent;
			foreach (GoObject obj in this.mLayout.Document)
			{
				IGoGraphPart part = obj as IGoGraphPart;
				if (part != null && part.UserObject == connection)
				{
					this.mLayout.Selection.Clear();
					this.mLayout.Selection.Add(obj);
					return;
				}
			}
		}

		/// <summary>
		/// Gets the state of a given control.
		/// </summary>
		/// <param name="ctrlId">The id of the control whose state to retreive.</param>
		/// <returns>The state of the given control.</returns>
		public override ControlStates GetControlState(Int32 ctrlId)
		{
			switch ((ViewCtrls)ctrlId)
			{
				case ViewCtrls.AlignTop:
				case ViewCtrls.AlignVCenter:
				case ViewCtrls.AlignBottom:
				case ViewCtrls.AlignRight:
				case ViewCtrls.AlignHCenter:
				case ViewCtrls.AlignLeft:
					// Aligning needs at least two selected objects.
					if (this.mLayout.Selection.Count <= 1)
						return ControlStates.Disabled;
					return ControlStates.Enabled;
				case ViewCtrls.ZoomNormal:
					// The exact comparison with 1.0 matches the value that ResetLayout and
					// ZoomNormal set.
					if (this.mLayout.DocScale == 1.0F)
						return ControlStates.Disabled;
					return ControlStates.Enabled;
				case ViewCtrls.ExportBrix:
					// Export applies only to a single selected node, matching what OnExportBrix
					// reads.
					if (this.mLayout.Selection.Count == 1 && mLayout.Selection.Primary is RenvoDorNode)
						return ControlStates.Enabled;
					return ControlStates.Disabled;
				case ViewCtrls.ResetProperties:
					return ControlStates.Enabled;
				case ViewCtrls.AddComment:
					return ControlStates.Enabled;
				case ViewCtrls.AssociationMode:
					// Each mode button is checked by its own flag bit, so both can be checked at
					// the same time.
					if ((this.mLinkMode & LinkModes.Associations) == 0)
						return ControlStates.Unchecked;
					return ControlStates.Checked;
				case ViewCtrls.ConnectionMode:
					if ((this.mLinkMode & LinkModes.Connections) == 0)
						return ControlStates.Unchecked;
					return ControlStates.Checked;
				default:
					return ControlStates.NotFound;
			}
		}

		/// <summary>
		/// Gets the state of a the given control.
		/// </summary>
		/// <param name="ctrlId">The id of the control to retreive the state of.</param>
		/// <returns>The state of the control.</returns>
		public override ControlStates GetControlState(FrameworkControl ctrlId)
		{
			switch (ctrlId)
			{
				case FrameworkControl.Find:
				case FrameworkControl.FindNext:
				case FrameworkControl.Print:
					return ControlStates.Enabled;
				case FrameworkControl.EditCut:
					if (this.mLayout.CanEditCut() == false)
						return ControlStates.Disabled;
					return ControlStates.Enabled;
				case FrameworkControl.EditCopy:
					if (this.mLayout.CanEditCopy() == false)
						return ControlStates.Disabled;
					return ControlStates.Enabled;
				case FrameworkControl.EditPaste:
					if (CanPaste() == false)
						return ControlStates.Disabled;
					return ControlStates.Enabled;
				case FrameworkControl.SelectAll:
					if (this.mLayout.CanSelectObjects() == false)
						return ControlStates.Disabled;
					return ControlStates.Enabled;
				case FrameworkControl.Undo:
					if (this.UndoManager.CanUndo == false)
						return ControlStates.Disabled;
					return ControlStates.Enabled;
				case FrameworkControl.Redo:
					if (this.UndoManager.CanRedo == false)
						return ControlStates.Disabled;
					return ControlStates.Enabled;
				default:
					// Save and Save As follow the brix view.
					return base.GetControlState(ctrlId);
			}
		}

		/// <summary>
		/// Gets the framework event handler for the control with the given ID, (or null);
		/// </summary>
		/// <param name="ctrlId">The id of the control whose event handler to retreive.</param>
		/// <returns>The event handler</returns>
		public override EventHandler GetEventHandler(FrameworkControl ctrlId)
		{
			switch (ctrlId)
			{
				case FrameworkControl.EditCut:
					return new EventHandler(this.OnCut);
				case FrameworkControl.EditCopy:
					return new EventHandler(this.OnCopy);
				case FrameworkControl.EditPaste:
					return new EventHandler(this.OnPaste);
				case FrameworkControl.Print:
					return new EventHandler(this.OnPrint);
				case FrameworkControl.SelectAll:
					return new EventHandler(this.OnSelectAll);
				default:
					return null;
			}
		}

		/// <summary>
		/// Gets the overview control of this view.
		/// </summary>
		public override Control LayoutView
		{
			get { return this.mOverview; }
		}

		#endregion

		#region Protected Helper Methods

		/// <summary>
		/// Determines whether the specified template is allowed at the current view level.
		/// </summary>
		/// <param name="templateId">The id of the template of brix to check.</param>
		/// <returns>True if the template is allowed to be dropped here</returns>
		internal Boolean AllowBrix(Guid templateId)
		{
			// Templates are checked against the active brix, or against the document when the view
			// is at the root level.
			IBrixTemplate template = this.ParentApp.BrixManager.GetBrixTemplate(templateId);
			if (this.ActiveBrix == null)
			{
				return this.BrixDocument.AllowBrix(template);
			}
			return this.ActiveBrix.AllowBrix(template);
		}

		/// <summary>
		/// Mark the item on the diagram as deletable.
		/// </summary>
		/// <param name="brix"></param>
		/// <param name="deletable"></param>
		public void MarkDeletable(IBrix brix, Boolean deletable)
		{
			// Only the first node bound to the brix is changed.
			foreach ( GoObject obj in this.mLayout.Document )
			{
				GoNode node = obj as GoNode;
				if ( node != null && node.UserObject == brix )
				{
					node.Deletable = deletable;
					break;
				}
			}
		}

		#endregion

		#region Ribbon UI Components

		/// <summary>
		/// Define each of our UI components (Buttons, DropDownLists and Panels).
		/// </summary>
		private void DefineUIComponents()
		{
			this.DefineViewTab();
			this.DefineLayoutTab();
		}

		/// <summary>
		/// Define the 'View' tab.
		/// </summary>
		private void DefineViewTab()
		{
			// Create the View Tab
			ViewTab viewTab = new ViewTab("&View");

			TabPanel viewPanel;
			ContainerItem cntnr;
			ButtonPanelItem btnShowReferences;
			ButtonPanelItem btnShowConnections;
			Bitmap bmp;

			// The View tab numbers its containers from 15000 and the Layout tab from 10000, which
			// keeps the container ids of the two tabs apart.
			Int32 frameWorkControlIndex = 15000;

			// Create the Connections Panel
			viewPanel = new TabPanel("&Connections", (Int32)LayoutPanels.Mode, false, null, null,
							1, 20, 5, ImageSize.Minimum, HorizontalAlignment.Center, VerticalAlignment.Top, Orientation.Vertical);

			cntnr = new ContainerItem(frameWorkControlIndex++, Orientation.Vertical);

			// The resource image is copied before MakeTransparent changes it. Black becomes
			// transparent here, while the alignment icons use white.
			bmp = new Bitmap(Resource1.Association);
			bmp.MakeTransparent(Color.Black);
			btnShowReferences = new ButtonPanelItem("&References", (Int32)ViewCtrls.AssociationMode, bmp,
							ImagePosition.Top, new EventHandler(this.OnShowAssociations));

			btnShowConnections = new ButtonPanelItem("&Publications", (Int32)ViewCtrls.ConnectionMode,
							Resource1.Publish, ImagePosition.Top, new EventHandler(this.OnShowConnections));

			cntnr.AddSubItem(btnShowReferences);
			cntnr.AddSubItem(btnShowConnections);

			viewPanel.AddItem(cntnr);
			viewTab.AddPanel(viewPanel);

			viewPanel = new TabPanel("&Brix", (Int32)TemplatePanels.Manage);
			// No increment here: after the first container this is 15001.
			cntnr = new ContainerItem(frameWorkControlIndex, Orientation.Vertical);
			ButtonPanelItem btnResetProperties = new ButtonPanelItem("&Reset", (Int32)ViewCtrls.ResetProperties,
																Resource1.ResetProperties, ImagePosition.Top,
																new EventHandler(this.OnResetProperties));
			cntnr.AddSubItem(btnResetProperties);
			// Nothing else offers OnExportBrix, which the ExportBrix control state already serves.
			cntnr.AddSubItem(new ButtonPanelItem("&Export", (Int32)ViewCtrls.ExportBrix, new EventHandler(this.OnExportBrix)));
			viewPanel.AddItem(cntnr);
			viewTab.AddPanel(viewPanel);

			// Add the View Tab
			this.TabSet.Add(viewTab);
		}

		/// <summary>
		/// Define the 'Layout' tab.
		/// </summary>
		private void DefineLayoutTab()
		{
			ViewTab layoutTab = new ViewTab("&Layout");
			ContainerItem cntnr = null;
			TabPanel layoutPanel = null;
			Int32 frameWorkControlIndex = 10000;

			// Create the Comments Panel
			layoutPanel = new TabPanel("Comments", (Int32)LayoutPanels.Comments);
			layoutPanel.AddItem(new ButtonPanelItem("Add &Comment", (Int32)ViewCtrls.AddComment, Resource1.Comment,
					ImagePosition.Top, new EventHandler(this.OnAddComment)));
			layoutTab.AddPanel(layoutPanel);

			// Create the Zoom Panel
			layoutPanel = new TabPanel("Zoom", (Int32)LayoutPanels.Zoom, false, null, null,
							1, 20, 5, ImageSize.Minimum, HorizontalAlignment.Center, VerticalAlignment.Middle, Orientation.Vertical);

			layoutPanel.AddItem(new ButtonPanelItem("&Normal", (Int32)ViewCtrls.ZoomNormal, Resource1.Zoom_Normal,
					ImagePosition.Top, new EventHandler(this.OnZoomNormal)));

			layoutPanel.AddItem(new ButtonPanelItem("&In", (Int32)ViewCtrls.ZoomIn, Resource1.Zoom_In,
					ImagePosition.Top, new EventHandler(this.OnZoomIn)));

			layoutPanel.AddItem(new ButtonPanelItem("&Out", (Int32)ViewCtrls.ZoomOut, Resource1.Zoom_Out,
					ImagePosition.Top, new EventHandler(this.OnZoomOut)));

			layoutPanel.AddItem(new ButtonPanelItem("To &Fit", (Int32)ViewCtrls.ZoomToFit, Resource1.Zoom_Normal,
					ImagePosition.Top, new EventHandler(this.OnZoomFit)));

			layoutTab.AddPanel(layoutPanel);

			// Create the Alignment Panel
			layoutPanel = new TabPanel("&Alignment", (Int32)LayoutPanels.Alignment, false, null, null,
							1, 20, 5, ImageSize.Minimum, HorizontalAlignment.Center, VerticalAlignment.Middle, Orientation.Vertical);

			// Vertical
			cntnr = new ContainerItem(frameWorkControlIndex++, Orientation.Horizontal);

			Bitmap bmp = new Bitmap(Resource1.align_top);
			bmp.MakeTransparent(Color.White);
			cntnr.AddSubItem(new ButtonPanelItem("&Top", (Int32)ViewCtrls.AlignTop,
						bmp, ImagePosition.Left, new EventHandler(this.OnAlignTops)));

			bmp = new Bitmap(Resource1.align_vcenter);
			bmp.MakeTransparent(Color.White);
			cntnr.AddSubItem(new ButtonPanelItem("&Vertical Center", (Int32)ViewCtrls.AlignVCenter,
						bmp, ImagePosition.Left, new EventHandler(this.OnAlignVCenter)));

			bmp = new Bitmap(Resource1.align_Bottom);
			bmp.MakeTransparent(Color.White);
			cntnr.AddSubItem(new ButtonPanelItem("&Bottom", (Int32)ViewCtrls.AlignBottom,
						bmp, ImagePosition.Left, new EventHandler(this.OnAlignBottoms)));
			layoutPanel.AddItem(cntnr);

			// Horizontal
			cntnr = new ContainerItem(frameWorkControlIndex++, Orientation.Horizontal);

			bmp = new Bitmap(Resource1.align_left);
			bmp.MakeTransparent(Color.White);
			cntnr.AddSubItem(new ButtonPanelItem("&Left", (Int32)ViewCtrls.AlignLeft,
						bmp, ImagePosition.Left, new EventHandler(this.OnAlignLeft)));

			bmp = new Bitmap(Resource1.align_hcenter);
			bmp.MakeTransparent(Color.White);
			cntnr.AddSubItem(new ButtonPanelItem("&Horizontal Center", (Int32)ViewCtrls.AlignHCenter,
						bmp, ImagePosition.Left, new EventHandler(this.OnAlignHCenter)));

			bmp = new Bitmap(Resource1.align_right);
			bmp.MakeTransparent(Color.White);
			cntnr.AddSubItem(new ButtonPanelItem("&Right", (Int32)ViewCtrls.AlignRight,
						bmp, ImagePosition.Left, new EventHandler(this.OnAlignRight)));
			layoutPanel.AddItem(cntnr);

			layoutTab.AddPanel(layoutPanel);

			// Add the Layout Tab
			this.TabSet.Add(layoutTab);
		}

		/// <summary>
		/// Called when a user selects the 'Change Level' menu item.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnChangeLevel(Object sender, EventArgs e)
		{
			DevComponents.DotNetBar.ButtonItem button = sender as DevComponents.DotNetBar.ButtonItem;
			if (button != null)
			{
				IBrix brix = button.Tag as IBrix;
				if (this.ActiveBrix != brix)
				{
					this.ActiveBrix = brix;
				}
			}
		}

		/// <summary>
		/// Called when a user selects the show associations toolstrip item.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnShowAssociations(Object sender, EventArgs e)
		{
			// XOR toggles only the association bit and keeps the connection bit.
			this.mLinkMode ^= LinkModes.Associations;
			this.Refresh();
		}

		/// <summary>
		/// Called when a user selects the show connections toolstrip item.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnShowConnections(Object sender, EventArgs e)
		{
			this.mLinkMode ^= LinkModes.Connections;
			this.Refresh();
		}

		/// <summary>
		/// Called when a user selects the zoom in menu item.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnZoomIn(Object sender, EventArgs e)
		{
			this.mLayout.ZoomIn();
		}

		/// <summary>
		/// Called when a user selects the zoom out menu item.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnZoomOut(Object sender, EventArgs e)
		{
			this.mLayout.ZoomOut();
		}

		/// <summary>
		/// Called when a user selects the zoom normal menu item.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnZoomNormal(Object sender, EventArgs e)
		{
			this.mLayout.ZoomNormal();
		}

		/// <summary>
		/// Called when a user selects the zoom to fit menu item.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnZoomFit(Object sender, EventArgs e)
		{
			this.mLayout.ZoomToFit();
		}

		/// <summary>
		/// Called when a user selects the align lefts menu item.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnAlignLeft(Object sender, EventArgs e)
		{
			this.mLayout.AlignLeftSides();
		}

		/// <summary>
		/// Called when a user selects the align horizontal centers menu item.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnAlignHCenter(Object sender, EventArgs e)
		{
			this.mLayout.AlignHorizontalCenters();
		}

		/// <summary>
		/// Called when a user selects the align rights menu item.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnAlignRight(Object sender, EventArgs e)
		{
			this.mLayout.AlignRightSides();
		}

		/// <summary>
		/// Called when a user selects the align tops menu item.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnAlignTops(Object sender, EventArgs e)
		{
			this.mLayout.AlignTops();
		}

		/// <summary>
		/// Called when a user selects the align vertical centers menu item.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnAlignVCenter(Object sender, EventArgs e)
		{
			this.mLayout.AlignVerticalCenters();
		}

		/// <summary>
		/// Called when a user selects the align bottoms menu item.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnAlignBottoms(Object sender, EventArgs e)
		{
			this.mLayout.AlignBottoms();
		}

		#endregion

		#region IPrinter Implementation

		/// <summary>
		/// Method to actually execute the printing.
		/// </summary>
		/// <param name="printerName">NULL = default printer, else this is the name of the printer to print to.</param>
		public override void Print(String printerName)
		{
			this.mLayout.Print();
		}

		/// <summary>
		/// Gets the number of pages that will be required when printing.
		/// </summary>
		public override Int32 PageCount
		{
			get
			{
				RectangleF pageSize = this.mLayout.SheetPaperBounds;
				Size viewSize = this.mLayout.Size;
				// Integer division truncates, and at least one page is counted. For example, a
				// 1700-wide view on 850-wide paper gives 2 pages, 1000 on 850 gives 1, and a
				// zero-width sheet gives 1.
				Int32 hPages = pageSize.Width > 0 ? Math.Max(1, (Int32)(viewSize.Width / pageSize.Width)) : 1;
				Int32 vPages = pageSize.Height > 0 ? Math.Max(1, (Int32)(viewSize.Height / pageSize.Height)) : 1;
				// The total is the horizontal page count times the vertical page count, e.g. 2 × 3
				// = 6.
				return hPages * vPages;
			}
		}

		/// <summary>
		/// Called when a user selects the print MenuItem.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnPrint(Object sender, EventArgs e)
		{
			try
			{
				this.mLayout.PrintPreview();
			}
			catch
			{
				// Any failure in print preview reaches the caller as NotSupportedException
				// carrying the print error message.
				throw new NotSupportedException(Resource1.msgPrintError);
			}
		}

		#endregion

		/// <summary>
		/// Called when a user selects the undo MenuItem.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnUndo(Object sender, EventArgs e)
		{
			this.mLayout.Undo();
		}

		/// <summary>
		/// Called when a user selects the redo MenuItem.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnRedo(Object sender, EventArgs e)
		{
			this.mLayout.Redo();
		}

		/// <summary>
		/// Called when a user selects the Cut <see cref="MenuItem"/>.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		protected void OnCut(Object sender, EventArgs e)
		{
			if (this.mLayout.CanEditCut() == true)
			{
				this.mLayout.EditCut();
			}
		}

		/// <summary>
		/// Called when a user selects the Copy <see cref="MenuItem"/>.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		protected void OnCopy(Object sender, EventArgs e)
		{
			IList<IPropertyOwner> objects = this.mLayout.SelectedItems;
			if (objects.Count > 0)
			{
				MemoryStream ms = new MemoryStream();
				BinaryFormatter bf = new BinaryFormatter();
				// Everything in the list has to be serializable. The clipboard holds a
				// MemoryStream under the private format that CanPaste tests for.
				bf.Serialize(ms, objects);
				Clipboard.SetData(ModelView.ClipboardFormat, ms);
			}
		}

		protected Boolean CanPaste()
		{
			return Clipboard.ContainsData(ModelView.ClipboardFormat);
		}

		/// <summary>
		/// Called when a user selects the Paste <see cref="MenuItem"/>.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		protected void OnPaste(Object sender, EventArgs e)
		{
			MemoryStream ms = Clipboard.GetData(ModelView.ClipboardFormat) as MemoryStream;
			if (ms != null)
			{
				try
				{
					// IsPasting stays true for the whole custom paste, and the finally block
					// clears it even when deserializing or adding throws.
					this.mLayout.IsPasting = true;
					// Mono's clipboard hands back the stream that OnCopy left at its end.
					ms.Position = 0;
					BinaryFormatter bf = new BinaryFormatter();
					// Deserialization goes through DranoNoSerializationBinder. The result is used
					// only when it is an IList of IPropertyOwner.
					bf.Binder = new DranoNoSerializationBinder();
					IList<IPropertyOwner> items = bf.Deserialize(ms) as IList<IPropertyOwner>;
					if (items != null)
					{
						IList<IBrix> brixItems = new List<IBrix>();
						IList<IConnection> conns = new List<IConnection>();
						foreach (IPropertyOwner cur in items)
						{
							IBrix brixItem = cur as IBrix;
							IConnection connItem = cur as IConnection;
							if (brixItem != null)
								brixItems.Add(brixItem);
							else if (connItem != null)
								conns.Add(connItem);
						}

						// nodeMap only holds nodes drawn during this paste. A pasted connection
						// finds its ports only when both its ends were pasted here too; otherwise
						// its link is added without ports.
						Dictionary<Guid, RenvoDorNode> nodeMap = new Dictionary<Guid, RenvoDorNode>();
						Dictionary<Guid, Guid> remappedBrix = new Dictionary<Guid, Guid>();

						// First add all our brix.
						foreach (IBrix brix in brixItems)
						{
							IBrixTemplate template = this.ParentApp.BrixManager.GetBrixTemplate(brix.TemplateId);
							// A brix whose template is not allowed at the current level is
							// skipped, so its id is never remapped.
							if (this.ActiveBrix == null ? this.BrixDocument.AllowBrix(template) : this.ActiveBrix.AllowBrix(template))
							{
								IBrix newBrix = brix.DeepCopy(this.ParentApp.BrixManager, true);
								// Dictionary.Add throws if the clipboard list holds the same brix
								// id twice.
								remappedBrix.Add(brix.Id, newBrix.Id);
								this.BrixDocument.AddBrix(this.ActiveBrix, newBrix);

								// Update name and position.
								newBrix.SetValue(Brix.NameProperty, newBrix.Name);
								// The copy is placed 50 units right and below its source so it
								// does not cover the original; a brix at (100, 200) is pasted at
								// (150, 250).
								newBrix.SetValue(Brix.LocationProperty, new PointF(brix.Position.X + 50, brix.Position.Y + 50), false);

								DrawBrix(newBrix, nodeMap);
							}
						}

						// Next add all our connections.
						foreach (IConnection conn in conns)
						{
							IConnection newConn = conn.Clone() as IConnection;
							newConn.Remap(remappedBrix);
							this.BrixDocument.AddConnection(this.ActiveBrix, newConn);
							DrawConnection(newConn, nodeMap);
						}
					}
				}
				finally
				{
					this.mLayout.IsPasting = false;
				}
			}

			if (this.ParentAppUI.ActiveView != this) // Don't let the core paste if these brix are for another document
				return;

			if (this.mLayout.CanEditPaste() == true)
			{
				this.mLayout.EditPaste();
			}
		}

		/// <summary>
		/// Called when a user selects the Select All <see cref="MenuItem"/>.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnSelectAll(Object sender, EventArgs e)
		{
			this.mLayout.SelectAll();
		}

		/// <summary>
		/// Called when a user selects the Add Comment <see cref="Button"/>.
		/// </summary>
		/// <param name="sender">The control which sent the event.</param>
		/// <param name="e">Any arguments pertaining to the event.</param>
		private void OnAddComment(Object sender, EventArgs e)
		{
			this.mLayout.AddComment();
		}

		/// <summary>
		/// Event handler for clicking the option to export a component.
		/// </summary>
		/// <param name="sender">Object which raised the event.</param>
		/// <param name="e">Event arguments.</param>
		private void OnExportBrix(Object sender, EventArgs e)
		{
			RenvoDorNode node = mLayout.Selection.Primary as RenvoDorNode;
			if (node != null)
			{
				IBrix brix = node.UserObject as IBrix;
				if (brix != null)
					Dialogs.ShowExportWizard(this.ParentApp, brix);
			}
		}

		/// <summary>
		/// Event handler for clicking the option to reset selected properties.
		/// </summary>
		/// <param name="sender">Object which raised the event.</param>
		/// <param name="e">Event arguments.</param>
		private void OnResetProperties(Object sender, EventArgs e)
		{
			List<IPropertyOwner> items = new List<IPropertyOwner>();
			// With nothing selected, the reset applies to the whole document.
			if (this.mLayout.Selection.Count == 0)
			{
				items.Add(this.BrixDocument);
			}
			else
			{
				foreach (GoObject obj in this.mLayout.Selection)
				{
					IGoGraphPart part = obj as IGoGraphPart;
					if (part != null)
					{
						IPropertyOwner owner = part.UserObject as IPropertyOwner;
						if (owner != null)
							items.Add(owner);
					}
				}
			}
			// The UI is notified only when the dialog is confirmed.
			if (Dialogs.ShowResetPropertiesDialog(items) == DialogResult.OK)
				OnSelectionChanged();
		}

		/// <summary>
		/// Notify the UI that the selected items have changed.
		/// </summary>
		public virtual void OnSelectionChanged()
		{
			this.OnSelectionChanged(this, new ViewEventArgs(this));
		}

		#region Brix Drawing

		/// <summary>
		/// Draw the current layout to the view.
		/// </summary>
		protected virtual void DrawLayout()
		{
			// See if this is a new document, or an existing one that is being loaded.
			IBrixDocument doc = this.Document as IBrixDocument;
			if (doc == null)
				return;

			IList<IBrix> brix = null;
			IList<IConnection> conns = null;
			if (this.ActiveBrix == null)
			{
				brix = doc.Brix;
				conns = doc.Connections;
			}
			else
			{
				brix = this.ActiveBrix.ChildBrix;
				conns = this.ActiveBrix.ChildConnections;
			}

			// Draw the brix.
			this.mLayout.IsModifying = true;
			this.mLayout.Selection.Clear();
			this.mLayout.Document.Clear();

			int nLabels = 1;
			Dictionary<Guid, RenvoDorNode> nodeMap = new Dictionary<Guid, RenvoDorNode>();
			if (brix != null)
			{
				foreach (IBrix cur in brix)
				{
					if (this.IgnoredTemplates.Contains(cur.TemplateId) == false)
					{
						if (cur.Type == BrixType.Data || cur.Type == BrixType.Variable)
						{
							DrawBrix(cur, nodeMap);
						}
						else if (cur.Type == BrixType.Comment)
						{
							DranoNoComment comment = new DranoNoComment();
							// Comment part ids restart at 1 on every redraw.
							comment.PartID = nLabels++;
							comment.UserObject = cur;
							comment.Position = cur.Position;
							comment.Text = (String)cur.GetValue(CommentBrixTemplate.PropertyText);
							comment.Refresh();
							this.mLayout.Document.Add(comment);
						}
					}
				}
			}

			// Connect all of our brix.
			List<IConnection> invalid = new List<IConnection>();
			if (conns != null)
			{
				foreach (IConnection cur in conns)
				{
					// Reference Link is no loger used.  This cleans out bad diagrams.
					if (cur.ToAssociation == "Reference Link")
					{
						invalid.Add(cur);
						continue;
					}

					DrawConnection(cur, nodeMap);
				}

				foreach (IConnection inv in invalid)
				{
					this.BrixDocument.DeleteConnection(inv);
				}
			}

			// Create the other connector lines.
			if ((this.LinkMode & LinkModes.Associations) != 0 && brix != null)
			{
				foreach (IBrix cur in brix)
				{
					RenvoDorNode node = this.mLayout.FindBrixNodeFromId(cur.Id);
					if (node != null)
					{
						foreach (IAssociation assoc in cur.BrixTemplate.Associations)
						{
							if (assoc.Type == AssociationType.Reference)
							{
								if (assoc.Name != "Reference Link")
								{
									IRenvoDorPort port = node.GetPort(assoc.Name);
									ReferenceBrixDataCollection references = null;
									if (assoc.Meta.Type == PropertyType.ReferenceBrix)
									{
										references = new ReferenceBrixDataCollection();
										Object value = cur.GetValue(assoc.Name);
										// A single reference holding Guid.Empty counts as no
										// reference.
										if (value != null && (Guid)value != Guid.Empty)
											references.Add((Guid)value);
									}
									else if (assoc.Meta.Type == PropertyType.ReferenceBrixVector)
									{
										// The as-cast yields null for any other value type, and
										// then no lines are drawn for that association.
										references = cur.GetValue(assoc.Name) as ReferenceBrixDataCollection;
									}

									if (references != null)
									{
										foreach (Guid other in references)
										{
											this.mLayout.AddReferenceLink(port, other);
										}
									}
								}
							}
						}
					}
				}
			}

			this.mLayout.IsModifying = false;
			this.ResetLayout();
			this.mLayout.Refresh();
		}

		protected void DeselectItems()
		{
			this.mLayout.SelectedItems.Clear();
		}
		#endregion

		#region Draw Helper Methods

		/// <summary>
		/// Draw a Brix to the View.
		/// </summary>
		/// <param name="brix"></param>
		/// <param name="nodeMap"></param>
		private void DrawBrix(IBrix brix, Dictionary<Guid, RenvoDorNode> nodeMap)
		{
			Single x = 50;
			Single y = 50;

			IBrixTemplate template = this.ParentApp.BrixManager.GetBrixTemplate(brix.TemplateId);
			if (this.ActiveFilter != null)
			{
				// A brix hidden by the filter returns before it reaches nodeMap, so connections to
				// it are later drawn without ports.
				if (this.ActiveFilter.BrixVisible(template.TemplateIds) == false)
				{
					return;
				}
			}

			RenvoDorNode node = new RenvoDorNode(template);
			IList<String> visPorts = (this.ActiveFilter != null) ? this.ActiveFilter.VisiblePorts(brix.TemplateId) : null;
			node.ShowPorts(this.mLinkMode, visPorts);
			node.Initialize(null, String.Empty, String.Empty, brix.Name, 0, 0);
			node.Icon.Size = new Size(32, 32);
			node.Image.Image = brix.Image;
			node.MinimumIconSize = node.Icon.Size;
			node.MaximumIconSize = node.Icon.Size;
			node.TopLabel.Selectable = false;
			node.TopLabel.Visible = false;
			node.UserObject = brix;

			// A brix still at the origin is moved to (50, 50), and that position is written back
			// into the brix itself. It is not only applied to the node.
			if (brix.Position.X == 0 && brix.Position.Y == 0)
			{
				PointF loc = new PointF(x, y);
				brix.Position = loc;
				x += 50;
				y += 50;
			}

			node.Position = brix.Position;
			this.mLayout.Document.Add(node);

			if (nodeMap != null)
				nodeMap.Add(brix.Id, node);
		}

		/// <summary>
		/// Draw a connection to the view.
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="nodeMap"></param>
		private void DrawConnection(IConnection connection, Dictionary<Guid, RenvoDorNode> nodeMap)
		{
			if (this.ActiveFilter != null)
			{
				if (this.ActiveFilter.ConnectionVisible(connection) == false)
				{
					return;
				}
			}
			// With the Connections mode bit cleared no link is drawn at all, even when the filter
			// shows the connection.
			if ((this.mLinkMode & LinkModes.Connections) == 0)
				return;

			IConnectionTemplate template = this.ParentApp.BrixManager.GetConnectionTemplate(connection.TemplateId);
			RenvoDorLink link = new RenvoDorLink(connection, template);
			IRenvoDorPort fromPort = null;
			IRenvoDorPort toPort = null;
			RenvoDorNode fromNode = null;
			RenvoDorNode toNode = null;
			// nodeMap must not be null here, unlike in DrawBrix. A missing end leaves its node
			// null, and GetLinkPorts then yields no ports.
			nodeMap.TryGetValue(connection.FromId, out fromNode);
			nodeMap.TryGetValue(connection.ToId, out toNode);
			GetLinkPorts(connection.FromAssociation, connection.ToAssociation, fromNode, toNode, out fromPort, out toPort);
			if (fromPort != null)
			{
				link.FromPort = fromPort;
				fromPort.ResetPort();
			}
			if (toPort != null)
			{
				link.ToPort = toPort;
				toPort.ResetPort();
			}

			this.mLayout.Document.Add(link);
		}

		/// <summary>
		/// Get the ports to use for associations between the from and to nodes.
		/// </summary>
		/// <param name="fromAssociation">The from association name if any.</param>
		/// <param name="toAssociation">The to asociation name, if any.</param>
		/// <param name="fromNode">The from node.</param>
		/// <param name="toNode">The to node.</param>
		/// <param name="fromPort">The output port.</param>
		/// <param name="toPort">The input port.</param>
		private void GetLinkPorts(String fromAssociation, String toAssociation, RenvoDorNode fromNode, RenvoDorNode toNode,
			out IRenvoDorPort fromPort, out IRenvoDorPort toPort)
		{
			fromPort = null;
			toPort = null;
			// Both ports stay null unless both nodes exist. The first compatible pair, in port
			// enumeration order, wins.
			if (fromNode != null && toNode != null)
			{
				// Find the single matching ports.
				foreach (IGoPort oport in fromNode.Ports)
				{
					foreach (IGoPort iport in toNode.Ports)
					{
						if (ModelLayout.CanLinkPorts(oport, iport))
						{
							RenvoDorPort oprt = oport as RenvoDorPort;
							RenvoDorPort iprt = iport as RenvoDorPort;
							if (oprt != null && iprt != null)
							{
								// A port with no association accepts any association name. A port
								// that has one must match the name exactly.
								if (oprt.Association == null || oprt.Association.Name == fromAssociation)
								{
									if ((iprt.Association == null || iprt.Association.Name == toAssociation))
									{
										fromPort = oprt;
										toPort = iprt;
										return;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reset the layout view based on the last cached state, if one is available.
		/// </summary>
		private void ResetLayout()
		{
			// Get the view state for this diagram.
			IViewState state = this.ParentAppUI.DocViewManager.GetViewState(this.ActiveBrix != null ? this.ActiveBrix.Id : this.BrixDocument.Id, 
				this.Template.Id);
			if (state != null)
			{
				// The casts must match the types written by SaveViewState: Int32 for positions and
				// Single for scale.
				this.mLayout.VerticalScrollBar.Value = (Int32)state.GetValue((Int32)ViewStates.YPos);
				this.mLayout.HorizontalScrollBar.Value = (Int32)state.GetValue((Int32)ViewStates.XPos);
				this.mLayout.DocScale = (Single)state.GetValue((Int32)ViewStates.Scale);
			}
			else
			{
				this.mLayout.VerticalScrollBar.Value = 0;
				this.mLayout.HorizontalScrollBar.Value = 0;
				this.mLayout.DocScale = 1.0F;
			}
		}
		#endregion

		internal GoDocument GoDoc
		{
			get { return this.mGoDoc; }
		}

		/// <summary>
		/// These values are keys in saved view states. Inserting or reordering members changes the
		/// meaning of states that are already stored.
		/// </summary>
		enum ViewStates : int
		{
			Scale = 0,
			XPos,
			YPos
		}

		internal GoObject AddCopy(GoObject obj, PointF loc)
		{
			return this.mGoDoc.AddCopy(obj, loc);
		}

		internal static RenvoDor.Model.IConnectionTemplate AssociativeConnTemplate
		{
			get { return mAssociativeConnection; }
		}

		/// <summary>
		/// These values are control ids handed to the ribbon and read back in GetControlState. The
		/// numbering is implicit, so inserting a member shifts every later id.
		/// </summary>
		enum ViewCtrls : int
		{
			ZoomNormal = 0,
			ZoomIn,
			ZoomOut,
			ZoomToFit,
			AlignTop,
			AlignVCenter,
			AlignBottom,
			AlignRight,
			AlignHCenter,
			AlignLeft,
			AddComment,
			ExportBrix,
			ResetProperties,
			AssociationMode,
			ConnectionMode
		}

		public override void SaveViewState()
		{
			ViewState state = new ViewState();
			state.SetValue((Int32)ViewStates.Scale, this.mLayout.DocScale);
			// A missing scroll bar is saved as position 0.
			state.SetValue((Int32)ViewStates.XPos, (Int32)(this.mLayout.HorizontalScrollBar != null ? this.mLayout.HorizontalScrollBar.Value : 0));
			state.SetValue((Int32)ViewStates.YPos, (Int32)(this.mLayout.VerticalScrollBar != null ? this.mLayout.VerticalScrollBar.Value : 0));
			this.ParentAppUI.DocViewManager.SetViewState(this.ActiveBrix != null ? this.ActiveBrix.Id : this.BrixDocument.Id,
				this.Template.Id, state);
		}

		public override void OnBrixDoubleClicked(IBrix brix)
		{
			// The state is saved before the base handler runs, so it is stored under the level
			// shown at that moment.
			if (brix != null)
				SaveViewState();
			base.OnBrixDoubleClicked(brix);
		}

		protected List<Guid> IgnoredTemplates { get; private set; }

		private void mLayout_Enter(object sender, EventArgs e)
		{
			// Regaining focus re-announces an existing selection, so the shared UI shows this
			// view's items again.
			if (this.mLayout.Selection.Count > 0)
			{
				this.OnSelectionChanged(this, new ViewEventArgs(this));
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mLayout = new DranoNo.ModelView.ModelLayout();
			this.SuspendLayout();
			// 
			// mLayout
			// 
			this.mLayout.ArrowMoveLarge = 10F;
			this.mLayout.ArrowMoveSmall = 1F;
			this.mLayout.BackColor = System.Drawing.Color.White;
			this.mLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mLayout.Location = new System.Drawing.Point(0, 0);
			this.mLayout.Name = "mLayout";
			this.mLayout.Size = new System.Drawing.Size(590, 379);
			this.mLayout.TabIndex = 3;
			this.mLayout.Enter += new System.EventHandler(this.mLayout_Enter);
			// 
			// ModelView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mLayout);
			this.Name = "ModelView";
			this.Size = new System.Drawing.Size(590, 379);
			this.ResumeLayout(false);

		}

		#endregion

	}
}
