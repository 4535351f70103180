using System;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Panel Item used to implement an integer value control
    /// </summary>
    public sealed class IntegerPanelItem : PanelItem, IIntegerPanelItem
    {
        /// <summary>
        /// Constructor w/Event Handler
        /// </summary>
        /// <param name="name">Name of the item</param>
        /// <param name="id">Id to identify this item</param>
        /// <param name="minval">Minimum value</param>
        /// <param name="maxval">Maximum value</param>
        /// <param name="init">Initial value</param>
        /// <param name="increment">Value of each increment change</param>
        /// <param name="showupdown">true if control has displayed up/down arrows</param>
        /// <param name="valuechanged">Handler of value changes, or null</param>
        public IntegerPanelItem(string name, int id, int minval, int maxval, int init, int increment, bool showupdown, EventHandler valuechanged)
            : base(name, id, PanelItemType.IntegerPanelItem)
        {
            MinValue = minval;
            MaxValue = maxval;
            InitValue = init;
            Increment = increment;
            ShowUpDown = showupdown;
            ValueChanged = valuechanged;
        }

        /// <summary>Minimum value</summary>
        public int MinValue { get; set; }

        /// <summary>Maximum value</summary>
        public int MaxValue { get; set; }

        /// <summary>Initial value</summary>
        public int InitValue { get; set; }

        /// <summary>Amount to increment the value by</summary>
        public int Increment { get; set; }

        /// <summary>true if the up/down arrows are shown</summary>
        public bool ShowUpDown { get; set; }

        /// <summary>Event Handler upon control's value changed</summary>
        public EventHandler ValueChanged { get; set; }
    }
}
