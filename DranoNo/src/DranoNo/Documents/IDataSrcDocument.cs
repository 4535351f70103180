using System;
using System.Collections.Generic;
using RenvoDor.Model;
using RenvoDor.Properties;

namespace DranoNo.Documents
{
    /// <summary>
    /// Exposes the interface for managing data src bindings associated with a document
    /// </summary>
    public interface IDataSrcDocument
    {
        /// <summary>
        /// Collection of DataSrc configuration
        /// </summary>
        ICollection<IDataSource> DataSources { get; }

        /// <summary>
        /// Accessor to subpart of DataSources based on DataSource Guid
        /// </summary>
        /// <param name="sourceId">Guid of collection</param>
        /// <returns>IDataSrc instance</returns>
        IDataSource GetDataSource(Guid sourceId);

        /// <summary>
        /// Determines if at least one data src exists that has a variable of the specified type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        bool HasBindingsForType(PropertyType type);
    }
}
