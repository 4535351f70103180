using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using DranoNo.Platform.Events;
using DranoNoDocView;
using Northwoods.Go;
using RenvoDor.Model;

namespace DranoNo.ModelView
{
	/// <summary>
	/// The diagram a ModelView hosts. The view draws the document into it; what the user does on
	/// it (drop from a palette, link, relink, move, delete, double-click) is written back to the
	/// document through the view's undo manager.
	/// </summary>
	public class ModelLayout : GoView
	{
		private const float ZoomFactor = 1.25F;
		private List<object> mBeforePaste;

		internal ModelView ParentView { get; private set; }

		/// <summary>
		/// True while the diagram or the document is being changed from here, so the document's
		/// events do not redraw the diagram in the middle.
		/// </summary>
		internal bool IsModifying { get; set; }

		/// <summary>
		/// True while the view pastes; what the paste adds becomes one undo step when it ends.
		/// </summary>
		internal bool IsPasting
		{
			get { return mBeforePaste != null; }
			set
			{
				if (value)
					mBeforePaste = LevelContents().ToList();
				else if (mBeforePaste != null)
				{
					object[] added = LevelContents().Except(mBeforePaste).ToArray();
					mBeforePaste = null;
					if (added.Length > 0)
						Record(() => Change(() => Add(added)), () => Change(() => Delete(added)));
				}
			}
		}

		internal void InitGoView(ModelView parent)
		{
			ParentView = parent;
			ReplaceMouseTool(typeof(GoToolLinkingNew), new LayoutNewLinkTool(this));
			ReplaceMouseTool(typeof(GoToolRelinking), new LayoutRelinkTool(this));
			ReplaceMouseTool(typeof(GoToolDragging), new LayoutDraggingTool(this));
			AllowDrop = true;
			parent.BrixDocument.BrixModified += OnBrixModified;
			parent.BrixDocument.BrixAdded += OnBrixAdded;
			parent.BrixDocument.BrixDeleted += OnBrixDeleted;
		}

		/// <summary>
		/// The model objects behind the selected brix, comments and connections.
		/// </summary>
		internal IList<IPropertyOwner> SelectedItems
		{
			get
			{
				return Selection.Select(ModelObject)
					.OfType<IPropertyOwner>().ToList();
			}
		}

		internal RenvoDorNode FindBrixNodeFromId(Guid id)
		{
			return Document.OfType<RenvoDorNode>().FirstOrDefault(n => n.UserObject is IBrix && ((IBrix)n.UserObject).Id == id);
		}

		/// <summary>
		/// Draws the link of a reference property from its port to the brix it names.
		/// </summary>
		internal void AddReferenceLink(IRenvoDorPort from, Guid toBrixId)
		{
			RenvoDorNode node = FindBrixNodeFromId(toBrixId);
			IRenvoDorPort to = node == null ? null : node.Ports.OfType<IRenvoDorPort>().FirstOrDefault(p => p.Mode == Mode.ReferenceTarget);
			if (from == null || to == null)
				return;
			RenvoDorLink link = new RenvoDorLink(ModelView.AssociativeConnTemplate);
			link.FromPort = from;
			link.ToPort = to;
			Document.Add(link);
			from.ResetPort();
			to.ResetPort();
		}

		/// <summary>
		/// Adds a comment brix near the top left of what the diagram shows.
		/// </summary>
		internal void AddComment()
		{
			IBrixTemplate template = ParentView.ParentApp.BrixManager.GetBrixTemplate(CommentBrixTemplate.ReferenceTemplateId);
			if (template != null)
			{
				IBrix comment = template.CreateBrix(ParentView.BrixDocument, ParentView.ActiveBrix, DocPosition + new SizeF(50, 50));
				ParentView.UndoManager.RecordAction(new AddBrixAction(ParentView.BrixDocument, ParentView.ActiveBrix, comment));
			}
		}

		internal static bool CanLinkPorts(IGoPort from, IGoPort to)
		{
			RenvoDorPort port = from as RenvoDorPort;
			return port != null && port.CanLinkToType(to as IRenvoDorPort);
		}

		/// <summary>
		/// An end that stays where it was already counts its link, so its maximum is raised by one.
		/// </summary>
		internal static bool CanReLinkPorts(IGoPort origFrom, IGoPort origTo, IGoPort from, IGoPort to)
		{
			RenvoDorPort port = from as RenvoDorPort;
			int delta = (origFrom == from || origTo == to) ? 1 : 0;
			return port != null && port.CanReLinkToType(to as IRenvoDorPort, delta);
		}

		/// <summary>
		/// The printable area of the default printer's page, or empty when there is no printer.
		/// </summary>
		internal RectangleF SheetPaperBounds
		{
			get
			{
				try
				{
					using (PrintDocument doc = new PrintDocument())
						return doc.DefaultPageSettings.Bounds;
				}
				catch (InvalidPrinterException)
				{
					return RectangleF.Empty;
				}
			}
		}

		#region Zoom and alignment

		internal void ZoomIn() { DocScale *= ZoomFactor; }
		internal void ZoomOut() { DocScale /= ZoomFactor; }
		internal void ZoomNormal() { DocScale = 1.0F; }

		internal void ZoomToFit()
		{
			RectangleF bounds = Document.Bounds;
			Size client = new Size(ClientSize.Width - VerticalScrollBar.Width, ClientSize.Height - HorizontalScrollBar.Height);
			if (bounds.Width <= 0 || bounds.Height <= 0 || client.Width <= 0 || client.Height <= 0)
				return;
			bounds.Inflate(10, 10);
			DocScale = Math.Min(client.Width / bounds.Width, client.Height / bounds.Height);
			HorizontalScrollBar.Value = Math.Max(0, (int)bounds.X);
			VerticalScrollBar.Value = Math.Max(0, (int)bounds.Y);
		}

		internal void AlignLeftSides() { Align((p, o) => new PointF(p.Left, o.Top)); }
		internal void AlignHorizontalCenters() { Align((p, o) => new PointF(p.Left + (p.Width - o.Width) / 2, o.Top)); }
		internal void AlignRightSides() { Align((p, o) => new PointF(p.Right - o.Width, o.Top)); }
		internal void AlignTops() { Align((p, o) => new PointF(o.Left, p.Top)); }
		internal void AlignVerticalCenters() { Align((p, o) => new PointF(o.Left, p.Top + (p.Height - o.Height) / 2)); }
		internal void AlignBottoms() { Align((p, o) => new PointF(o.Left, p.Bottom - o.Height)); }

		/// <summary>
		/// Moves the other selected objects to a place worked out from the primary selection's
		/// bounds and their own.
		/// </summary>
		private void Align(Func<RectangleF, RectangleF, PointF> place)
		{
			GoObject primary = Selection.Primary;
			if (primary == null)
				return;
			foreach (GoObject obj in Selection.Where(o => o != primary && o.Movable && !(o is IGoLink)))
				obj.Position = place(primary.Bounds, obj.Bounds);
			OnSelectionMoved();
		}

		#endregion

		#region From the document

		internal void OnBrixAdded(object sender, BrixEventArgs e)
		{
			if (!IsModifying && !IsPasting)
				Redraw();
		}

		internal void OnBrixDeleted(object sender, BrixEventArgs e)
		{
			if (!IsModifying)
				Redraw();
		}

		/// <summary>
		/// Moves, renames or restyles the brix's drawing; a changed reference property redraws the
		/// diagram, as its links follow the property.
		/// </summary>
		internal void OnBrixModified(object sender, BrixEventArgs e)
		{
			if (IsModifying || e.Brix == null || e.Property == null)
				return;
			string key = e.Property.Key;
			GoObject obj = Document.FirstOrDefault(o => ModelObject(o) == e.Brix);
			if (obj == null)
				return;
			if (key == Brix.LocationProperty && e.Value is PointF)
				obj.Position = (PointF)e.Value;
			else if (obj is DranoNoComment)
				((DranoNoComment)obj).Refresh(key, e.Value);
			else if (key == Brix.NameProperty)
				((RenvoDorNode)obj).Text = e.Brix.Name;
			else if (e.Brix.BrixTemplate.Associations.Any(a => a.Name == key && a.Type == AssociationType.Reference))
				Redraw();
		}

		#endregion

		#region From the user

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			e.Effect = DroppedTemplate(e) != Guid.Empty ? DragDropEffects.Copy : DragDropEffects.None;
		}

		/// <summary>
		/// A palette item dropped here becomes a brix of its template at the drop point.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);
			Guid templateId = DroppedTemplate(e);
			if (templateId == Guid.Empty)
				return;
			IBrixTemplate template = ParentView.ParentApp.BrixManager.GetBrixTemplate(templateId);
			PointF at = ConvertViewToDoc(PointToClient(new Point(e.X, e.Y)));
			IBrix brix = template.CreateBrix(ParentView.BrixDocument, ParentView.ActiveBrix, at);
			ParentView.UndoManager.RecordAction(new AddBrixAction(ParentView.BrixDocument, ParentView.ActiveBrix, brix));
		}

		/// <summary>
		/// The template of a dragged palette item that this level allows, or Guid.Empty.
		/// </summary>
		private Guid DroppedTemplate(DragEventArgs e)
		{
			IPaletteItem item = e.Data.GetData(DranoNoView.PaletteDataFormat) as IPaletteItem;
			return item != null && item.TemplateId != Guid.Empty && ParentView.AllowBrix(item.TemplateId) ? item.TemplateId : Guid.Empty;
		}

		protected override void OnObjectDoubleClicked(GoObject obj)
		{
			RenvoDorNode node = obj as RenvoDorNode;
			if (node != null && node.UserObject is IBrix)
				ParentView.OnBrixDoubleClicked((IBrix)node.UserObject);
		}

		protected override void OnSelectionChanged()
		{
			base.OnSelectionChanged();
			if (!IsModifying && ParentView != null)
				ParentView.OnSelectionChanged();
		}

		/// <summary>
		/// Writes the new places of the moved brix and comments, as one undo step.
		/// </summary>
		protected override void OnSelectionMoved()
		{
			var moves = Selection.Select(o => new { Brix = ModelObject(o) as IBrix, To = o.Position })
				.Where(m => m.Brix != null).Select(m => new { m.Brix, m.To, From = m.Brix.Position }).ToArray();
			if (moves.Length > 0)
				Record(() => Array.ForEach(moves, m => m.Brix.SetValue(Brix.LocationProperty, m.To)),
					() => Array.ForEach(moves, m => m.Brix.SetValue(Brix.LocationProperty, m.From)));
		}

		/// <summary>
		/// A link between publish/subscribe ports becomes a connection of the from port's template;
		/// a link from a reference port sets the reference property.
		/// </summary>
		protected override void OnLinkCreated(GoLink link)
		{
			RenvoDorPort from = link.FromPort as RenvoDorPort;
			RenvoDorPort to = link.ToPort as RenvoDorPort;
			if (from != null && from.Mode == Mode.ReferenceSource)
			{
				RecordReferences(new[] { from }, () => from.SetReference(to));
			}
			else if (from != null && to != null)
			{
				Guid templateId = from.Association.ConnectionTemplateId != Guid.Empty ? from.Association.ConnectionTemplateId : to.Association.ConnectionTemplateId;
				IConnectionTemplate template = ParentView.ParentApp.BrixManager.GetConnectionTemplate(templateId);
				if (template != null)
				{
					IConnection connection = template.CreateConnection(ParentView.BrixDocument, ParentView.ActiveBrix);
					connection.From = from.Node.UserObject as IBrix;
					connection.FromAssociation = from.Name;
					connection.To = to.Node.UserObject as IBrix;
					connection.ToAssociation = to.Name;
					Record(() => Change(() => Add(new object[] { connection })), () => Change(() => Delete(new object[] { connection })));
				}
			}
			// The drawn link goes; a recorded change has redrawn the diagram already.
			link.Remove();
		}

		/// <summary>
		/// A connection takes its new ends; a reference link moves the reference to its new ends.
		/// </summary>
		protected override void OnLinkRelinked(GoLink link, IGoPort oldFrom, IGoPort oldTo)
		{
			IConnection connection = link.UserObject as IConnection;
			RenvoDorPort from = link.FromPort as RenvoDorPort;
			RenvoDorPort to = link.ToPort as RenvoDorPort;
			if (connection != null)
			{
				object[] before = { connection.From, connection.FromAssociation, connection.To, connection.ToAssociation };
				object[] after = { from.Node.UserObject, from.Name, to.Node.UserObject, to.Name };
				Record(() => Change(() => SetEnds(connection, after)), () => Change(() => SetEnds(connection, before)));
			}
			else if (oldFrom is RenvoDorPort)
			{
				RenvoDorPort source = (RenvoDorPort)oldFrom;
				RecordReferences(new[] { source, from }, () =>
				{
					if (source != from)
						source.SetReference(null);
					from.SetReference(to);
				});
			}
		}

		/// <summary>
		/// Deletes the selected brix (with their connections), connections and references, as
		/// one undo step.
		/// </summary>
		public override void EditDelete()
		{
			List<GoObject> doomed = Selection.Where(o => o.Deletable).ToList();
			IBrix[] brix = doomed.Select(ModelObject).OfType<IBrix>().ToArray();
			object[] removed = brix.Cast<object>()
				.Concat(doomed.OfType<RenvoDorLink>().Select(l => l.UserObject).OfType<IConnection>())
				.Concat(LevelContents().OfType<IConnection>().Where(c => brix.Any(b => b.Id == c.FromId || b.Id == c.ToId)))
				.Distinct().ToArray();
			RenvoDorLink[] references = doomed.OfType<RenvoDorLink>().Where(l => l.UserObject == null && l.FromPort is RenvoDorPort).ToArray();
			if (references.Length > 0)
			{
				RecordReferences(references.Select(l => (RenvoDorPort)l.FromPort), () =>
				{
					foreach (RenvoDorLink link in references)
						((RenvoDorPort)link.FromPort).RemoveReference(link.ToNode.UserObject as IBrix);
				});
			}
			if (removed.Length > 0)
				Record(() => Change(() => Delete(removed)), () => Change(() => Add(removed)));
		}

		/// <summary>
		/// Copies through the view, so a cut puts the model objects on the clipboard.
		/// </summary>
		public override void EditCopy()
		{
			ParentView.GetEventHandler(FrameworkControl.EditCopy)(this, EventArgs.Empty);
		}

		public new void Undo()
		{
			ParentView.UndoManager.Undo();
		}

		public new void Redo()
		{
			ParentView.UndoManager.Redo();
		}

		#endregion

		#region Helpers

		/// <summary>
		/// The model object a drawn node, comment or link stands for.
		/// </summary>
		private static object ModelObject(GoObject obj)
		{
			return obj is DranoNoComment ? ((DranoNoComment)obj).UserObject : (obj as IGoGraphPart)?.UserObject;
		}

		/// <summary>
		/// The brix and connections at the level the view shows.
		/// </summary>
		private IEnumerable<object> LevelContents()
		{
			IBrix level = ParentView.ActiveBrix;
			IEnumerable<IBrix> brix = level == null ? ParentView.BrixDocument.Brix : level.ChildBrix;
			IEnumerable<IConnection> connections = level == null ? ParentView.BrixDocument.Connections : level.ChildConnections;
			return (brix ?? new IBrix[0]).Cast<object>().Concat(connections ?? new IConnection[0]);
		}

		private void Add(IEnumerable<object> items)
		{
			foreach (object item in items)
			{
				if (item is IBrix)
					ParentView.BrixDocument.AddBrix(((IBrix)item).Parent, (IBrix)item);
				else
					ParentView.BrixDocument.AddConnection(((IConnection)item).Parent, (IConnection)item);
			}
		}

		private void Delete(IEnumerable<object> items)
		{
			foreach (object item in items.Reverse())
			{
				if (item is IBrix)
					ParentView.BrixDocument.DeleteBrix((IBrix)item);
				else
					ParentView.BrixDocument.DeleteConnection((IConnection)item);
			}
		}

		private static void SetEnds(IConnection connection, object[] ends)
		{
			connection.From = (IBrix)ends[0];
			connection.FromAssociation = (string)ends[1];
			connection.To = (IBrix)ends[2];
			connection.ToAssociation = (string)ends[3];
		}

		/// <summary>
		/// Runs a change of the reference properties of the ports' brix, then records it as one
		/// undo step that sets the values before or after.
		/// </summary>
		private void RecordReferences(IEnumerable<RenvoDorPort> ports, Action change)
		{
			var keys = ports.Where(p => p != null && p.Node.UserObject is IBrix).Select(p => new { Brix = (IBrix)p.Node.UserObject, p.Name }).Distinct().ToArray();
			object[] before = keys.Select(k => k.Brix.GetValue(k.Name)).ToArray();
			IsModifying = true;
			change();
			object[] after = keys.Select(k => k.Brix.GetValue(k.Name)).ToArray();
			for (int i = 0; i < keys.Length; i++)
				keys[i].Brix.SetValue(keys[i].Name, before[i], false);
			IsModifying = false;
			Record(() => Change(() => { for (int i = 0; i < keys.Length; i++) keys[i].Brix.SetValue(keys[i].Name, after[i]); }),
				() => Change(() => { for (int i = 0; i < keys.Length; i++) keys[i].Brix.SetValue(keys[i].Name, before[i]); }));
		}

		/// <summary>
		/// Changes the document without the diagram following each event, then redraws it.
		/// </summary>
		private void Change(Action change)
		{
			IsModifying = true;
			try
			{
				change();
			}
			finally
			{
				IsModifying = false;
			}
			Redraw();
		}

		private void Redraw()
		{
			ParentView.SaveViewState();
			ParentView.Refresh();
		}

		private void Record(Action redo, Action undo)
		{
			ParentView.UndoManager.RecordAction(new LayoutAction(redo, undo));
		}

		/// <summary>
		/// An undo step made of what to do and what undoes it.
		/// </summary>
		private sealed class LayoutAction : AbstractAction
		{
			private readonly Action mDo;
			private readonly Action mUndo;

			internal LayoutAction(Action redo, Action undo)
			{
				mDo = redo;
				mUndo = undo;
			}

			protected override void ExecuteCore() { mDo(); }
			protected override void UnExecuteCore() { mUndo(); }
		}

		#endregion
	}
}
