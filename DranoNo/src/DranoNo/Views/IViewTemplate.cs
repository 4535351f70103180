/*
 * Describes a registered kind of view. It covers the view's identity and publisher, its image and
 * implementing class, the palettes it offers, and whether it allows drilldown, view filters and a
 * given context. Initialize receives the document manager and the lists of registered documents,
 * views, brix and connection templates. GetFilteredProperties reduces a property list according to
 * PropertyFilterType and PropertyFilters.
 */
using System;
using System.Drawing;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using RenvoDor.Platform;
using RenvoDor.Model;
using RenvoDor.Properties;

using DranoNo.Platform;
using DranoNo.Documents;

namespace DranoNo.Views
{
    /// <summary>
    /// The mode reported by IViewTemplate.PropertyFilterType.
    /// </summary>
    public enum PropertyFilterType
    {
        None,
        All,
        ReadOnly,
        DefaultOverride,
        Override,
    }

    public interface IViewTemplate
    {
        /// <summary>
        /// Each registered list arrives in full, so an implementation can resolve ids of other
        /// templates against them.
        /// </summary>
        void                            Initialize(IDocManager mgr, IList<IDocTemplate> registeredDocuments, IList<IViewTemplate> registeredViews, IList<IBrixTemplate> registeredBrix, IList<IConnectionTemplate> registeredConnections);

        String                          Name { get; }
        AuthorInformation               Publisher { get; }
        
        Guid                            Id { get; }
        String                          Description { get; }

        Boolean                         ValidLicense { get; }
     
        IList<Guid>                     PaletteIds { get; }
        void                            AddPalette(Guid id);
        
        //  Content
        
        Image                           Image { get; }
        IClassInfo                      ViewClass { get; }
        Boolean                         AllowDrilldown { get; }
        Boolean                         SupportsViewFilters { get; }
        IViewFilter                     DefaultViewFilter { get; }

        //  A view may be context-aware this allows us to filter out Views that are not for the context.
        Boolean                         SupportsContext(String context);

        //  View Filters
        ReadOnlyCollection<IViewFilter> ViewFilters { get; }
        
        //  Properties
        PropertyFilterType              PropertyFilterType { get; }
        
        ReadOnlyCollection<IPropertyFilter> PropertyFilters { get; }

        ReadOnlyCollection<IPropertyInfo>       GetFilteredProperties(ReadOnlyCollection<IPropertyInfo> properties);
        /// <summary>
        /// Takes an owner in place of a list; IPropertyOwner.Properties has the same
        /// ReadOnlyCollection&lt;IPropertyInfo&gt; type as the first overload's input.
        /// </summary>
        ReadOnlyCollection<IPropertyInfo>       GetFilteredProperties(IPropertyOwner owner);
    }
}
