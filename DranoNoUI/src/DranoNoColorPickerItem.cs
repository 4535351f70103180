/*
 * Wraps a DotNetBar color picker drop-down as an application color control that is identified by
 * an integer id. Color reads and writes the picker's SelectedColor directly.
 */
using System.Collections.Generic;
using DranoNo.Platform;
using DranoNoDocView.Controls;

namespace DranoNoUI {
	public sealed class DranoNoColorPickerItem : DevComponents.DotNetBar.ColorPickerDropDown, IDranoNoColorControl, IDranoNoUIControl {
		#region -- Constructor --
		public DranoNoColorPickerItem( int id ) {
			ControlId = id;
			// The selected-color swatch is a 16-pixel-wide, 3-pixel-tall band starting 13 pixels
			// down.
			SelectedColorImageRectangle = new System.Drawing.Rectangle( 0, 13, 16, 3 );
		}
		#endregion
		#region -- IDranoNoColorControl Members --
		public System.Drawing.Color Color {
			get {
				return SelectedColor;
			}
			set {
				SelectedColor = value;
			}
		}
		#endregion
		#region -- IDranoNoUIControl Members --
		public int ControlId {
			get;
			set;
		}
		/// <summary>
		/// The picker never has children: Children is null rather than an empty list, ChildCount is
		/// 0, AddChildItem returns null, and clearing or removing does nothing.
		/// </summary>
		public IList<IDranoNoUIControl> Children {
			get {
				return null;
			}
		}
		public int ChildCount {
			get {
				return 0;
			}
		}
		public IDranoNoUIControl AddChildItem( IPanelItem item, IDranoNoApp app) {
			return null;
		}
		public void ClearChildren() {
		}
		public void RemoveChildItem( IDranoNoUIControl child ) {
		}
		public object UserObject {
			get;
			set;
		}
		#endregion
	}
}
