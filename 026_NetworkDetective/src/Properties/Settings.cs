using System.Configuration;

namespace NetworkDetective.Properties
{
    /// <summary>The library's application settings (overridable in the program's .config file).</summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>The most memory, in MB, that fileconvert.exe may use for one document; 0 is no limit.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("250")]
        public int NetworkDetective_OfficeToText_MaxProcessSize_Mb
        {
            get { return (int)this["NetworkDetective_OfficeToText_MaxProcessSize_Mb"]; }
        }
    }
}
