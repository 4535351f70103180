using System;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Description of a ribbon input for an integer value.
    /// </summary>
    public interface IIntegerPanelItem : IPanelItem
    {
        /// <summary>Gets the minimum value.</summary>
        int MinValue { get; }

        /// <summary>Gets the maximum value.</summary>
        int MaxValue { get; }

        /// <summary>Gets the step of the up/down arrows.</summary>
        int Increment { get; }

        /// <summary>Gets the initial value.</summary>
        int InitValue { get; }

        /// <summary>Gets whether up/down arrows are shown.</summary>
        bool ShowUpDown { get; }

        /// <summary>Gets the handler for value changes.</summary>
        EventHandler ValueChanged { get; }
    }
}
