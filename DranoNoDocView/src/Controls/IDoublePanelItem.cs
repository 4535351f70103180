using System;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Description of a ribbon input for a double value.
    /// </summary>
    public interface IDoublePanelItem : IPanelItem
    {
        /// <summary>Gets the minimum value.</summary>
        double MinValue { get; }

        /// <summary>Gets the maximum value.</summary>
        double MaxValue { get; }

        /// <summary>Gets the step of the up/down arrows.</summary>
        double Increment { get; }

        /// <summary>Gets the initial value.</summary>
        double InitValue { get; }

        /// <summary>Gets whether up/down arrows are shown.</summary>
        bool ShowUpDown { get; }

        /// <summary>Gets the display format ("N", "F", "P" ...).</summary>
        string Format { get; }

        /// <summary>Gets the handler for value changes.</summary>
        EventHandler ValueChanged { get; }
    }
}
