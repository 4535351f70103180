using System;

namespace DranoNoDocView
{
    /// <summary>
    /// A palette entry as dragged into a view.
    /// </summary>
    public interface IPaletteItem
    {
        /// <summary>
        /// Gets the id of the template the entry adds.
        /// </summary>
        Guid TemplateId { get; }
    }
}
