using System.Runtime.CompilerServices;
namespace MilaTro.Engine.PrileNor.Services.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Settings()
        {
            defaultInstance =
                ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        }

        public static Settings Default {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string PrileNorUser {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ((string)(this["PrileNorUser"]));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                this["PrileNorUser"] = value;
            }
        }
    }
}
