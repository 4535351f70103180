/*
 * Wraps a template for display in a palette. Display can be set freely, while Name and Image are
 * read live from the template and fall back to an empty string and null when there is no template.
 */
using System.Drawing;

using RenvoDor.Model;

namespace RenvoDor.Platform
{
    public sealed class PaletteEntry : IPaletteEntry
    {
        public PaletteEntry(IBrixTemplate template, bool display)
        {
            this.Template = template;
            Display = display;
        }

        #region IPaletteEntry Members

        public bool Display { get; set; }
        public string Name { get { return Template != null ? Template.Name : string.Empty; } }
        public Image Image { get { return Template != null ? Template.Image : null; } }
        public IBrixTemplate Template { get; private set; }
        #endregion
    }
}
