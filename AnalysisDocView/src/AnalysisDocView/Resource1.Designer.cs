namespace AnalysisDocView
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>The ribbon images of the analysis views (Resource1.resx).</summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resource1
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resource1()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("AnalysisDocView.Resource1", typeof(Resource1).Assembly);
                }
                return resourceMan;
            }
        }

        private static Bitmap GetBitmap(string name)
        {
            return (Bitmap)ResourceManager.GetObject(name, resourceCulture);
        }

        internal static Bitmap Chart { get { return GetBitmap("Chart"); } }
        internal static Bitmap Table { get { return GetBitmap("Table"); } }
        internal static Bitmap VSplit { get { return GetBitmap("VSplit"); } }
        internal static Bitmap Export { get { return GetBitmap("Export"); } }
    }
}
