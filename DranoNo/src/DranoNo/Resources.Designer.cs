namespace DranoNo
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
                    resourceMan = new ResourceManager("DranoNo.Resources", typeof(Resources).Assembly);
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

        internal static Bitmap AnalysisDoc { get { return GetBitmap("AnalysisDoc"); } }
        internal static string AnalysisDocTemplateId { get { return GetText("AnalysisDocTemplateId"); } }
        internal static string Brix { get { return GetText("Brix"); } }
        internal static string categoryDocInfo { get { return GetText("categoryDocInfo"); } }
        internal static string Connections { get { return GetText("Connections"); } }
        internal static string Core { get { return GetText("Core"); } }
        internal static string CrLn { get { return GetText("CrLn"); } }
        internal static Bitmap DatabaseSrc { get { return GetBitmap("DatabaseSrc"); } }
        internal static string defaultAnalysisDoc { get { return GetText("defaultAnalysisDoc"); } }
        internal static Bitmap DefaultBrix { get { return GetBitmap("DefaultBrix"); } }
        internal static string defaultEditorDoc { get { return GetText("defaultEditorDoc"); } }
        internal static string defaultModelDoc { get { return GetText("defaultModelDoc"); } }
        internal static string defaultReportDoc { get { return GetText("defaultReportDoc"); } }
        internal static string defaultWebDoc { get { return GetText("defaultWebDoc"); } }
        internal static string descAuthor { get { return GetText("descAuthor"); } }
        internal static string descFirm { get { return GetText("descFirm"); } }
        internal static string descPhone { get { return GetText("descPhone"); } }
        internal static string descVersion { get { return GetText("descVersion"); } }
        internal static string descWeb { get { return GetText("descWeb"); } }
        internal static string errDirectoryDoesNotExist { get { return GetText("errDirectoryDoesNotExist"); } }
        internal static string errFileDoesNotExist { get { return GetText("errFileDoesNotExist"); } }
        internal static string errInvalidEnum { get { return GetText("errInvalidEnum"); } }
        internal static string errInvalidEnumAt { get { return GetText("errInvalidEnumAt"); } }
        internal static string errInvalidExtension { get { return GetText("errInvalidExtension"); } }
        internal static string errInvalidUnits { get { return GetText("errInvalidUnits"); } }
        internal static string errTableFunctionLimits { get { return GetText("errTableFunctionLimits"); } }
        internal static string errTypeMismatch { get { return GetText("errTypeMismatch"); } }
        internal static string exArgumentOutOfRangeGreaterEqual { get { return GetText("exArgumentOutOfRangeGreaterEqual"); } }
        internal static string exArgumentRangeLessEqual { get { return GetText("exArgumentRangeLessEqual"); } }
        internal static Bitmap Excel { get { return GetBitmap("Excel"); } }
        internal static string exCriteriaMismatch { get { return GetText("exCriteriaMismatch"); } }
        internal static string exInvalidCriteria { get { return GetText("exInvalidCriteria"); } }
        internal static string exLoadBrixError { get { return GetText("exLoadBrixError"); } }
        internal static string exManagerNotFound { get { return GetText("exManagerNotFound"); } }
        internal static string exNoBinder { get { return GetText("exNoBinder"); } }
        internal static string exNullArgument { get { return GetText("exNullArgument"); } }
        internal static string exOpenFailed { get { return GetText("exOpenFailed"); } }
        internal static string exSaveFailed { get { return GetText("exSaveFailed"); } }
        internal static string exSecurityLevelMismatch { get { return GetText("exSecurityLevelMismatch"); } }
        internal static string extensionBrix { get { return GetText("extensionBrix"); } }
        internal static string extensionDocTemplate { get { return GetText("extensionDocTemplate"); } }
        internal static string extensionPalette { get { return GetText("extensionPalette"); } }
        internal static string extensionViewTemplate { get { return GetText("extensionViewTemplate"); } }
        internal static string FuncAvgBrixTemplateId { get { return GetText("FuncAvgBrixTemplateId"); } }
        internal static string FuncConnectionTemplateId { get { return GetText("FuncConnectionTemplateId"); } }
        internal static string FuncStdDevBrixTemplateId { get { return GetText("FuncStdDevBrixTemplateId"); } }
        internal static string FunctionBaseBrixTemplateId { get { return GetText("FunctionBaseBrixTemplateId"); } }
        internal static string FunctionsPaletteId { get { return GetText("FunctionsPaletteId"); } }
        internal static string idCommentBrix { get { return GetText("idCommentBrix"); } }
        internal static Bitmap ImgHasChildren { get { return GetBitmap("ImgHasChildren"); } }
        internal static string infoDescription { get { return GetText("infoDescription"); } }
        internal static string NonModelVariableBrixTemplateId { get { return GetText("NonModelVariableBrixTemplateId"); } }
        internal static string ObserverPaletteId { get { return GetText("ObserverPaletteId"); } }
        internal static string Palettes { get { return GetText("Palettes"); } }
        internal static string Properties { get { return GetText("Properties"); } }
        internal static string property { get { return GetText("property"); } }
        internal static string propertyAdapterActiveBinding { get { return GetText("propertyAdapterActiveBinding"); } }
        internal static string propertyAdapterBindInstances { get { return GetText("propertyAdapterBindInstances"); } }
        internal static string propertyAdapterBoundProperty { get { return GetText("propertyAdapterBoundProperty"); } }
        internal static string propertyAdapterDistribution { get { return GetText("propertyAdapterDistribution"); } }
        internal static string propertyAdapterInstances { get { return GetText("propertyAdapterInstances"); } }
        internal static string propertyAdapterNotes { get { return GetText("propertyAdapterNotes"); } }
        internal static string propertyAdapterNumSet { get { return GetText("propertyAdapterNumSet"); } }
        internal static string propertyAdapterStringSet { get { return GetText("propertyAdapterStringSet"); } }
        internal static string propertyAdapterTemplate { get { return GetText("propertyAdapterTemplate"); } }
        internal static string propertyAdapterValueDeltaHigh { get { return GetText("propertyAdapterValueDeltaHigh"); } }
        internal static string propertyAdapterValueDeltaLow { get { return GetText("propertyAdapterValueDeltaLow"); } }
        internal static string propertyAdapterValueStep { get { return GetText("propertyAdapterValueStep"); } }
        internal static string propertyAdapterVariableMode { get { return GetText("propertyAdapterVariableMode"); } }
        internal static string propertyAuthor { get { return GetText("propertyAuthor"); } }
        internal static string propertyBackground { get { return GetText("propertyBackground"); } }
        internal static string propertyConnectionStr { get { return GetText("propertyConnectionStr"); } }
        internal static string propertyCurrentVersion { get { return GetText("propertyCurrentVersion"); } }
        internal static string propertyDatabase { get { return GetText("propertyDatabase"); } }
        internal static string propertyDataSource { get { return GetText("propertyDataSource"); } }
        internal static string propertyDataSourceBindings { get { return GetText("propertyDataSourceBindings"); } }
        internal static string propertyDataSources { get { return GetText("propertyDataSources"); } }
        internal static string propertyDBPassword { get { return GetText("propertyDBPassword"); } }
        internal static string propertyDBUser { get { return GetText("propertyDBUser"); } }
        internal static string propertyDescription { get { return GetText("propertyDescription"); } }
        internal static string propertyExternalDataSrcs { get { return GetText("propertyExternalDataSrcs"); } }
        internal static string propertyExternalDataSrcsDesc { get { return GetText("propertyExternalDataSrcsDesc"); } }
        internal static string propertyFirm { get { return GetText("propertyFirm"); } }
        internal static string propertyFontBold { get { return GetText("propertyFontBold"); } }
        internal static string propertyFontItalic { get { return GetText("propertyFontItalic"); } }
        internal static string propertyFontName { get { return GetText("propertyFontName"); } }
        internal static string propertyFontSize { get { return GetText("propertyFontSize"); } }
        internal static string propertyImage { get { return GetText("propertyImage"); } }
        internal static string propertyIncrement { get { return GetText("propertyIncrement"); } }
        internal static string propertyLocation { get { return GetText("propertyLocation"); } }
        internal static string propertyName { get { return GetText("propertyName"); } }
        internal static string propertyPhone { get { return GetText("propertyPhone"); } }
        internal static string propertyServer { get { return GetText("propertyServer"); } }
        internal static string propertyShadow { get { return GetText("propertyShadow"); } }
        internal static string propertyText { get { return GetText("propertyText"); } }
        internal static string propertyTextColor { get { return GetText("propertyTextColor"); } }
        internal static string propertyTrustedConn { get { return GetText("propertyTrustedConn"); } }
        internal static string propertyType { get { return GetText("propertyType"); } }
        internal static string propertyUseHeaders { get { return GetText("propertyUseHeaders"); } }
        internal static string propertyVersion { get { return GetText("propertyVersion"); } }
        internal static string propertyWeb { get { return GetText("propertyWeb"); } }
        internal static string propertyWrapping { get { return GetText("propertyWrapping"); } }
        internal static string propertyWrapWidth { get { return GetText("propertyWrapWidth"); } }
        internal static string SetValueTemplateId { get { return GetText("SetValueTemplateId"); } }
        internal static Bitmap SimpleVariableBrix { get { return GetBitmap("SimpleVariableBrix"); } }
        internal static string strCompanyName { get { return GetText("strCompanyName"); } }
        internal static string strCompanyUrl { get { return GetText("strCompanyUrl"); } }
        internal static string strDefaultWebsite { get { return GetText("strDefaultWebsite"); } }
        internal static Bitmap Subscription { get { return GetBitmap("Subscription"); } }
        internal static string SubscriptionBaseBrixTemplateId { get { return GetText("SubscriptionBaseBrixTemplateId"); } }
        internal static string SubscriptionBrixTemplateId { get { return GetText("SubscriptionBrixTemplateId"); } }
        internal static Bitmap Template { get { return GetBitmap("Template"); } }
        internal static Bitmap TSubscription { get { return GetBitmap("TSubscription"); } }
        internal static string TSubscriptionBrixTemplateId { get { return GetText("TSubscriptionBrixTemplateId"); } }
        internal static Bitmap TVariableBrix { get { return GetBitmap("TVariableBrix"); } }
        internal static string TVariableBrixTemplateId { get { return GetText("TVariableBrixTemplateId"); } }
        internal static string txtBrixNameHelp { get { return GetText("txtBrixNameHelp"); } }
        internal static string txtComment { get { return GetText("txtComment"); } }
        internal static string txtCommentHelp { get { return GetText("txtCommentHelp"); } }
        internal static string txtTemplateHelp { get { return GetText("txtTemplateHelp"); } }
        internal static string validationNoRenvoDor { get { return GetText("validationNoRenvoDor"); } }
        internal static string validationNoRenvoDorDescription { get { return GetText("validationNoRenvoDorDescription"); } }
        internal static string validationRequiredBrixMissing { get { return GetText("validationRequiredBrixMissing"); } }
        internal static string VariableBaseBrixTemplateId { get { return GetText("VariableBaseBrixTemplateId"); } }
        internal static Bitmap VariableBrix { get { return GetBitmap("VariableBrix"); } }
        internal static string VariableBrixTemplateId { get { return GetText("VariableBrixTemplateId"); } }
        internal static string VariablePaletteId { get { return GetText("VariablePaletteId"); } }
        internal static Bitmap ViewTemplate { get { return GetBitmap("ViewTemplate"); } }
        internal static string warnLimits { get { return GetText("warnLimits"); } }
        internal static string warnMaxLengthExceeded { get { return GetText("warnMaxLengthExceeded"); } }
        internal static string warnOutOfBounds { get { return GetText("warnOutOfBounds"); } }
        internal static string warnOutOfBoundsAt { get { return GetText("warnOutOfBoundsAt"); } }
        internal static string warnStringLengthExceeded { get { return GetText("warnStringLengthExceeded"); } }
        internal static Bitmap WebDocLg { get { return GetBitmap("WebDocLg"); } }
        internal static Bitmap WebDocSm { get { return GetBitmap("WebDocSm"); } }
        internal static string WebDocTemplateId { get { return GetText("WebDocTemplateId"); } }
    }
}
