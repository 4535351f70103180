using System;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Holds a property descriptor and a value of it.
    /// </summary>
    public class PropertyInfo : IPropertyInfo
    {
        private IMetaProperty mMetaProperty;
        private object mValue;

        /// <summary>
        /// Pairs the descriptor with the value.
        /// </summary>
        public PropertyInfo(IMetaProperty metaProperty, object value)
        {
            mMetaProperty = metaProperty;
            mValue = value;
        }

        /// <summary>The property descriptor.</summary>
        public IMetaProperty MetaProperty
        {
            get { return mMetaProperty; }
        }

        /// <summary>The value of the property.</summary>
        public object Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        /// <summary>The runtime type of the value; object when there is no value.</summary>
        public Type Type
        {
            get { return (mValue != null) ? mValue.GetType() : typeof(object); }
        }

        /// <summary>Sorts like the descriptors (order, category, display name).</summary>
        public int CompareTo(IPropertyInfo other)
        {
            return mMetaProperty.CompareTo(other.MetaProperty);
        }
    }
}
