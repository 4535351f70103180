using System;
using System.Collections.Generic;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a list of ids of brix made from the given templates.
    /// </summary>
    public interface IReferenceBrixVectorProperty : IMetaProperty
    {
        /// <summary>Ids of the templates whose brix may be referenced.</summary>
        IList<Guid> ReferenceBrixIds { get; }
    }
}
