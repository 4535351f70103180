/*
 * Contracts for the filters a view applies. These are per-template lists of visible ports,
 * property matches by key and category, and a named view filter that combines them and answers
 * whether brix, connections and ports are shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RenvoDor.Model;

namespace DranoNo.Views
{
    public interface IBrixFilter
    {
        Guid Id { get; }
        IList<String> Ports { get; }

        Boolean PortVisible(String name);
        void AddPort(String name);
        void RemovePort(String name);
    };
            
    public interface IPropertyFilter
    {
        String Category { get; }
        String Key { get; }
        Boolean ReadOnly { get; }

        Boolean Match(String key, Boolean fullkey);
    };
            
    public interface IViewFilter
    {
        String            Name { get; }

        Guid              ViewId { get; }

        Boolean           IsDefault { get; }

        Guid              EntityId { get; }

        ReadOnlyCollection<IBrixFilter>  BrixFilters { get; }

        IBrixFilter   BrixFilter(Guid templateId);
        /// <summary>
        /// The list overloads take several template ids, such as the IList&lt;Guid&gt; that
        /// ITemplate.TemplateIds returns, in place of a single one.
        /// </summary>
        IBrixFilter   BrixFilter(IList<Guid> templateIds);

        Boolean           Editable { get; }

        Boolean           BrixVisible(Guid templateId);
        Boolean           BrixVisible(IList<Guid> templateIds);

        Boolean           ConnectionVisible(IConnection connection);

        Boolean           PortVisible(Guid templateId, String name);
        IList<String>     VisiblePorts(Guid templateId);
 
        void              AddBrixFilter(IBrixFilter filter);
        /// <summary>
        /// Brix filters are removed by template id, while they are added as whole IBrixFilter
        /// objects.
        /// </summary>
        void              RemoveBrixFilter(Guid templateId);

        void              Clear();
    };
}
