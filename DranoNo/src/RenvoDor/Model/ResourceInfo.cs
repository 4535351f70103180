using System;

namespace RenvoDor.Model
{
    /// <summary>
    /// Names an image (or other resource) held in an add-in assembly: the assembly, found under
    /// Path, and the resource manager and resource name inside it.
    /// </summary>
    [Serializable]
    public sealed class ResourceInfo
    {
        private string mPath;
        private string mAssembly;
        private string mManager;
        private string mResource;

        /// <summary>
        /// Creates the information for a resource of an assembly in the program folder.
        /// </summary>
        public ResourceInfo(string assembly, string manager, string resource)
            : this(string.Empty, assembly, manager, resource)
        {
        }

        /// <summary>
        /// Creates the information for a resource of an assembly found under path.
        /// </summary>
        public ResourceInfo(string path, string assembly, string manager, string resource)
        {
            mPath = path;
            mAssembly = assembly;
            mManager = manager;
            mResource = resource;
        }

        /// <summary>
        /// Gets the folder of the assembly, relative to the program folder.
        /// </summary>
        public string Path
        {
            get { return mPath; }
        }

        /// <summary>
        /// Gets the assembly name.
        /// </summary>
        public string Assembly
        {
            get { return mAssembly; }
        }

        /// <summary>
        /// Gets the base name of the resource manager.
        /// </summary>
        public string ResourceManager
        {
            get { return mManager; }
        }

        /// <summary>
        /// Gets the resource name.
        /// </summary>
        public string Resource
        {
            get { return mResource; }
        }
    }
}
