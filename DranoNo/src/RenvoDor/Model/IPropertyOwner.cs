/*
 * Common property contract for brix and connections: identity, a dirty flag, template-defined
 * properties and publications, component owners, and value access by key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using RenvoDor.Platform;
using RenvoDor.Properties;

namespace RenvoDor.Model
{
    #region Interfaces

    public interface IPropertyOwner
    {
        String Name { get; }
        Guid Id { get; }
        Boolean IsDirty { get; set; }

        //  Properties
        ReadOnlyCollection<IPropertyInfo> Properties { get; }
        ICollection<IPublication> Publications { get; }
        IPublication GetPublication(Int32 id);

        ITemplate Template { get; }

        IMetaProperty GetProperty(String key);
        IList<IMetaProperty> OverriddenProperties { get; }
        String[] GetEnumPropertyValues(String key);

        //  Values
        Object GetValue(String key);
        /// <summary>
        /// In Connection this form notifies the host, and keys the owner does not hold are ignored.
        /// </summary>
        void SetValue(String key, Object value);
        void SetValue(String key, Object value, Boolean notify);

        /// <summary>
        /// Connection's version clears the data source of every DataBindingValue it stores.
        /// </summary>
        void ResetExternalBindings(Boolean deep);

        //  Components
        Boolean HasComponents { get; }
        IDictionary<String, IPropertyOwner> Components { get; }

        //  References
        void ReferenceBrixAdded(IBrix brix);
        /// <summary>
        /// Connection handles both reference calls by adding or removing the brix's entry in each
        /// reference matrix property whose template ids match the brix.
        /// </summary>
        void ReferenceBrixDeleted(IBrix brix);
    }
    #endregion
}
