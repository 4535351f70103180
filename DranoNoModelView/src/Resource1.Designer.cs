namespace DranoNo.ModelView
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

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
                    resourceMan = new ResourceManager("DranoNo.ModelView.Resource1", typeof(Resource1).Assembly);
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

        internal static Bitmap Association { get { return GetBitmap("Association"); } }
        internal static Bitmap Publish { get { return GetBitmap("Publish"); } }
        internal static Bitmap ResetProperties { get { return GetBitmap("ResetProperties"); } }
        internal static Bitmap Comment { get { return GetBitmap("Comment"); } }
        internal static Bitmap Zoom_Normal { get { return GetBitmap("Zoom_Normal"); } }
        internal static Bitmap Zoom_In { get { return GetBitmap("Zoom_In"); } }
        internal static Bitmap Zoom_Out { get { return GetBitmap("Zoom_Out"); } }
        internal static Bitmap align_top { get { return GetBitmap("align_top"); } }
        internal static Bitmap align_vcenter { get { return GetBitmap("align_vcenter"); } }
        internal static Bitmap align_Bottom { get { return GetBitmap("align_Bottom"); } }
        internal static Bitmap align_left { get { return GetBitmap("align_left"); } }
        internal static Bitmap align_hcenter { get { return GetBitmap("align_hcenter"); } }
        internal static Bitmap align_right { get { return GetBitmap("align_right"); } }
        internal static string strDirtyFlag { get { return ResourceManager.GetString("strDirtyFlag", resourceCulture); } }
        internal static string strNewComment { get { return ResourceManager.GetString("strNewComment", resourceCulture); } }
        internal static string msgPrintError { get { return ResourceManager.GetString("msgPrintError", resourceCulture); } }
    }
}
