using System;

namespace DranoNoDocView
{
    /// <summary>
    /// State flags of a command control. Two generations of names are in use; the names on one
    /// line below are the same bit.
    /// </summary>
    [Flags]
    public enum ControlStates
    {
        /// <summary>No state; the control is left as it is.</summary>
        None = 0,

        /// <summary>The control is enabled.</summary>
        Enabled = 1,
        ControlEnabled = Enabled,

        /// <summary>The control is disabled.</summary>
        Disabled = 2,
        ControlDisabled = Disabled,

        /// <summary>The control is checked.</summary>
        Checked = 4,
        ControlChecked = Checked,
        CheckOn = Checked,

        /// <summary>The control is not checked.</summary>
        Unchecked = 8,
        ControlUnchecked = Unchecked,
        CheckOff = Unchecked,
        Cleared = Unchecked,

        /// <summary>The control is hidden.</summary>
        ControlHidden = 16,

        /// <summary>The view does not know the control.</summary>
        NotFound = 32
    }
}
