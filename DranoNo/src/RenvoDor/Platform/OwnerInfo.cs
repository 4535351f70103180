using System;
using System.Collections.Generic;

using RenvoDor.Model;
using RenvoDor.Properties;
using DranoNo.Platform;

namespace RenvoDor.Platform
{
    /// <summary>
    /// Stores information used when a (meta) propery value is set, in support of the undo/redo mechanism.
    /// </summary>
    [Serializable]
    public sealed class OwnerInfo
    {
        private List<IPropertyOwner> mOwners;
        private IPropertyInfo mPropertyInfo;
        private IDranoNoApp mApp;
        private IBrixOwner mHost;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">(Meta)Property owner instance (i.e. Brix or DataBinding).</param>
        /// <param name="property">Value specific (meta) property of interest.</param>
        /// <param name="app">Reference to the BICS application context.</param>
        /// <param name="host">Reference to the environment host.</param>
        public OwnerInfo(IPropertyOwner owner, IPropertyInfo property, IDranoNoApp app, IBrixOwner host)
        {
            mOwners = new List<IPropertyOwner>();
            // A null owner is still stored, so Owner then returns null even though Count is 1.
            mOwners.Add(owner);
            mPropertyInfo = property;
            mApp = app;
            mHost = host;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owners">(Meta)Property owner instances (i.e. Brix or DataBinding).</param>
        /// <param name="property">Value specific (meta) property of interest.</param>
        /// <param name="app">Reference to the BICS application context.</param>
        /// <param name="host">Reference to the environment host.</param>
        public OwnerInfo(IList<IPropertyOwner> owners, IPropertyInfo property, IDranoNoApp app, IBrixOwner host)
        {
            mOwners = new List<IPropertyOwner>();
            // The list is copied, so later changes to the caller's list are not seen here; a null
            // list throws.
            mOwners.AddRange(owners);
            mPropertyInfo = property;
            mApp = app;
            mHost = host;
        }
         

        #region IOwnerInfo Members

        /// <summary>
        /// Get the (meta) property owner instance.
        /// </summary>
        public IPropertyOwner Owner
        {
            // Gives the first owner, or null when the list is empty.
            get { return mOwners.Count > 0 ? mOwners[0] : null; }
        }

        public IList<IPropertyOwner> Owners
        {
            // This returns the internal list itself, so callers that modify it change this
            // instance.
            get { return mOwners; }
        }

        /// <summary>
        /// Get property info
        /// </summary>
        public IPropertyInfo PropertyInfo
        {
            get { return mPropertyInfo; }
        }

        /// <summary>
        /// Get the (meta) property instance.
        /// </summary>
        public IMetaProperty Property
        {
            get { return mPropertyInfo != null ? mPropertyInfo.MetaProperty : null; }
        }


        /// <summary>
        /// Retrieves a reference to DranoNo application context.
        /// </summary>
        public IDranoNoApp Application
        {
            get { return mApp; }
        }

        /// <summary>
        /// Retrieves a reference to RenvoDor environment host.
        /// </summary>
        public IBrixOwner Host
        {
            get { return mHost; }
        }

        #endregion
    }
}
