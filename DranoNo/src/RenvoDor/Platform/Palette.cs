/*
 * Holds a palette's entries, and takes its name, id and context support from the parent template
 * given at construction.
 */
using System;
using System.Collections.Generic;

namespace RenvoDor.Platform
{
    /// <summary>
    /// Class which describes the infromation necessary to present items of a palette.
    /// </summary>
    public class Palette : IPalette
    {
        private List<IPaletteEntry> mEntries;

        public Palette(IPaletteTemplate parent)
        {
            Parent = parent;
            mEntries = new List<IPaletteEntry>();
        }

        public void AddEntry(Model.IBrixTemplate template, bool visible)
        {
            // A template is added only if it is not already listed, and the comparison is by
            // reference, so each template appears at most once.
            if (mEntries.Find(pe => ((IPaletteEntry)pe).Template == template) == null)
                mEntries.Add(new PaletteEntry(template, true));
        }

        private IPaletteTemplate Parent { get; set; }

        #region IPalette Members

        public string Name
        {
            get { return Parent.Name; }
        }

        public Guid Id
        {
            get { return Parent.Id; }
        }

        public bool SupportsContext(string context)
        {
            return Parent.SupportsContext(context);
        }

        public ICollection<IPaletteEntry> Entries
        {
            // Returns the list itself, not a copy, so callers who add to it bypass the duplicate
            // check in AddEntry.
            get { return mEntries; }
        }

        #endregion
    }
}
