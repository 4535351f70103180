using System;
using System.Text;

namespace RenvoDor.Platform
{
    /// <summary>
    /// Represents a reference to an assembly with respect to its assembly name and containing
    /// namespace and class.
    /// </summary>
    [Serializable]
    public class ClassInfo : IClassInfo
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ClassInfo()
        { }

        /// <summary>
        /// Initializes an instance of <c>ClassInfo</c> with the specific assembly, namespace, and class.
        /// </summary>
        /// <param name="assembly">The assembly name.</param>
        /// <param name="nameSpace">The namespace name.</param>
        /// <param name="className">The class name.</param>
        public ClassInfo(string assembly, string nameSpace, string className)
        {
            mPath = string.Empty;
            mAssembly = assembly;
            mNamespace = nameSpace;
            mClass = className;
        }


        /// <summary>
        /// Same as the three-argument constructor, but also keeps the assembly path, which Equals
        /// compares.
        /// </summary>
        public ClassInfo(string path, string assembly, string nameSpace, string className)
        {
            mPath = path;
            mAssembly = assembly;
            mNamespace = nameSpace;
            mClass = className;
        }

        /// <summary>
        /// Initializes an instance of <c>ClassInfo</c> using the parameters of an existing instance.
        /// </summary>
        /// <param name="rh">An instance of <c>ClassInfo</c> to used as a source.  If the source
        /// instance is null then default parameters are assigned.</param>
        public ClassInfo(IClassInfo rh)
        {
            // When rh is null every field stays null, and Equals or GetHashCode on such an
            // instance throws.
            if (rh != null)
            {
                mPath = rh.Path;
                mAssembly = rh.Assembly;
                mNamespace = rh.Namespace;
                mClass = rh.Class;
            }
        }

        #region IClassInfo Members

        /// <summary>
        /// Retrieves the path of the assembly.
        /// </summary>
        public string Path
        {
            get { return mPath; }
        }

        /// <summary>
        /// Retrieves the assembly name.  The assembly name does not include the 
        /// file extension.
        /// </summary>
        public string Assembly
        {
            get { return mAssembly; }
        }

        
        /// <summary>
        /// Retrieves the fully qualified name of the namespace that contains the class.
        /// </summary>
        public string Namespace
        {
            get { return mNamespace; }
        }

        /// <summary>
        /// Retrieves the class name.  The class name does not include the namespace prefix.
        /// </summary>
        public string Class
        {
            get { return mClass; }
        }

        /// <summary>
        /// Gives the fully qualified type name, for example "A.B" + '.' + "C" gives "A.B.C".
        /// </summary>
        public string Type
        {
            get { return mNamespace + '.' + mClass; }
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}|{1}.{2}", mAssembly, mNamespace, mClass);
        }

        /// <summary>
        /// The path is left out of the hash while Equals compares it; equal instances still share a
        /// hash, so this stays consistent.
        /// </summary>
        public override int GetHashCode()
        {
            // Plain concatenation, so ("ab","c") and ("a","bc") produce the same hash input; this
            // only causes collisions and does not change equality.
            StringBuilder str = new StringBuilder();
            str.Append(mAssembly);
            str.Append(mNamespace);
            str.Append(mClass);

            return str.ToString().GetHashCode();
        }


        public override bool Equals(object obj)
        {
            // Ignoring version until we decide how to 
            // use and resolve versions (probably should
            // install assemblies in GAC now that we are using
            // strong names.
            ClassInfo rh = obj as ClassInfo;
            // Only ClassInfo instances can be equal, and the comparison of all four fields is
            // ordinal and case-sensitive.
            if (rh != null)
                return (mPath.Equals(rh.Path) && mAssembly.Equals(rh.Assembly) && mNamespace.Equals(rh.Namespace) && mClass.Equals(rh.Class));
 
            return false;
        }

        #endregion

        string mPath;
        string mAssembly;
        string mNamespace;
        string mClass;
 

    }
}
