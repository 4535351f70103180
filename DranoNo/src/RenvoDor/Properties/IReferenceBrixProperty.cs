using System;
using System.Collections.Generic;
using DranoNo.Platform;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is the id of another brix made from one of the given templates.
    /// </summary>
    public interface IReferenceBrixProperty : IMetaProperty
    {
        /// <summary>Ids of the templates whose brix may be referenced.</summary>
        IList<Guid> ReferenceBrixIds { get; }

        /// <summary>True if the whole document is searched, not only the owner's siblings.</summary>
        bool DeepSearch { get; }

        /// <summary>The template manager where this property sits.</summary>
        IBrixManager BrixManager { set; }
    }
}
