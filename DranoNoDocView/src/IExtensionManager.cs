using System.Collections.ObjectModel;

using DranoNo.Platform;

namespace DranoNoDocView
{
    /// <summary>
    /// Loads the extensions the add-ins name.
    /// </summary>
    public interface IExtensionManager : IManager
    {
        /// <summary>
        /// Gets the loaded extensions.
        /// </summary>
        ReadOnlyCollection<IExtension> Extensions { get; }
    }
}
