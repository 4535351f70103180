using System;
using System.Collections.Generic;

using RenvoDor.Properties;

namespace RenvoDor.Model
{
    /// <summary>
    /// One condition on a publish/subscribe port: what it publishes or subscribes to, of which
    /// property type, value name and time scale.
    /// </summary>
    [Serializable]
    public sealed class AssociationConstraint : IAssociationConstraint
    {
        private AssociationConstraintType mConstraintType;
        private PropertyType mPropertyType;
        private string mValue;
        private TimeScales mTimeScale;

        /// <summary>
        /// Creates the constraint from its definition in a brix template file. Type names are
        /// matched ignoring case; a missing property type or time scale gives None.
        /// </summary>
        internal AssociationConstraint(Platform.Serialization.AssociationConstraint definition)
        {
            mConstraintType = (AssociationConstraintType)Enum.Parse(typeof(AssociationConstraintType), definition.type.ToString(), true);
            if (!string.IsNullOrEmpty(definition.propertyType))
                mPropertyType = (PropertyType)Enum.Parse(typeof(PropertyType), definition.propertyType, true);
            mValue = definition.value;
            if (definition.timeScaleSpecified)
                mTimeScale = (TimeScales)Enum.Parse(typeof(TimeScales), definition.timeScale.ToString(), true);
        }

        public AssociationConstraintType ConstraintType
        {
            get { return mConstraintType; }
        }

        public PropertyType PropertyType
        {
            get { return mPropertyType; }
        }

        public string Value
        {
            get { return mValue; }
        }

        public TimeScales TimeScale
        {
            get { return mTimeScale; }
        }

        /// <summary>
        /// True when one of the given constraints is the opposite side (publish against subscribe)
        /// of the same property type, value and time scale.
        /// </summary>
        public bool LinksTo(ICollection<IAssociationConstraint> constraints)
        {
            if (constraints != null)
            {
                foreach (IAssociationConstraint c in constraints)
                {
                    if (c.ConstraintType != mConstraintType && c.PropertyType == mPropertyType &&
                        string.Equals(c.Value, mValue) && c.TimeScale == mTimeScale)
                        return true;
                }
            }
            return false;
        }
    }
}
