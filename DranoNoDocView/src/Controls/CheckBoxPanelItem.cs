using System;
using System.Windows.Forms;

namespace DranoNoDocView.Controls {
    /// <summary>
    /// Panel Item used to implement a CheckBox
    /// </summary>
    public sealed class CheckBoxPanelItem : PanelItem, ICheckBoxItem {
        string mLabel;
        CheckBoxStyle mStyle;
        bool mThreeState;
        CheckBoxPosition mPosition;
        bool mGroup;
        /// <summary>
        /// Holds the state exposed through State; no constructor sets it, so it starts as
        /// CheckState.Unchecked.
        /// </summary>
        CheckState mInitialState;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of image (see documentation)</param>
        /// <param name="id">Id to identify this item</param>
        public CheckBoxPanelItem(string name, int id) : base(name, id, PanelItemType.CheckBox) {

        }
        /// <summary>
        /// Constructor w/Event Handler
        /// </summary>
        /// <param name="name">Name of control</param>
        /// <param name="id">ID to identify this item</param>
        /// <param name="label">Text label for the checkbox</param>
        /// <param name="style">Checkbox style</param>
        /// <param name="position">Position of checkbox</param>
        /// <param name="threeState">true if allows three state</param>
        /// <param name="group">true if a group of checkboxes</param>
        /// <param name="clickEvent">Event handler to respond to check boxes</param>
        public CheckBoxPanelItem(string name, int id, string label, CheckBoxStyle style, CheckBoxPosition position, bool threeState, bool group, EventHandler clickEvent) : base(name, id, PanelItemType.CheckBox) {
            mStyle = style;
            mLabel = label;
            mThreeState = threeState;
            mPosition = position;
            mGroup = group;
            // The click handler is assigned after the base call because this constructor uses the
            // base overload that takes no handler.
            this.ClickEventHandler = clickEvent;
        }
        /// <summary>
        /// Text label of CheckBox
        /// </summary>
        public string Label {
            get {
                return mLabel;
            }
            set {
                mLabel = value;
            }
        }
        /// <summary>
        /// Style of the checkbox
        /// </summary>
        public CheckBoxStyle CheckBoxStyle {
            get {
                return mStyle;
            }
            set {
                mStyle = value;
            }
        }
        /// <summary>
        /// State of the Checkbox
        /// </summary>
        public CheckState State {
            // Returns the stored initial state only; it is not updated when the user clicks the
            // rendered control.
            get {
                return mInitialState;
            }
            set {
                mInitialState = value;
            }
        }
        /// <summary>
        /// Three state  checkbox (checked, unchecked or indeterminate (3))
        /// </summary>
        public bool ThreeState {
            get {
                return mThreeState;
            }
            set {
                mThreeState = value;
            }
        }
        /// <summary>
        /// Position of the checkbox
        /// </summary>
        public CheckBoxPosition CheckBoxPosition {
            get {
                return mPosition;
            }
            set {
                mPosition = value;
            }
        }
        /// <summary>
        /// Begin a group of check boxes
        /// </summary>
        public bool BeginGroup {
            get {
                return mGroup;
            }
            set {
                mGroup = value;
            }
        }
    }
}
