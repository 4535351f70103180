using System.Collections.Generic;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// A ribbon tab that a view contributes.
    /// </summary>
    public class ViewTab : IViewTab
    {
        private readonly List<ITabPanel> mPanels = new List<ITabPanel>();

        /// <summary>
        /// Creates a tab that is not selected by default.
        /// </summary>
        public ViewTab(string name)
            : this(name, false)
        {
        }

        /// <summary>
        /// Creates a tab.
        /// </summary>
        /// <param name="name">Caption of the tab</param>
        /// <param name="isDefault">true to select the tab when the view is activated</param>
        public ViewTab(string name, bool isDefault)
        {
            Name = name;
            Default = isDefault;
        }

        /// <summary>Gets the caption.</summary>
        public string Name { get; private set; }

        /// <summary>Gets whether the tab is selected when the view is activated.</summary>
        public bool Default { get; private set; }

        /// <summary>Gets the panels of the tab.</summary>
        public IList<ITabPanel> Panels
        {
            get { return mPanels; }
        }

        /// <summary>
        /// Adds a panel to the tab.
        /// </summary>
        public void AddPanel(ITabPanel panel)
        {
            mPanels.Add(panel);
        }
    }
}
