/*
 * Describes one add-in: its directory and its template sources, grouped as brix, connection,
 * palette, doc, view and extension collections. It also holds class-info configuration entries,
 * and HasTemplates is a flag kept apart from those collections.
 */
using RenvoDor.Platform;
using System.Collections.Generic;

namespace DranoNo.Platform
{
    public interface IAddinInfo
    {
        string Directory { get; }

        bool HasTemplates { get; }
        ICollection<ITemplateInfo> BrixTemplates { get; }
        ICollection<ITemplateInfo> ConnectionTemplates { get; }
        ICollection<ITemplateInfo> PaletteTemplates { get; }
        ICollection<ITemplateInfo> DocTemplates { get; }
        ICollection<ITemplateInfo> ViewTemplates { get; }
        ICollection<ITemplateInfo> Extensions { get; }

        ICollection<IClassInfo> ConfigEntries { get; }
    }
}
