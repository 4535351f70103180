using System.Drawing;
using System.Windows.Forms;

using DranoNo.Platform;

namespace DranoNoDocView
{
    /// <summary>
    /// A dockable tool panel of the application.
    /// </summary>
    public interface IExtension
    {
        /// <summary>
        /// Gets the name of the extension.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the small image of the extension.
        /// </summary>
        Image SmallImage { get; }

        /// <summary>
        /// Gets the control that is docked.
        /// </summary>
        Control ExtensionControl { get; }

        /// <summary>
        /// Gets the side the panel docks to by default.
        /// </summary>
        DockStyle DefaultPosition { get; }

        /// <summary>
        /// Initializes the extension for the application.
        /// </summary>
        void Initialize(IDranoNoApp parentApp);

        /// <summary>
        /// Gets the settings to keep for the user.
        /// </summary>
        string GetUserSettings();

        /// <summary>
        /// Applies settings kept for the user.
        /// </summary>
        void ApplyUserSettings(string settings);

        /// <summary>
        /// Lets the extension go of the application when the program ends.
        /// </summary>
        void Shutdown(IDranoNoApp parentApp);
    }
}
