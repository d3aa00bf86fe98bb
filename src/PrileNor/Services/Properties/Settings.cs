/*
 * Holds the add-in's settings in the one shared Default instance, each read through the indexer by
 * its key. A value missing from the configuration falls back to the text in its
 * DefaultSettingValue attribute. The four application-scoped strings can only be read, while the
 * user-scoped flag can also be written.
 */
namespace PrileNor.Services.Properties {
    
    
    /// <summary>
    /// The add-in's names and version, read by the extension and PrileNorServicesContext.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the single instance, so access through Default from several threads
        /// is synchronized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The toolbar's caption, its command's caption, message and tooltip, and the dockable
        /// window's caption all read this name.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PrileNor Usługi")]
        public string AppName {
            get {
                return ((string)(this["AppName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PrileNor.Services")]
        public string ServicesAppName {
            get {
                return ((string)(this["ServicesAppName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.0.0")]
        public string ServicesAppVersion {
            get {
                return ((string)(this["ServicesAppVersion"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MilaTro")]
        public string ServicesAppOwner {
            get {
                return ((string)(this["ServicesAppOwner"]));
            }
        }
        
        /// <summary>
        /// Setting it changes only the value in memory until Save is called on the instance;
        /// without a saved value it reads True.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FirstStart {
            get {
                return ((bool)(this["FirstStart"]));
            }
            set {
                this["FirstStart"] = value;
            }
        }
    }
}
