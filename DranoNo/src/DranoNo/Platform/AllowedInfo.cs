/*
 * Immutable holder of a minimum, a maximum and a defined flag; the parameterless constructor gives
 * 0, 0 and false. The values are stored as given, without any check that min is at most max.
 */
using System;

namespace DranoNo.Platform
{
    /// <summary>AllowedInfo.cs</summary>
    public sealed class AllowedInfo
    {
        private Int32 mMin;
        private Int32 mMax;
        private Boolean mDefined;

        public AllowedInfo()
        {
        }

        public AllowedInfo(Int32 min, Int32 max, Boolean defined)
        {
            mMin = min;
            mMax = max;
            mDefined = defined;
        }

        public Int32 Min { get { return mMin; } }

        public Int32 Max { get { return mMax; } }

        public Boolean Defined { get { return mDefined; } }
    }
}
