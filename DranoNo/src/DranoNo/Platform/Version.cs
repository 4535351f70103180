/*
 * Immutable major.minor.revision version, with value equality against any IVersion and a hash
 * built from the three parts.
 */
using System;

namespace DranoNo.Platform
{
    /// <summary>Version.cs</summary>
    public sealed class Version : IVersion
    {
        private Int32 mMajor;
        private Int32 mMinor;
        private Int32 mRevision;

        /// <summary>
        /// A null argument gives 0.0.0. The parts of a non-null version are copied without the
        /// clamping that the other constructor applies.
        /// </summary>
        public Version(IVersion version)
        {
            if (version != null)
            {
                mMajor = version.Major;
                mMinor = version.Minor;
                mRevision = version.Revision;
            }
        }

        /// <summary>
        /// Negative parts are clamped to zero; for example, (1, -2, 3) becomes 1.0.3.
        /// </summary>
        public Version(Int32 major, Int32 minor, Int32 revision)
        {
            mMajor = Math.Max(0, major);
            mMinor = Math.Max(0, minor);
            mRevision = Math.Max(0, revision);
        }

        public Int32 Major
        {
            get { return mMajor; }
        }

        public Int32 Minor
        {
            get { return mMinor; }
        }

        public Int32 Revision
        {
            get { return mRevision; }
        }

        /// <summary>Major.Minor.Revision</summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}.{1}.{2}", mMajor, mMinor, mRevision);
        }

        /// <summary>
        /// Any IVersion with the same three parts is equal. Any other object falls back to
        /// object.Equals, which is reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            IVersion rhs = obj as IVersion;
            if (rhs != null)
                return mMajor == rhs.Major && mMinor == rhs.Minor && mRevision == rhs.Revision;

            return base.Equals(obj);
        }

        /// <summary>
        /// The hash is built from the parts, so equal versions hash alike and work as
        /// dictionary or set keys.
        /// </summary>
        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, and unchecked lets overflow wrap. For 1.2.3:
            // 1*397 = 397, 397^2 = 399, 399*397 = 158403, and 158403^3 = 158400.
            return unchecked(((mMajor * 397) ^ mMinor) * 397 ^ mRevision);
        }
    }
}
