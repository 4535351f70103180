using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DranoNoDocView.Controls {
    /// <summary>
    /// Panel Item used to implment a combo box
    /// </summary>
    public sealed class ComboPanelItem : PanelItem, IComboPanelItem {
        /// <summary>
        /// Empty after construction when items is null, so AddItem, RemoveItem and Clear
        /// work on an empty list.
        /// </summary>
        List<object> mItems = new List<object>();
        ComboBoxStyle mStyle = ComboBoxStyle.DropDownList;
        object mSelected;
        /// <summary>
        /// Default width of 50 applies unless the width-taking constructor or setter changes it.
        /// </summary>
        int mWidth = 50;
        string mText;
        EventHandler mTextBoxChanged;
        EventHandler mItemSelected;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of image (see documentation)</param>
        /// <param name="id">Id to identify this item</param>
        public ComboPanelItem(string name, int id) : base(name, id, PanelItemType.Combo) {
            // This constructor always starts with an empty list.
            mItems = new List<object>();
        }
        /// <summary>
        /// Constructor w/items
        /// </summary>
        /// <param name="id">Id to identify this item</param>
        /// <param name="style">Style of combo</param>
        /// <param name="name">Actions name</param>
        /// <param name="items">List of control's items</param>
        /// <param name="selected">Initial selectedl value</param>
        public ComboPanelItem(string name, int id, ComboBoxStyle style, IList<object> items, object selected = null) : base(name, id, PanelItemType.Combo) {
            mStyle = style;
            mSelected = selected;
            // A null items argument leaves the list empty.
            if (items != null) {
                mItems = new List<object>();
                // Copies the caller's items, so later changes to the passed list are not seen
                // here.
                mItems.AddRange(items);
            }
        }
        /// <summary>
        /// Constructor w/label and items
        /// </summary>
        /// <param name="name">Name of actions</param>
        /// <param name="id">Id to identify this item</param>
        /// <param name="label">Label</param>
        /// <param name="style">Style of combo box</param>
        /// <param name="items">List of items</param>
        /// <param name="width">Width of combo box</param>
        /// <param name="selected">Default value</param>
        public ComboPanelItem(string name, int id, string label, ComboBoxStyle style, IList<object> items, int width, object selected = null) : base(name, id, PanelItemType.Combo) {
            // The label is stored in the Text property.
            mText = label;            
            mStyle = style;
            mSelected = selected;
            if (items != null) {
                mItems = new List<object>();
                mItems.AddRange(items);
            }
            // Taken as given, with no lower bound, so zero or negative widths are kept.
            mWidth = width;
        }
        /// <summary>
        /// Text label of the combo box
        /// </summary>
        public string Text {
            get {
                return mText;
            }
            set {
                mText = value;
            }
        }
        /// <summary>
        /// If true, the combo box is a combo font box
        /// </summary>
        public bool FontCombo { get; set; }
        /// <summary>
        /// List of Items for this combo box
        /// </summary>
        public IList<object> Items {
            get {
                return mItems;
            }
            // Replaces the list with a copy; a null value makes AddRange throw
            // ArgumentNullException.
            set {
                mItems = new List<object>();
                mItems.AddRange(value);
            }
        }
        /// <summary>
        /// The selected Item from this combo box
        /// </summary>
        public object SelectedItem {
            get {
                return mSelected;
            }
            // Not checked against Items; any object, including one not in the list, can be
            // selected.
            set {
                mSelected = value;
            }
        }
        /// <summary>
        /// The width of the combo box
        /// </summary>
        public int Width {
            get {
                return mWidth;
            }
            set {
                mWidth = value;
            }
        }
        /// <summary>
        /// The style of the combo box
        /// </summary>
        public ComboBoxStyle Style {
            get {
                return mStyle;
            }
            set {
                mStyle = value;
            }
        }
        /// <summary>
        /// Event handler for text changes in text box
        /// </summary>
        public EventHandler TextBoxChangedEventHandler {
            get {
                return mTextBoxChanged;
            }
            set {
                mTextBoxChanged = value;
            }
        }
        /// <summary>
        /// Event handler for selected item changes
        /// </summary>
        public EventHandler ItemSelectedEventHandler {
            get {
                return mItemSelected;
            }
            set {
                mItemSelected = value;
            }
        }
        /// <summary>
        /// Duplicates are allowed.
        /// </summary>
        public void AddItem(object item) { 
            mItems.Add(item);
        }
        public void RemoveItem(object item) {
            // Removes only the first equal item and does nothing if it is absent.
            mItems.Remove(item);
        }
        public void Clear() {
            mItems.Clear();
        }
    }
}
