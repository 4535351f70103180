/*
 * Declares a typed set of metadata values, indexed by integer or by MetaValueSetKeys, that can be
 * cleared and can build an IValueSet for a property and its owner.
 */
using System;
using DranoNo.Analysis;
using RenvoDor.Model;
using RenvoDor.Properties;

namespace DranoNo.Analysis
{
    public interface IMetaValueSet : ICustomValue
    {
        PropertyType Type { get; }
        void Clear();
        // convenience methods
        object this[int key] { get; set; }
        object this[MetaValueSetKeys key] { get; set; }
        
        IValueSet CreateValueSet(IMetaProperty meta, IPropertyOwner owner);
    }
}
