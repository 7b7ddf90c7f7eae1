/*
 * Gives typed, read-only access to the application-scoped settings through one shared instance.
 * Each property looks up its value under its own name through the base indexer, and falls back to
 * its DefaultSettingValue when the config file has no entry. Every default here is a relative
 * folder or file name.
 */
namespace DBConverter.Properties
{
    /// <summary>
    /// Application settings, read from DBConverter.exe.config (applicationSettings). Folder
    /// settings end with a separator, as the code appends names to them.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that all threads share it safely; it is created once,
        /// when the class is first used.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        /// <summary>
        /// Every caller, such as ConvertTxtToExcel, goes through this one instance.
        /// </summary>
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Application-scoped settings have no setter, so changing one means editing the config
        /// file. Each key string must equal its property name, because the indexer finds the
        /// property under that name.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ExcelFiles/")]
        public string ExcelfileDir
        {
            get
            {
                // The indexer returns object; the cast matches the string type the property
                // declares.
                return ((string)(this["ExcelfileDir"]));
            }
        }

        /// <summary>
        /// ConvertTxtToExcel passes this as is to Workbooks.Add as the template of each new
        /// workbook.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("template/Default.xls")]
        public string Defexcelfilepath
        {
            get
            {
                return ((string)(this["Defexcelfilepath"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CampusData/")]
        public string CampusdataDir
        {
            get
            {
                return ((string)(this["CampusdataDir"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CHasDBS.txt")]
        public string CampusHasDBSpath
        {
            get
            {
                return ((string)(this["CampusHasDBSpath"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CHasVis.txt")]
        public string CampusHasVispath
        {
            get
            {
                return ((string)(this["CampusHasVispath"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Polymer.DBS")]
        public string PolymerDBSpath
        {
            get
            {
                return ((string)(this["PolymerDBSpath"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ThomasHasDBS.txt")]
        public string ThomasHasDBSpath
        {
            get
            {
                return ((string)(this["ThomasHasDBSpath"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ThomasData/")]
        public string ThomasdataDir
        {
            get
            {
                return ((string)(this["ThomasdataDir"]));
            }
        }

        /// <summary>
        /// Plain file names like this one have no folder part, unlike the Dir settings.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CVisFitted.txt")]
        public string CampusVisResultpath
        {
            get
            {
                return ((string)(this["CampusVisResultpath"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CampusVisData/")]
        public string CampusVisdataDir
        {
            get
            {
                return ((string)(this["CampusVisdataDir"]));
            }
        }
    }
}
