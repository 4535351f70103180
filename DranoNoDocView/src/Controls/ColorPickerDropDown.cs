using System;
using System.Drawing;

namespace DranoNoDocView.Controls {
    /// <summary>
    /// Panel item used to generate a color picker dropdown
    /// </summary>
    public class ColorPickerDropDown : PanelItem, IColorPickerDropDown {
        /// <summary>
        /// Constructor w/option for label
        /// </summary>
        /// <param name="id">Id to identify item</param>
        /// <param name="label">Label (or empty string for no label)</param>
        public ColorPickerDropDown(int id, string label) : base(String.Empty, id, PanelItemType.ColorPicker) {
            // Passes an empty name to the base, so this item is found by id rather than by image
            // name.
            this.Label = label;
        }
        /// <summary>
        /// Constructor w/image 
        /// Do not mix images with labels, the image takes precedence over the label.
        /// </summary>
        /// <param name="id">Id to identify item</param>
        /// <param name="img">Image image</param>
        public ColorPickerDropDown(int id, Image img) : base(String.Empty, id, PanelItemType.ColorPicker) {
            // Label stays null in this overload.
            this.Image = img;
        }
        /// <summary>
        /// Constructor w/image and label.
        /// Do not mix images with labels, the image takes precedence over the label.
        /// </summary>
        /// <param name="id">Id to identify item</param>
        /// <param name="label">Label (or empty string for no label)</param>
        /// <param name="img">Image image</param>
        public ColorPickerDropDown(int id, string label, Image img) : base(String.Empty, id, PanelItemType.ColorPicker) {
            // Both are stored, but the image is meant to win when both are present.
            this.Label = label;
            this.Image = img;
        }
        /// <summary>
        /// Width of the control
        /// </summary>
        public int Width {
            // Zero unless set, since auto-properties start at the type's default.
            get; set;
        }
        /// <summary>
        /// Label of control, only if no image
        /// </summary>
        public string Label {
            get; set;
        }
        /// <summary>
        /// Image of control, takes precedence over text for this control
        /// </summary>
        public Image Image {
            get; set;
        }
        /// <summary>
        /// Events hanlder called when the color changes.
        /// </summary>
        public EventHandler SelectedColorChanged {
            // A plain delegate property rather than an event, so assigning replaces any earlier
            // handler.
            get; set;
        }
    }
}
