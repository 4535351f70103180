using System.Collections.Generic;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Description of a ribbon tab that a view contributes.
    /// </summary>
    public interface IViewTab
    {
        /// <summary>Gets the caption; a standard tab of that caption is reused.</summary>
        string Name { get; }

        /// <summary>Gets whether the tab is selected when the view is activated.</summary>
        bool Default { get; }

        /// <summary>Gets the panels of the tab.</summary>
        IList<ITabPanel> Panels { get; }
    }
}
