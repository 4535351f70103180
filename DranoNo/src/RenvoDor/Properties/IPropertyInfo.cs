using System;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property descriptor together with a value of it.
    /// </summary>
    public interface IPropertyInfo : IComparable<IPropertyInfo>
    {
        /// <summary>The property descriptor.</summary>
        IMetaProperty MetaProperty { get; }

        /// <summary>The value of the property.</summary>
        object Value { get; set; }

        /// <summary>The runtime type of the value.</summary>
        Type Type { get; }
    }
}
