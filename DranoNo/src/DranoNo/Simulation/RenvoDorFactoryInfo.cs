/*
 * RenvoDorFactoryInfo is a serializable class-location record that adds two flags,
 * RegisterRootDocument and RegisterDocProperties, to the platform ClassInfo. The constructors
 * either take the flags directly or copy them from another IRenvoDorFactoryInfo. The fields have
 * no setters, so the flags are fixed once construction ends.
 */
using System;

namespace DranoNo.Simulation
{
    [Serializable]
    public sealed class RenvoDorFactoryInfo : global::RenvoDor.Platform.ClassInfo, IRenvoDorFactoryInfo
    {
        #region ATTRIBUTES
        private Boolean mUseDoc;
        private Boolean mSetProperties;
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// The parameterless constructor leaves both flags at their default of false.
        /// </summary>
        public RenvoDorFactoryInfo()
        {
        }

        public RenvoDorFactoryInfo(String path, String assembly, String nameSpace, String className, Boolean useDoc, Boolean setProperties)
            : base(path, assembly, nameSpace, className)
        {
	        mUseDoc = useDoc;
	        mSetProperties = setProperties;
        }

        public RenvoDorFactoryInfo(String assembly, String nameSpace, String className, Boolean useDoc, Boolean setProperties)
            : base(assembly, nameSpace, className)
        {
            mUseDoc = useDoc;
            mSetProperties = setProperties;
        }

        /// <summary>
        /// The same rhs is passed to the base constructor.
        /// </summary>
        public RenvoDorFactoryInfo(IRenvoDorFactoryInfo rhs) 
        : base(rhs)
        {
            // With a null rhs, both flags stay false.
            if (rhs != null)
            {
                mUseDoc = rhs.RegisterRootDocument;
                mSetProperties = rhs.RegisterDocProperties;
            }
        }
        #endregion

        #region IRenvoDorFactoryInfo Members
        public Boolean RegisterRootDocument
        {
            get
            {
                return mUseDoc;
            }
        }

        public Boolean RegisterDocProperties
        {
            get
            {
                return mSetProperties;
            }
        }
        #endregion
    }
}
