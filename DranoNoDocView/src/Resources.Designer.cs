namespace DranoNoDocView
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("DranoNoDocView.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        private static Bitmap GetBitmap(string name)
        {
            return (Bitmap)ResourceManager.GetObject(name, resourceCulture);
        }

        internal static Bitmap Data_Storage_Blue { get { return GetBitmap("Data_Storage_Blue"); } }
        internal static string DotNetBarLicense { get { return ResourceManager.GetString("DotNetBarLicense", resourceCulture); } }
        internal static Bitmap NoPreview { get { return GetBitmap("NoPreview"); } }
        internal static Bitmap TestAll { get { return GetBitmap("TestAll"); } }
        internal static Bitmap TestSingle { get { return GetBitmap("TestSingle"); } }
    }
}
