using System;
using System.Linq;

namespace DranoNoDocView.Controls {
    /// <summary>
    /// Panel Item used to implement a double value control
    /// </summary>
    public sealed class DoublePanelItem : PanelItem, IDoublePanelItem {
        double mMinVal;
        double mMaxVal;
        double mIncrement;
        double mDefault;
        bool mShowUpDown;
        string mFormat;
        EventHandler mValueChanged;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of image (see documentation)</param>
        /// <param name="id">Id to identify this item</param>
        public DoublePanelItem(string name, int id) : base(name, id, PanelItemType.Double) {

        }
        /// <summary>
        /// Constructor w/Event Handler
        /// </summary>
        /// <param name="id">Id to identify this item</param>
        /// <param name="minval">Minimum value</param>
        /// <param name="maxval">Maximum value</param>
        /// <param name="increment">Value of each increment change</param>
        /// <param name="init">Default value</param>
        /// <param name="showupdown">true if control has displayed up/down arrows</param>
        /// <param name="format">Format to display control (typical formats "N", "F", "D", "P", "C")</param>
        public DoublePanelItem(string name, int id, double minval, double maxval, double increment, double init, bool showupdown, string format, EventHandler valuechanged) : base(name, id, PanelItemType.Double) {
            // Assigns fields directly, so none of the clamps in the property setters apply to
            // constructor arguments.
            mMinVal = minval; mMaxVal = maxval; mIncrement = increment; mDefault = init; mShowUpDown = showupdown; mFormat = format; mValueChanged = valuechanged;
        }
        /// <summary>
        /// Minimum value for the double value
        /// </summary>
        public double MinValue {
            get {
                return mMinVal;
            }
            set {
                // Keeps the minimum at least 0.1 below the current maximum; with a maximum of 10,
                // a value of 12 becomes 9.9.
                mMinVal = Math.Min(mMaxVal - 0.1, value);
            }
        }
        /// <summary>
        /// Maximum value for the double value
        /// </summary>
        public double MaxValue {
            get {
                return mMaxVal;
            }
            set {
                // Keeps the maximum at least 0.1 above the minimum; with a minimum of 5, a value
                // of 3 becomes 5.1. Set the bounds in the order that avoids these clamps.
                mMaxVal = Math.Max(mMinVal + 0.1, value);
            }
        }
        /// <summary>
        /// Amount to increment the double value by default
        /// </summary>
        public double Increment {
            get {
                return mIncrement;
            }
            set {
                // Floor of 0.001 prevents a zero or negative step; 0 becomes 0.001.
                mIncrement = Math.Max(0.001, value);
            }
        }
        /// <summary>
        /// Initial value for the double value
        /// </summary>
        public double InitValue {
            get {
                return mDefault;
            }
            set {
                // Clamped to the current bounds, so set MinValue and MaxValue before InitValue;
                // with bounds 0 to 10, 15 becomes 10.
                mDefault = Math.Max(mMinVal, Math.Min(mMaxVal, value));
            }
        }
        /// <summary>
        /// true if the up/down arrows turned on
        /// </summary>
        public bool ShowUpDown {
            get {
                return mShowUpDown;
            }
            set {
                mShowUpDown = value;
            }
        }
        /// <summary>
        /// Format to display control ("N", "F", "D", "P", "C")
        /// </summary>
        public string Format {
            get {
                return mFormat;
            }
            set {
                // Passed on as given; no check that it is one of the listed formats.
                mFormat = value;
            }
        }
        /// <summary>
        /// Event Handler upon control's value changed
        /// </summary>
        public EventHandler ValueChanged {
            get {
                return mValueChanged;
            }
            set {
                mValueChanged = value;
            }
        }
    }
}
