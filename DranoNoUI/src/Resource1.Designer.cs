namespace DranoNoUI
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
                    resourceMan = new ResourceManager("DranoNoUI.Resource1", typeof(Resource1).Assembly);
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

        private static string GetText(string name)
        {
            return ResourceManager.GetString(name, resourceCulture);
        }

        internal static string defaultBrixMgr { get { return GetText("defaultBrixMgr"); } }
        internal static string defaultDocVwMgr { get { return GetText("defaultDocVwMgr"); } }
        internal static string defaultExtensionMgr { get { return GetText("defaultExtensionMgr"); } }
        internal static Bitmap DefaultPrinter { get { return GetBitmap("DefaultPrinter"); } }
        internal static string defaultProcessMgr { get { return GetText("defaultProcessMgr"); } }
        internal static Bitmap Document { get { return GetBitmap("Document"); } }
        internal static string DotNetBarLicense { get { return GetText("DotNetBarLicense"); } }
        internal static string exApplicationError { get { return GetText("exApplicationError"); } }
        internal static string exFatalUIError { get { return GetText("exFatalUIError"); } }
        internal static string exFileNotOpenTitle { get { return GetText("exFileNotOpenTitle"); } }
        internal static string exFileNotSavedTitle { get { return GetText("exFileNotSavedTitle"); } }
        internal static string exInitializationFailure { get { return GetText("exInitializationFailure"); } }
        internal static string exMissingComponent { get { return GetText("exMissingComponent"); } }
        internal static string exStackTrace { get { return GetText("exStackTrace"); } }
        internal static string exUIError { get { return GetText("exUIError"); } }
        internal static string fileLayoutConfig { get { return GetText("fileLayoutConfig"); } }
        internal static Bitmap FileNew { get { return GetBitmap("FileNew"); } }
        internal static string managerAssembly { get { return GetText("managerAssembly"); } }
        internal static string managerNamespace { get { return GetText("managerNamespace"); } }
        internal static string msgSaveFile { get { return GetText("msgSaveFile"); } }
        internal static string msgSaveFileTitle { get { return GetText("msgSaveFileTitle"); } }
        internal static Bitmap OpenExistingPlace { get { return GetBitmap("OpenExistingPlace"); } }
        internal static string panelComponents { get { return GetText("panelComponents"); } }
        internal static string panelExtensions { get { return GetText("panelExtensions"); } }
        internal static Bitmap Pinned { get { return GetBitmap("Pinned"); } }
        internal static Bitmap Printer { get { return GetBitmap("Printer"); } }
        internal static Bitmap redo { get { return GetBitmap("redo"); } }
        internal static Bitmap Splash { get { return GetBitmap("Splash"); } }
        internal static string strAddinExt { get { return GetText("strAddinExt"); } }
        internal static string strDranoNoDir { get { return GetText("strDranoNoDir"); } }
        internal static string strDranoNoPkgDir { get { return GetText("strDranoNoPkgDir"); } }
        internal static Bitmap undo { get { return GetBitmap("undo"); } }
        internal static Bitmap Unpinned { get { return GetBitmap("Unpinned"); } }
    }
}
