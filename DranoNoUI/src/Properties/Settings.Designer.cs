namespace DranoNoUI.Properties
{
    using System.Configuration;
    using System.Collections.Specialized;
    using System.Drawing;

    /// <summary>
    /// The user settings of the workbench: style, recent files and places, disabled templates,
    /// extension settings and the add-in and brix folders.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int style
        {
            get { return (int)this["style"]; }
            set { this["style"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Black")]
        public Color color
        {
            get { return (Color)this["color"]; }
            set { this["color"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string qatLayout
        {
            get { return (string)this["qatLayout"]; }
            set { this["qatLayout"] = value; }
        }

        [UserScopedSetting]
        public StringCollection mruList
        {
            get { return (StringCollection)this["mruList"]; }
            set { this["mruList"] = value; }
        }

        [UserScopedSetting]
        public StringCollection mruPlaces
        {
            get { return (StringCollection)this["mruPlaces"]; }
            set { this["mruPlaces"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int mruCount
        {
            get { return (int)this["mruCount"]; }
            set { this["mruCount"] = value; }
        }

        [UserScopedSetting]
        public StringCollection templates
        {
            get { return (StringCollection)this["templates"]; }
            set { this["templates"] = value; }
        }

        [UserScopedSetting]
        public StringCollection extensionConfig
        {
            get { return (StringCollection)this["extensionConfig"]; }
            set { this["extensionConfig"] = value; }
        }

        [UserScopedSetting]
        public StringCollection userAddins
        {
            get { return (StringCollection)this["userAddins"]; }
            set { this["userAddins"] = value; }
        }

        [UserScopedSetting]
        public StringCollection brixLocations
        {
            get { return (StringCollection)this["brixLocations"]; }
            set { this["brixLocations"] = value; }
        }

        [UserScopedSetting]
        public StringCollection userBrixLocations
        {
            get { return (StringCollection)this["userBrixLocations"]; }
            set { this["userBrixLocations"] = value; }
        }

        [UserScopedSetting]
        public StringCollection userBrixFiles
        {
            get { return (StringCollection)this["userBrixFiles"]; }
            set { this["userBrixFiles"] = value; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("support@dranono.com")]
        public string supportEmail
        {
            get { return (string)this["supportEmail"]; }
        }
    }
}
