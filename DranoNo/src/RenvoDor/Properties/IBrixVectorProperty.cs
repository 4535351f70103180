using System;
using DranoNo.Platform;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a list of brix made from one template.
    /// </summary>
    public interface IBrixVectorProperty : IMetaProperty
    {
        /// <summary>Id of the template of the entries.</summary>
        Guid ReferenceBrixId { get; }

        /// <summary>Largest number of entries.</summary>
        int MaxEntries { get; }

        /// <summary>The template manager used to create entries.</summary>
        IBrixManager BrixManager { get; set; }
    }
}
