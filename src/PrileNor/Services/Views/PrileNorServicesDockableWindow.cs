/*
 * Defines the panel's dockable window. When the host calls OnCreate, the window gives the
 * application to the shared WPF panel and to the shared web page control, then lays both out
 * inside itself. The WPF panel sits in an ElementHost. Both come from Instance properties, so
 * every window created shares the same panel and page. ChildHWND hands the host this control's
 * window handle to place in the dock.
 */
namespace PrileNor.Services.Views {
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;

    using ESRI.ArcGIS.ADF.CATIDs;
    using ESRI.ArcGIS.Framework;

    using MilaTro.Engine.PrileNor.Services.Search;
    using MilaTro.Engine.PrileNor.Services.WPF;
    using Properties;

    /// <summary>
    /// The dockable window of the panel: the WPF panel with the commercial page below it.
    /// </summary>
    [Guid("55f9fcaf-dff7-4628-a33d-abb530bbda56")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("PrileNor.Services.Views.PrileNorServicesDockableWindow")]
    public class PrileNorServicesDockableWindow : UserControl, IDockableWindowDef {
        #region Class Factory Component Category Registration function

        [ComRegisterFunction]
        [ComVisible(false)]
        static void Reg(Type registerType) {
            // Recording the class in the dockable-windows category is what lets the host find this
            // window definition by its GUID.
            MxDockableWindows.Register(String.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID));
        }
        [ComUnregisterFunction]
        [ComVisible(false)]
        static void Unreg(Type registerType) {
            MxDockableWindows.Unregister(String.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID));
        }

        #endregion

        private IApplication m_application;

        public PrileNorServicesDockableWindow() {
            Name = "PrileNorServicesDockableWindow";
        }

        /// <summary>
        /// Hands the application to the panel and to the commercial page, and lays both out.
        /// </summary>
        public void OnCreate(object hook) {
            m_application = hook as IApplication;

            PrileNorServicesForm panel = PrileNorServicesForm.Instance;
            panel.m_application = m_application;
            // The about window's ShowForm is passed as the action the panel runs when asked for
            // its about window.
            panel.setShowAboutAction(AboutWindow.ShowForm);

            WebBrowserControl webSite = WebBrowserControl.Instance;
            webSite.setApplication(m_application);
            webSite.Dock = DockStyle.Bottom;

            // WinForms docks the last-added control first, so the bottom-docked page takes its
            // strip before the fill-docked host takes the rest; swapping the two Add calls would
            // let the host cover the page's area.
            Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = panel });
            Controls.Add(webSite);
        }

        public void OnDestroy() {
            // Only this window's reference is dropped; the shared panel and page keep the
            // application they were given.
            m_application = null;
        }

        public string Caption => Settings.Default.AppName;

        /// <summary>
        /// Reading Handle creates the control's native window if it has none yet.
        /// </summary>
        public int ChildHWND => Handle.ToInt32();

        public object UserData => null;
    }
}
