using System;
using System.Collections.Generic;

using RenvoDor.Properties;

namespace RenvoDor.Model
{
    /// <summary>
    /// A named port of a brix template, built from the template file. Meta is not serialized;
    /// views set it again from the template property of the same name.
    /// </summary>
    [Serializable]
    public sealed class Association : IAssociation
    {
        private AssociationType mType;
        private string mName;
        private int mMinimum;
        private int mMaximum;
        private Guid mConnectionTemplateId;
        private PortLocation mLocation;
        private List<IAssociationConstraint> mConstraints = new List<IAssociationConstraint>();
        [NonSerialized]
        private IReferenceBrixProperty mMeta;

        /// <summary>
        /// Creates the port from its definition. Without a maximum the port takes any number of
        /// connections (Int32.MaxValue); without a connection template id it is Guid.Empty, and
        /// without a location it is on the left.
        /// </summary>
        internal Association(Platform.Serialization.Association definition)
        {
            mName = definition.name;
            mType = (AssociationType)Enum.Parse(typeof(AssociationType), definition.type, true);
            mMinimum = definition.minimum;
            mMaximum = definition.maximum;
            if (!string.IsNullOrEmpty(definition.connection))
                mConnectionTemplateId = new Guid(definition.connection);
            if (!string.IsNullOrEmpty(definition.location))
                mLocation = (PortLocation)Enum.Parse(typeof(PortLocation), definition.location, true);
            if (definition.constraint != null)
            {
                foreach (Platform.Serialization.AssociationConstraint c in definition.constraint)
                    mConstraints.Add(new AssociationConstraint(c));
            }
        }

        public AssociationType Type
        {
            get { return mType; }
        }

        public string Name
        {
            get { return mName; }
        }

        public int Minimum
        {
            get { return mMinimum; }
        }

        public int Maximum
        {
            get { return mMaximum; }
        }

        public Guid ConnectionTemplateId
        {
            get { return mConnectionTemplateId; }
        }

        public IReferenceBrixProperty Meta
        {
            get { return mMeta; }
            set { mMeta = value; }
        }

        public ICollection<IAssociationConstraint> Constraints
        {
            get { return mConstraints.AsReadOnly(); }
        }

        public PortLocation Location
        {
            get { return mLocation; }
        }

        /// <summary>
        /// Ports link when they are of the same type and every constraint on either side finds
        /// its counterpart on the other; ports without constraints link to any port of their type.
        /// </summary>
        public bool LinksTo(IAssociation association)
        {
            if (association == null || association.Type != mType)
                return false;
            foreach (IAssociationConstraint c in mConstraints)
            {
                if (!c.LinksTo(association.Constraints))
                    return false;
            }
            foreach (IAssociationConstraint c in association.Constraints)
            {
                if (!c.LinksTo(mConstraints))
                    return false;
            }
            return true;
        }
    }
}
