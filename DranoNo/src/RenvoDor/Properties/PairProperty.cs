using System;
using RenvoDor.Properties.Value;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is a pair of integers, each described by its own IntProperty. A pair
    /// of plain ints is an IntPair; if either element carries units the value is an ObjectPair of
    /// int or NumberUnit&lt;int&gt; elements.
    /// </summary>
    public sealed class PairProperty : MetaProperty, IPairProperty
    {
        private IntProperty mAlpha;
        private IntProperty mBeta;

        /// <summary>
        /// Builds the property and its two element properties from the saved definition.
        /// </summary>
        public PairProperty(Ser::PairProperty definition)
            : base(definition)
        {
            Type = PropertyType.Pair;
            mAlpha = new IntProperty((definition != null) ? definition.alpha : null);
            mBeta = new IntProperty((definition != null) ? definition.beta : null);
        }

        /// <summary>
        /// Copy used by Clone; the element properties are cloned too.
        /// </summary>
        private PairProperty(PairProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mAlpha = (IntProperty)rhs.mAlpha.Clone();
                mBeta = (IntProperty)rhs.mBeta.Clone();
            }
        }

        public IMetaProperty Alpha
        {
            get { return mAlpha; }
        }

        public IMetaProperty Beta
        {
            get { return mBeta; }
        }

        public override object Default
        {
            get { return MakePair(mAlpha.Default, mBeta.Default); }
        }

        private static object MakePair(object x, object y)
        {
            if (x is int && y is int)
                return new IntPair((int)x, (int)y);
            return new ObjectPair(x, y);
        }

        /// <summary>
        /// Checks each element against its own property.
        /// </summary>
        public override bool IsValid(object val)
        {
            IPair pair = val as IPair;
            if (pair != null)
                return mAlpha.IsValid(pair.Alpha) && mBeta.IsValid(pair.Beta);
            return IsExternalValue(val);
        }

        public override object ValueToXml(object value)
        {
            IPair pair = value as IPair;
            if (pair != null)
            {
                Ser::PairValue xml = new Ser::PairValue();
                xml.alpha = ElementToXml(pair.Alpha);
                xml.beta = ElementToXml(pair.Beta);
                return xml;
            }
            return base.ValueToXml(value);
        }

        private static Ser::IntPropertyValue ElementToXml(object element)
        {
            Ser::IntPropertyValue xml = new Ser::IntPropertyValue();
            NumberUnit<int> nu = element as NumberUnit<int>;
            if (nu != null)
            {
                xml.value = nu.Value;
                xml.units = nu.Units;
            }
            else
            {
                xml.value = Convert.ToInt32(element);
            }
            return xml;
        }

        /// <summary>
        /// An element whose saved units are non-null becomes a NumberUnit&lt;int&gt;.
        /// </summary>
        public override object XmlToValue(object xml)
        {
            Ser::PairValue val = xml as Ser::PairValue;
            if (val != null && val.alpha != null && val.beta != null)
                return MakePair(mAlpha.XmlToValue(val.alpha), mBeta.XmlToValue(val.beta));
            return base.XmlToValue(xml);
        }

        public override object Clone()
        {
            return new PairProperty(this);
        }

        public override bool Equals(object obj)
        {
            IPairProperty pp = obj as IPairProperty;
            if (pp != null)
                return base.Equals(obj) && mAlpha.Equals(pp.Alpha) && mBeta.Equals(pp.Beta);
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
