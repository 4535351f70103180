/*
 * Shows a dialog for editing an ordered list of positions. The constructor copies each input
 * position into the Tag of a tree node. It then shows either the latitude/longitude group or the
 * Cartesian group, picked by the metadata format or, for local space, by the space's coordinate
 * system, and sets that group's bounds and unit lists. Selecting a node pushes its values into the
 * controls while mInitializing is raised. Each control's change handler writes back into the
 * selected node's Position and refreshes the node text. Add, delete and move rearrange the nodes,
 * and Positions rebuilds a collection from them in tree order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using RenvoDor.Common;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using VisualHint.SmartFieldPackEditor.LatitudeLongitude;
using VisualHint.SmartPropertyGrid;

namespace DranoNo.Extensions.Editors
{
	/// <summary>
	/// A form whose OK and Cancel buttons close it through their DialogResult settings; the edited
	/// list is exposed only through Positions.
	/// </summary>
	internal class PositionVectorEditDlg : Office2007Form
	{
		/// <summary>
		/// Property metadata. Its Format picks the editors, and outside local space it also
		/// supplies the bounds, unit masks and default position.
		/// </summary>
		IPositionVectorProperty mMeta;
		/// <summary>
		/// Space of the input collection, possibly null. In Space format it supplies the bounds,
		/// axis count, coordinate system and default position, and it is handed back on Positions.
		/// </summary>
		Space mSpace;
		/// <summary>
		/// Raised while code fills the controls; every value and units handler checks it and skips
		/// writing to the position.
		/// </summary>
		bool mInitializing;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeView treePositions;
		private System.Windows.Forms.Button btnMoveDown;
		private System.Windows.Forms.Button btnMoveUp;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox grpLLA;
		private System.Windows.Forms.Label label3;
		private LatLongEditor longEditor;
		private System.Windows.Forms.ComboBox cmbUnits;
		private System.Windows.Forms.NumericUpDown numAlt;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label2;
		private LatLongEditor latEditor;
		private System.Windows.Forms.GroupBox grpCartesian;
		private System.Windows.Forms.ComboBox unitsY;
		private System.Windows.Forms.NumericUpDown numY;
		private System.Windows.Forms.ComboBox unitsX;
		private System.Windows.Forms.NumericUpDown numX;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox unitsZ;
		private System.Windows.Forms.NumericUpDown numZ;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;

		/// <summary>
		/// The nodes hold copies of the input positions, so the input list's order and contents are
		/// not rearranged or edited here.
		/// </summary>
		internal PositionVectorEditDlg(IPositionVectorProperty meta, PositionDataCollection positions)
		{
			// Set before InitializeComponent so that value-changed events raised while the
			// controls are built and bounded do not write back into a position.
			mInitializing = true;
			// InitializeComponent attaches the change handlers, so they can fire from here on.
			InitializeComponent();

			mMeta = meta;
			mSpace = positions.Space;

			foreach (Position pos in positions)
			{
				// Local-space positions take the collection's space before they are copied and
				// labelled, so the copy and its text use that space.
				if (pos.Format == PositionFormat.Space)
					pos.Space = mSpace;

				var treeNode = new TreeNode(pos.ToString());
				// Each node's Tag holds a new Position built from the input. Edits go to these Tag
				// objects, and the Positions property reads them back from there.
				treeNode.Tag = new Position(pos);
				treePositions.Nodes.Add(treeNode);
			}
			// The editors stay disabled until a node is selected, because every handler needs a
			// selected Position to write into.
			EnableEditCtrls(false);

			// The format decides which group box stays visible. For LocalSpace it comes from the
			// space's coordinate system, and with no space neither group is set up.
			switch (mMeta.Format)
			{
				case PositionFormat.LatLong:
				case PositionFormat.LatLongAltitude:
					InitLatLongCtrls();
					break;
				case PositionFormat.Cartesian3D:
					InitCartesianCtrls();
					break;
				case PositionFormat.Space:
					if (positions.Space != null)
					{
						if (positions.Space.CoordinateSystem == SpaceCoordinates.LLA)
							InitLatLongCtrls();
						else
							InitCartesianCtrls();
					}
					break;
			}
			mInitializing = false;
			// Nothing is selected yet, so delete and move have no target.
			btnDelete.Enabled = false;
			btnMoveUp.Enabled = false;
			btnMoveDown.Enabled = false;
		}

		//-----------------------------------------------------------------------------
		void InitLatLongCtrls()
		{
			grpCartesian.Visible = false;

			// Lat/lon formats take their bounds from the property's metadata, and local space
			// takes them from the space. X bounds latitude and Y bounds longitude.
			if (mMeta.Format == PositionFormat.LatLong || mMeta.Format == PositionFormat.LatLongAltitude)
			{
				latEditor.GetFieldPack(LatitudeFieldPack.FieldPackName).MinValue = (decimal)mMeta.LowerBound.CoordX.Position;
				latEditor.GetFieldPack(LatitudeFieldPack.FieldPackName).MaxValue = (decimal)mMeta.UpperBound.CoordX.Position;

				longEditor.GetFieldPack(LongitudeFieldPack.FieldPackName).MinValue = (decimal)mMeta.LowerBound.CoordY.Position;
				longEditor.GetFieldPack(LongitudeFieldPack.FieldPackName).MaxValue = (decimal)mMeta.UpperBound.CoordY.Position;
			}
			else
			{
				latEditor.GetFieldPack(LatitudeFieldPack.FieldPackName).MinValue = (decimal)mSpace.LowerBoundX.Position;
				latEditor.GetFieldPack(LatitudeFieldPack.FieldPackName).MaxValue = (decimal)mSpace.UpperBoundX.Position;

				longEditor.GetFieldPack(LongitudeFieldPack.FieldPackName).MinValue = (decimal)mSpace.LowerBoundY.Position;
				longEditor.GetFieldPack(LongitudeFieldPack.FieldPackName).MaxValue = (decimal)mSpace.UpperBoundY.Position;
			}

			// Two-axis positions have no altitude, so its controls are hidden rather than given
			// bounds.
			if (mMeta.Format == PositionFormat.LatLong || 
					(mMeta.Format == PositionFormat.Space && mSpace.Axes != SpaceAxes.Three))
			{
				numAlt.Visible = false;
				cmbUnits.Visible = false;
				label8.Visible = false;
			}
			else
			{
				// In Space format the altitude bound and units come from the space's Z axis.
				// Otherwise only LatLongAltitude reaches this point, and it reads the metadata's Z
				// bound.
				if (mMeta.Format == PositionFormat.Space && mSpace != null)
				{
					InitBounds(numAlt, mSpace.LowerBoundZ.Position, mSpace.UpperBoundZ.Position);
					InitUnits(cmbUnits, mSpace.LowerBoundZ.Units);
				}
				else
				{
					InitBounds(numAlt, mMeta.LowerBound.CoordZ.Position, 
																mMeta.UpperBound.CoordZ.Position);
					InitUnits(cmbUnits, mMeta.LowerBound.CoordZ.Units);
				}
			}
		}

		/// <summary>
		/// Hides the latitude/longitude group and bounds the X and Y editors. Z is bounded when the
		/// format is Cartesian3D or the space has three axes, and it is hidden for a two-axis
		/// space.
		/// </summary>
		void InitCartesianCtrls()
		{
			grpLLA.Visible = false;

			if (mMeta.Format == PositionFormat.Cartesian3D)
			{
				InitBounds(numX, mMeta.LowerBound.CoordX.Position, mMeta.UpperBound.CoordX.Position);
				InitUnits(unitsX, mMeta.LowerBound.CoordX.Units);

				InitBounds(numY, mMeta.LowerBound.CoordY.Position, mMeta.UpperBound.CoordY.Position);
				InitUnits(unitsY, mMeta.LowerBound.CoordY.Units);

				if (mMeta.Format == PositionFormat.Cartesian3D)
				{
					InitBounds(numZ, mMeta.LowerBound.CoordZ.Position, mMeta.UpperBound.CoordZ.Position);
					InitUnits(unitsZ, mMeta.LowerBound.CoordZ.Units);
				}
				else
				{
					numZ.Visible = false;
					unitsZ.Visible = false;
					label5.Visible = false;
				}
			}
			else if (mMeta.Format == PositionFormat.Space && mSpace != null)
			{
				InitBounds(numX, mSpace.LowerBoundX.Position, mSpace.UpperBoundX.Position);
				InitUnits(unitsX, mSpace.LowerBoundX.Units);

				InitBounds(numY, mSpace.LowerBoundY.Position, mSpace.UpperBoundY.Position);
				InitUnits(unitsY, mSpace.LowerBoundY.Units);

				if (mSpace.Axes == SpaceAxes.Three)
				{
					InitBounds(numZ, mSpace.LowerBoundZ.Position, mSpace.UpperBoundZ.Position);
					InitUnits(unitsZ, mSpace.LowerBoundZ.Units);
				}
				else
				{
					numZ.Visible = false;
					unitsZ.Visible = false;
					label5.Visible = false;
				}
			}
		}

		//-----------------------------------------------------------------------------
		void InitBounds(NumericUpDown ctrl, double lower, double upper)
		{
			// Casting a double outside decimal's range, about ±7.9e28, throws OverflowException.
			// For example, an upper bound of 1e30 becomes decimal.MaxValue, leaving that side
			// effectively open.
			try
			{
				ctrl.Minimum = (decimal)lower;
			}
			catch (OverflowException)
			{
				// For example, a lower bound of -1e30 cannot be cast and becomes decimal.MinValue.
				ctrl.Minimum = decimal.MinValue;
			}

			// Each side has its own try block, so an overflowing lower bound does not stop the
			// upper bound from being set.
			try
			{
				ctrl.Maximum = (decimal)upper;
			}
			catch (OverflowException)
			{
				ctrl.Maximum = decimal.MaxValue;
			}
		}

		//-----------------------------------------------------------------------------
		void InitUnits(ComboBox ctrl, DistanceUnits units)
		{
			// The units argument is a flag mask, and only enum members whose bit is set are
			// offered. A member with value zero is never added because the test needs a result
			// above zero.
			foreach (DistanceUnits unit in Enum.GetValues(typeof(DistanceUnits)))
			{
				// A member is added when it shares any bit with the mask, so a member that
				// combines several bits is offered if one of its bits is set. Items are appended
				// without clearing, and each combo box is filled once in the constructor.
				if ((units & unit) > 0)
					ctrl.Items.Add(unit);
			}
		}

		//------------------------------------------------------------------------------
		void OnPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			e.ToString();
		}

		//-----------------------------------------------------------------------------
		internal PositionDataCollection Positions
		{
			get
			{
				// Builds a fresh collection on every read, in tree order, from copies of the node
				// positions. Nodes without a Position tag are skipped.
				var positions = new PositionDataCollection();
				foreach (TreeNode node in treePositions.Nodes)
				{
					var pos = node.Tag as Position;
					if (pos != null)
						positions.Add(new Position(pos));
				}
				// Only local-space collections carry the space back to the caller.
				if (mMeta.Format == PositionFormat.Space)
					positions.Space = mSpace;
				return positions;
			}
		}

		/// <summary>
		/// Reads the selected node's Tag. Edits therefore land on the copy made in the constructor
		/// or on the position created in OnAddPosition.
		/// </summary>
		Position ActivePosition
		{
			get
			{
				Position pos = null;
				// Null when no node is selected, and every edit handler then ignores the change.
				if (treePositions.SelectedNode != null)
					pos = treePositions.SelectedNode.Tag as Position;
				return pos;
			}
		}

		/// <summary>
		/// Runs on AfterSelect, both for user clicks and when OnAddPosition or the move handlers
		/// set SelectedNode in code.
		/// </summary>
		void OnSelectPosition(object sender, TreeViewEventArgs e)
		{
			if (e.Node != null)
			{
				var pos = e.Node.Tag as Position;
				if (pos != null)
				{
					btnDelete.Enabled = true;
					// Up needs a node above and down needs a node below, so the first node cannot
					// move up and the last cannot move down.
					btnMoveUp.Enabled = (e.Node.PrevNode != null);
					btnMoveDown.Enabled = (e.Node.NextNode != null);
					EnableEditCtrls(true);
					// The editors are enabled before the values are shown. DisplayPosition raises
					// mInitializing, so the resulting change events do not write back.
					DisplayPosition(pos);
				}
			}
			else
			{
				// Reached when the tree reports no node, so nothing can be deleted, moved or
				// edited.
				btnDelete.Enabled = false;
				btnMoveUp.Enabled = false;
				btnMoveDown.Enabled = false;
				EnableEditCtrls(false);
			}
		}

		/// <summary>
		/// Switches the controls of both groups whether or not they are visible, so callers need
		/// not know the format.
		/// </summary>
		void EnableEditCtrls(bool enabled)
		{
			numAlt.Enabled = enabled;

			numX.Enabled = enabled;
			numY.Enabled = enabled;
			numZ.Enabled = enabled;

			latEditor.Enabled = enabled;
			longEditor.Enabled = enabled;

			cmbUnits.Enabled = enabled;
			unitsX.Enabled = enabled;
			unitsY.Enabled = enabled;
			unitsZ.Enabled = enabled;
		}

		void DisplayPosition(Position pos)
		{
			// Pushing values into the controls raises their change events, and this flag stops
			// those events from writing the same values back.
			mInitializing = true;
			// The branch order matters: each test pairs a fixed format with the matching
			// local-space coordinate system and axis count.
			if (mMeta.Format == PositionFormat.LatLong ||
					(mMeta.Format == PositionFormat.Space && 
					mSpace.CoordinateSystem == SpaceCoordinates.LLA &&
					mSpace.Axes != SpaceAxes.Three))
			{
				latEditor.Latitude = (decimal)pos.CoordX.Position;
				longEditor.Longitude = (decimal)pos.CoordY.Position;
			}
			else if (mMeta.Format == PositionFormat.LatLongAltitude ||
					 (mMeta.Format == PositionFormat.Space &&
					 mSpace.CoordinateSystem == SpaceCoordinates.LLA &&
					 mSpace.Axes == SpaceAxes.Three))
			{
				latEditor.Latitude = (decimal)pos.CoordX.Position;
				longEditor.Longitude = (decimal)pos.CoordY.Position;
				// NumericUpDown requires the value to lie between the Minimum and Maximum set in
				// InitBounds.
				numAlt.Value = (decimal)pos.CoordZ.Position;
				// Setting SelectedItem raises SelectedIndexChanged. The flag raised above stops
				// that event from writing the units back.
				cmbUnits.SelectedItem = pos.CoordZ.Units;
			}
			else if (
					(mMeta.Format == PositionFormat.Space &&
					mSpace.CoordinateSystem == SpaceCoordinates.Cartesian &&
					mSpace.Axes != SpaceAxes.Three))
			{
				// A two-axis Cartesian space fills only X and Y, matching InitCartesianCtrls,
				// which hid the Z controls for it.
				numX.Value = (decimal)pos.CoordX.Position;
				unitsX.SelectedItem = pos.CoordX.Units;
				numY.Value = (decimal)pos.CoordY.Position;
				unitsY.SelectedItem = pos.CoordY.Units;
			}
			else if (mMeta.Format == PositionFormat.Cartesian3D ||
				(mMeta.Format == PositionFormat.Space &&
				mSpace.CoordinateSystem == SpaceCoordinates.Cartesian &&
				mSpace.Axes == SpaceAxes.Three))
			{
				// Three-axis Cartesian, whether fixed by the format or by the space, fills all
				// three values with their units.
				numX.Value = (decimal)pos.CoordX.Position;
				unitsX.SelectedItem = pos.CoordX.Units;
				numY.Value = (decimal)pos.CoordY.Position;
				unitsY.SelectedItem = pos.CoordY.Units;
				numZ.Value = (decimal)pos.CoordZ.Position;
				unitsZ.SelectedItem = pos.CoordZ.Units;
			}
			// Cleared so that later user edits in the controls write through to the selected
			// position.
			mInitializing = false;
		}

		/// <summary>
		/// Appends a new position at the end of the list and selects it, so it can be edited at
		/// once.
		/// </summary>
		void OnAddPosition(object sender, EventArgs e)
		{
			Position pos = null;
			// Local-space entries start from the space's default, and other formats start from a
			// copy of the metadata default.
			if (mMeta.Format == PositionFormat.Space)
				pos = mSpace.GetDefaultPosition();
			else
				pos = new Position(mMeta.DefaultPosition);

			var treeNode = new TreeNode(pos.ToString());
			treeNode.Tag = pos;
			treePositions.Nodes.Add(treeNode);
			// Selecting the new node raises AfterSelect, which enables the editors and shows the
			// new position.
			treePositions.SelectedNode = treeNode;
			btnDelete.Enabled = true;
		}

		void OnDeletePosition(object sender, EventArgs e)
		{
			// Delete is enabled only while a node is selected, so SelectedNode is the node to
			// remove.
			treePositions.Nodes.Remove(treePositions.SelectedNode);
			// While nodes remain, the tree's own selection change updates the buttons, so only an
			// empty list needs the editors turned off here.
			if (treePositions.Nodes.Count == 0)
			{
				btnDelete.Enabled = false;
				EnableEditCtrls(false);
			}
		}

		/// <summary>
		/// Moves the selected node one place earlier. A node at index 0 stays where it is.
		/// </summary>
		void OnMovePositionUp(object sender, EventArgs e)
		{
			if (treePositions.SelectedNode != null)
			{
				TreeNode treeNode = treePositions.SelectedNode;
				// All positions are root nodes, so their index in treePositions.Nodes is their
				// list position.
				int iNode = treePositions.Nodes.IndexOf(treeNode);
				if (iNode > 0)
				{
					// The node is removed and reinserted one place earlier, for example from index
					// 2 to 1. It is then reselected so that editing stays on the moved node.
					treePositions.Nodes.RemoveAt(iNode);
					treePositions.Nodes.Insert(iNode - 1, treeNode);
					treePositions.SelectedNode = treeNode;
				}
			}
		}

		/// <summary>
		/// Moves the selected node one place later. With three nodes, index 1 moves to 2, while
		/// index 2 equals Count - 1 and stays put.
		/// </summary>
		void OnMovePositionDown(object sender, EventArgs e)
		{
			if (treePositions.SelectedNode != null)
			{
				TreeNode treeNode = treePositions.SelectedNode;
				int iNode = treePositions.Nodes.IndexOf(treeNode);
				// The last node has no position below it to move into.
				if (iNode < treePositions.Nodes.Count - 1)
				{
					treePositions.Nodes.RemoveAt(iNode);
					treePositions.Nodes.Insert(iNode + 1, treeNode);
					treePositions.SelectedNode = treeNode;
				}
			}
		}

		//-----------------------------------------------------------------------------
		// Lat Lon Editors
		void OnLatChanged(object sender, EventArgs e)
		{
			// Latitude is stored in the X coordinate and longitude in Y, matching the order
			// DisplayPosition reads them.
			Position pos = ActivePosition;
			if (!mInitializing && pos != null)
			{
				// The editor's value is decimal-based, so it passes through decimal before it is
				// stored as a double.
				pos.CoordX.Position = (double)(decimal)latEditor.Latitude;
				// The node label is refreshed after every edit so the list shows the current
				// value.
				treePositions.SelectedNode.Text = pos.ToString();
			}
		}

		/// <summary>
		/// Mirrors OnLatChanged for the longitude editor, writing the Y coordinate.
		/// </summary>
		void OnLongChanged(object sender, System.EventArgs e)
		{
			Position pos = ActivePosition;
			if (!mInitializing && pos != null)
			{
				pos.CoordY.Position = (double)(decimal)longEditor.Longitude;
				treePositions.SelectedNode.Text = pos.ToString();
			}
		}

		/// <summary>
		/// Altitude is stored in the Z coordinate.
		/// </summary>
		void OnAltChanged(object sender, System.EventArgs e)
		{
			Position pos = ActivePosition;
			if (!mInitializing && pos != null)
			{
				pos.CoordZ.Position = (double)numAlt.Value;
				treePositions.SelectedNode.Text = pos.ToString();
			}
		}

		/// <summary>
		/// Units apply only to the Z coordinate; latitude and longitude carry no unit choice in
		/// this group.
		/// </summary>
		void OnAltUnitsChanged(object sender, System.EventArgs e)
		{
			Position pos = ActivePosition;
			if (!mInitializing && pos != null)
			{
				pos.CoordZ.Units = (DistanceUnits)cmbUnits.SelectedItem;
				treePositions.SelectedNode.Text = pos.ToString();
			}
		}

		//-----------------------------------------------------------------------------
		// X Y Z Editors
		void OnXValChanged(object sender, System.EventArgs e)
		{
			// The six X, Y and Z handlers share one pattern. Each skips programmatic changes and
			// the no-selection case, writes one value or units field, and relabels the node.
			Position pos = ActivePosition;
			if (!mInitializing && pos != null)
			{
				pos.CoordX.Position = (double)numX.Value;
				treePositions.SelectedNode.Text = pos.ToString();
			}
		}

		void OnXUnitsChanged(object sender, System.EventArgs e)
		{
			Position pos = ActivePosition;
			if (!mInitializing && pos != null)
			{
				pos.CoordX.Units = (DistanceUnits)unitsX.SelectedItem;
				treePositions.SelectedNode.Text = pos.ToString();
			}
		}

		void OnYValChanged(object sender, EventArgs e)
		{
			Position pos = ActivePosition;
			if (!mInitializing && pos != null)
			{
				pos.CoordY.Position = (double)numY.Value;
				treePositions.SelectedNode.Text = pos.ToString();
			}
		}

		void OnYUnitsChanged(object sender, EventArgs e)
		{
			Position pos = ActivePosition;
			if (!mInitializing && pos != null)
			{
				pos.CoordY.Units = (DistanceUnits)unitsY.SelectedItem;
				treePositions.SelectedNode.Text = pos.ToString();
			}
		}

		void OnZValChanged(object sender, EventArgs e)
		{
			Position pos = ActivePosition;
			if (!mInitializing && pos != null)
			{
				pos.CoordZ.Position = (double)numZ.Value;
				treePositions.SelectedNode.Text = pos.ToString();
			}
		}

		void OnZUnitsChanged(object sender, EventArgs e)
		{
			Position pos = ActivePosition;
			if (!mInitializing && pos != null)
			{
				pos.CoordZ.Units = (DistanceUnits)unitsZ.SelectedItem;
				treePositions.SelectedNode.Text = pos.ToString();
			}
		}

		/// <summary>
		/// Disposes the designer container when called from Dispose(), then lets the base form
		/// dispose its controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and attaches AfterSelect, Click, latitude/longitude changed,
		/// ValueChanged and SelectedIndexChanged to the handlers above. Both groups sit at the same
		/// location, so the constructor hides one and the other fills the space. The numeric
		/// editors start with designer bounds and two decimal places, and InitBounds replaces those
		/// bounds for the editors it is called on.
		/// </summary>
		private void InitializeComponent()
		{
			this.treePositions = new System.Windows.Forms.TreeView();
			this.btnMoveDown = new System.Windows.Forms.Button();
			this.btnMoveUp = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.grpLLA = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.longEditor = new VisualHint.SmartFieldPackEditor.LatitudeLongitude.LatLongEditor();
			this.cmbUnits = new System.Windows.Forms.ComboBox();
			this.numAlt = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.latEditor = new VisualHint.SmartFieldPackEditor.LatitudeLongitude.LatLongEditor();
			this.grpCartesian = new System.Windows.Forms.GroupBox();
			this.unitsY = new System.Windows.Forms.ComboBox();
			this.numY = new System.Windows.Forms.NumericUpDown();
			this.unitsX = new System.Windows.Forms.ComboBox();
			this.numX = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.unitsZ = new System.Windows.Forms.ComboBox();
			this.numZ = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.grpLLA.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.longEditor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numAlt)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.latEditor)).BeginInit();
			this.grpCartesian.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numZ)).BeginInit();
			this.SuspendLayout();
			// 
			// treePositions
			// 
			this.treePositions.FullRowSelect = true;
			this.treePositions.HideSelection = false;
			this.treePositions.Location = new System.Drawing.Point(12, 24);
			this.treePositions.Name = "treePositions";
			this.treePositions.ShowLines = false;
			this.treePositions.ShowPlusMinus = false;
			this.treePositions.ShowRootLines = false;
			this.treePositions.Size = new System.Drawing.Size(184, 217);
			this.treePositions.TabIndex = 1;
			this.treePositions.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnSelectPosition);
			// 
			// btnMoveDown
			// 
			this.btnMoveDown.Image = global::DranoNo.Extensions.Resources.Arrow_Down;
			this.btnMoveDown.Location = new System.Drawing.Point(202, 103);
			this.btnMoveDown.Name = "btnMoveDown";
			this.btnMoveDown.Size = new System.Drawing.Size(23, 23);
			this.btnMoveDown.TabIndex = 5;
			this.btnMoveDown.UseVisualStyleBackColor = true;
			this.btnMoveDown.Click += new System.EventHandler(this.OnMovePositionDown);
			// 
			// btnMoveUp
			// 
			this.btnMoveUp.Image = global::DranoNo.Extensions.Resources.Arrow_Up;
			this.btnMoveUp.Location = new System.Drawing.Point(202, 80);
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.Size = new System.Drawing.Size(23, 23);
			this.btnMoveUp.TabIndex = 4;
			this.btnMoveUp.UseVisualStyleBackColor = true;
			this.btnMoveUp.Click += new System.EventHandler(this.OnMovePositionUp);
			// 
			// btnDelete
			// 
			this.btnDelete.Image = global::DranoNo.Extensions.Resources.Delete;
			this.btnDelete.Location = new System.Drawing.Point(202, 48);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(23, 23);
			this.btnDelete.TabIndex = 3;
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.OnDeletePosition);
			// 
			// btnAdd
			// 
			this.btnAdd.Image = global::DranoNo.Extensions.Resources.Add;
			this.btnAdd.Location = new System.Drawing.Point(202, 24);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(23, 23);
			this.btnAdd.TabIndex = 2;
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.OnAddPosition);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(52, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Positions:";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 255);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(492, 31);
			this.panel1.TabIndex = 8;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(409, 3);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(328, 3);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// grpLLA
			// 
			this.grpLLA.Controls.Add(this.label3);
			this.grpLLA.Controls.Add(this.longEditor);
			this.grpLLA.Controls.Add(this.cmbUnits);
			this.grpLLA.Controls.Add(this.numAlt);
			this.grpLLA.Controls.Add(this.label8);
			this.grpLLA.Controls.Add(this.label2);
			this.grpLLA.Controls.Add(this.latEditor);
			this.grpLLA.Location = new System.Drawing.Point(242, 24);
			this.grpLLA.Name = "grpLLA";
			this.grpLLA.Size = new System.Drawing.Size(238, 114);
			this.grpLLA.TabIndex = 6;
			this.grpLLA.TabStop = false;
			this.grpLLA.Text = "Position Settings";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(10, 59);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(57, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Longtiude:";
			// 
			// longEditor
			// 
			this.longEditor.Latitude = null;
			this.longEditor.LatitudeNullString = "";
			this.longEditor.LatitudePrecision = 0;
			this.longEditor.LatitudeVisibility = false;
			this.longEditor.Location = new System.Drawing.Point(69, 57);
			this.longEditor.Longitude = new decimal(new int[] {
            0,
            0,
            0,
            65536});
			this.longEditor.LongitudeNullString = "";
			this.longEditor.LongitudePrecision = 0;
			this.longEditor.LongitudeVisibility = true;
			this.longEditor.Name = "longEditor";
			this.longEditor.Offset = new System.Drawing.Size(3, 0);
			this.longEditor.ShowUpDown = true;
			this.longEditor.Size = new System.Drawing.Size(160, 20);
			this.longEditor.TabIndex = 3;
			this.longEditor.Text = "E0° 0\' 0\" ";
			this.longEditor.LongitudeChanged += new System.EventHandler(this.OnLongChanged);
			// 
			// cmbUnits
			// 
			this.cmbUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbUnits.FormattingEnabled = true;
			this.cmbUnits.Location = new System.Drawing.Point(132, 83);
			this.cmbUnits.Name = "cmbUnits";
			this.cmbUnits.Size = new System.Drawing.Size(97, 21);
			this.cmbUnits.TabIndex = 6;
			this.cmbUnits.SelectedIndexChanged += new System.EventHandler(this.OnAltUnitsChanged);
			// 
			// numAlt
			// 
			this.numAlt.DecimalPlaces = 2;
			this.numAlt.Location = new System.Drawing.Point(69, 83);
			this.numAlt.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.numAlt.Name = "numAlt";
			this.numAlt.Size = new System.Drawing.Size(62, 20);
			this.numAlt.TabIndex = 5;
			this.numAlt.ValueChanged += new System.EventHandler(this.OnAltChanged);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(12, 85);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(45, 13);
			this.label8.TabIndex = 4;
			this.label8.Text = "Altitude:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Latitude:";
			// 
			// latEditor
			// 
			this.latEditor.Latitude = new decimal(new int[] {
            0,
            0,
            0,
            65536});
			this.latEditor.LatitudeNullString = "";
			this.latEditor.LatitudePrecision = 0;
			this.latEditor.LatitudeVisibility = true;
			this.latEditor.Location = new System.Drawing.Point(69, 30);
			this.latEditor.Longitude = null;
			this.latEditor.LongitudeNullString = "";
			this.latEditor.LongitudePrecision = 0;
			this.latEditor.LongitudeVisibility = false;
			this.latEditor.Name = "latEditor";
			this.latEditor.Offset = new System.Drawing.Size(3, 0);
			this.latEditor.ShowUpDown = true;
			this.latEditor.Size = new System.Drawing.Size(160, 20);
			this.latEditor.TabIndex = 1;
			this.latEditor.Text = "N0° 0\' 0\"";
			this.latEditor.LatitudeChanged += new System.EventHandler(this.OnLatChanged);
			// 
			// grpCartesian
			// 
			this.grpCartesian.Controls.Add(this.unitsY);
			this.grpCartesian.Controls.Add(this.numY);
			this.grpCartesian.Controls.Add(this.unitsX);
			this.grpCartesian.Controls.Add(this.numX);
			this.grpCartesian.Controls.Add(this.label4);
			this.grpCartesian.Controls.Add(this.unitsZ);
			this.grpCartesian.Controls.Add(this.numZ);
			this.grpCartesian.Controls.Add(this.label5);
			this.grpCartesian.Controls.Add(this.label6);
			this.grpCartesian.Location = new System.Drawing.Point(242, 24);
			this.grpCartesian.Name = "grpCartesian";
			this.grpCartesian.Size = new System.Drawing.Size(238, 114);
			this.grpCartesian.TabIndex = 7;
			this.grpCartesian.TabStop = false;
			this.grpCartesian.Text = "Position Settings";
			// 
			// unitsY
			// 
			this.unitsY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.unitsY.FormattingEnabled = true;
			this.unitsY.Location = new System.Drawing.Point(132, 56);
			this.unitsY.Name = "unitsY";
			this.unitsY.Size = new System.Drawing.Size(97, 21);
			this.unitsY.TabIndex = 5;
			this.unitsY.SelectedIndexChanged += new System.EventHandler(this.OnYUnitsChanged);
			// 
			// numY
			// 
			this.numY.DecimalPlaces = 2;
			this.numY.Location = new System.Drawing.Point(69, 56);
			this.numY.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.numY.Name = "numY";
			this.numY.Size = new System.Drawing.Size(62, 20);
			this.numY.TabIndex = 4;
			this.numY.ValueChanged += new System.EventHandler(this.OnYValChanged);
			// 
			// unitsX
			// 
			this.unitsX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.unitsX.FormattingEnabled = true;
			this.unitsX.Location = new System.Drawing.Point(132, 30);
			this.unitsX.Name = "unitsX";
			this.unitsX.Size = new System.Drawing.Size(97, 21);
			this.unitsX.TabIndex = 2;
			this.unitsX.SelectedIndexChanged += new System.EventHandler(this.OnXUnitsChanged);
			// 
			// numX
			// 
			this.numX.DecimalPlaces = 2;
			this.numX.Location = new System.Drawing.Point(69, 30);
			this.numX.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.numX.Name = "numX";
			this.numX.Size = new System.Drawing.Size(62, 20);
			this.numX.TabIndex = 1;
			this.numX.ValueChanged += new System.EventHandler(this.OnXValChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(10, 59);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 13);
			this.label4.TabIndex = 3;
			this.label4.Text = "Y Coord:";
			// 
			// unitsZ
			// 
			this.unitsZ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.unitsZ.FormattingEnabled = true;
			this.unitsZ.Location = new System.Drawing.Point(132, 83);
			this.unitsZ.Name = "unitsZ";
			this.unitsZ.Size = new System.Drawing.Size(97, 21);
			this.unitsZ.TabIndex = 8;
			this.unitsZ.SelectedIndexChanged += new System.EventHandler(this.OnZUnitsChanged);
			// 
			// numZ
			// 
			this.numZ.DecimalPlaces = 2;
			this.numZ.Location = new System.Drawing.Point(69, 83);
			this.numZ.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.numZ.Name = "numZ";
			this.numZ.Size = new System.Drawing.Size(62, 20);
			this.numZ.TabIndex = 7;
			this.numZ.ValueChanged += new System.EventHandler(this.OnZValChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(12, 85);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 13);
			this.label5.TabIndex = 6;
			this.label5.Text = "Z Coord:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(10, 32);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(48, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "X Coord:";
			// 
			// PositionVectorEditDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(492, 286);
			this.Controls.Add(this.grpCartesian);
			this.Controls.Add(this.grpLLA);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnMoveDown);
			this.Controls.Add(this.btnMoveUp);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.treePositions);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PositionVectorEditDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Position Vector Editor";
			this.panel1.ResumeLayout(false);
			this.grpLLA.ResumeLayout(false);
			this.grpLLA.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.longEditor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numAlt)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.latEditor)).EndInit();
			this.grpCartesian.ResumeLayout(false);
			this.grpCartesian.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numZ)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
