/*
 * A command that toggles the panel's dockable window. The registration functions record the class
 * in the commands category. OnCreate keeps the application from the hook. OnClick then uses that
 * application as a dockable-window manager, finds the window by its class GUID and flips its
 * visibility, so OnCreate must run first.
 */
namespace PrileNor.Services.Views.MainToolbar {
    using System;
    using System.Runtime.InteropServices;

    using ESRI.ArcGIS.ADF.BaseClasses;
    using ESRI.ArcGIS.ADF.CATIDs;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Framework;

    using Properties;

    /// <summary>
    /// The toolbar's command: shows the panel's dockable window, or hides it when it is shown.
    /// </summary>
    [Guid("8674ed4e-c3ac-44f7-84e7-1b2e2af15aa8")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("PrileNor.Services.Views.MainToolbar.MainToolbar")]
    public sealed class MainToolbar : BaseCommand {
        #region Class Factory Component Category Registration function

        [ComRegisterFunction]
        [ComVisible(false)]
        static void Reg(Type registerType) {
            // The key is the class's CLSID path: "{{{0}}}" puts braces around the GUID, giving
            // HKEY_CLASSES_ROOT\CLSID\{8674ed4e-c3ac-44f7-84e7-1b2e2af15aa8}.
            MxCommands.Register(String.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID));
        }
        [ComUnregisterFunction]
        [ComVisible(false)]
        static void Unreg(Type registerType) {
            MxCommands.Unregister(String.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID));
        }

        #endregion

        private IApplication m_application;

        public MainToolbar() {
            base.m_category = " ";
            base.m_caption = Settings.Default.AppName;
            base.m_message = Settings.Default.AppName;
            base.m_toolTip = Settings.Default.AppName;
            base.m_name = "PrileNor.Services.Views.MainToolbar.MainToolbar";
        }

        public override void OnCreate(object hook) {
            m_application = hook as IApplication;
            // OnClick casts m_application without a check, so the command is enabled only when the
            // hook is an IApplication.
            base.m_enabled = m_application != null;
        }

        public override void OnClick() {
            UID windowUID = new UIDClass();
            // The "B" format wraps the GUID in braces, which is the form the dockable window is
            // looked up by.
            windowUID.Value = typeof(PrileNorServicesDockableWindow).GUID.ToString("B");
            IDockableWindow window = ((IDockableWindowManager)m_application).GetDockableWindow(windowUID);
            window.Show(!window.IsVisible());
        }
    }
}
