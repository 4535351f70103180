using System;
using RenvoDor.Properties.Value;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is a PositionDataCollection; every position is described, bounded and
    /// checked by one PositionProperty built from the same definition.
    /// </summary>
    public sealed class PositionVectorProperty : MetaProperty, IPositionVectorProperty
    {
        private PositionProperty mElement;

        /// <summary>
        /// Builds the property from its saved definition, which has the shape of a position
        /// definition.
        /// </summary>
        public PositionVectorProperty(Ser::PositionVectorProperty definition)
            : base(definition)
        {
            Type = PropertyType.PositionVector;
            mElement = new PositionProperty(definition);
        }

        private PositionVectorProperty(PositionVectorProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
                mElement = new PositionProperty(rhs.mElement);
        }

        /// <summary>
        /// A new empty collection on each read.
        /// </summary>
        public override object Default
        {
            get { return new PositionDataCollection(); }
        }

        public PositionFormat Format
        {
            get { return mElement.Format; }
        }

        public Position LowerBound
        {
            get { return mElement.LowerBound; }
        }

        public Position UpperBound
        {
            get { return mElement.UpperBound; }
        }

        /// <summary>
        /// A copy of the default position of one entry.
        /// </summary>
        public Position DefaultPosition
        {
            get { return new Position((Position)mElement.Default); }
        }

        /// <summary>
        /// Every position must be valid for the element property.
        /// </summary>
        public override bool IsValid(object val)
        {
            PositionDataCollection col = val as PositionDataCollection;
            if (col != null)
            {
                foreach (Position p in col)
                {
                    if (!mElement.IsValid(p))
                        return false;
                }
                return true;
            }
            return IsExternalValue(val);
        }

        public override object ValueToXml(object value)
        {
            PositionDataCollection col = value as PositionDataCollection;
            if (col != null)
            {
                Ser::PositionList xml = new Ser::PositionList();
                xml.position = new Ser::PositionValue[col.Count];
                for (int i = 0; i < col.Count; i++)
                    xml.position[i] = (Ser::PositionValue)mElement.ValueToXml(col[i]);
                return xml;
            }
            return base.ValueToXml(value);
        }

        public override object XmlToValue(object xml)
        {
            Ser::PositionList val = xml as Ser::PositionList;
            if (val != null)
            {
                PositionDataCollection col = new PositionDataCollection();
                if (val.position != null)
                {
                    foreach (Ser::PositionValue pv in val.position)
                        col.Add(new Position(pv));
                }
                return col;
            }
            return base.XmlToValue(xml);
        }

        public override object Clone()
        {
            return new PositionVectorProperty(this);
        }

        public override bool Equals(object obj)
        {
            IPositionVectorProperty pp = obj as IPositionVectorProperty;
            if (pp != null)
                return base.Equals(obj) && Format == pp.Format;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
