/*
 * Makes an ArcMap extension, registered as a COM class, that sets up the shared services context
 * and AppConfig on Startup and then docks toolbars from background tasks. Startup starts
 * ShowToolbar after 5 seconds. ShowToolbar docks the services toolbar and, 5 seconds later, calls
 * ShowToolbar2, which restyles the main toolbar and may hide the first toolbar again. Both methods
 * retry on any failure until Shutdown clears m_activeApp. The State property moves between enabled
 * and disabled through ChangeState, and Load and Save only release the stream they are given.
 */
namespace PrileNor.Services {
    using System;
    using System.Linq;
    using System.Threading;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using ESRI.ArcGIS.ADF.CATIDs;

    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.SystemUI;

    using MilaTro.Engine.PrileNor.Services.Authentication.Application;
    using Properties;

    /// <summary>
    /// Summary description for PrileNorServicesExtension.
    /// </summary>
    [Guid("32564b8f-b41c-40b8-9de5-b93e8488f5f7")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("PrileNor.Services.PrileNorServicesExtension")]
    public class PrileNorServicesExtension : IExtension, IExtensionConfig, IPersistVariant {
        #region Class Factory Component Category Registration function

        [ComRegisterFunction]
        [ComVisible(false)]
        static void Reg(Type registerType) {
            // The doubled braces in the format string give literal braces, so the key ends in the
            // class GUID wrapped in braces. MxExtension.Register then files that class under the
            // ArcMap extension category.
            string regKeyPath = String.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID);
            MxExtension.Register(regKeyPath);
        }
        [ComUnregisterFunction]
        [ComVisible(false)]
        static void Unreg(Type registerType) {
            // Undoes Reg, building the same key path from the same GUID.
            string regKeyPath = String.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID);
            MxExtension.Unregister(regKeyPath);
        }

        #endregion

        #region Internal Member Variables
        /// <summary>
        /// Set in Startup and cleared in Shutdown. The retry handlers stop once it is null.
        /// </summary>
        private IApplication m_activeApp;
        /// <summary>
        /// Starts as 0, which the State setter treats as never set.
        /// </summary>
        private esriExtensionState m_state;
        #endregion

        #region Overriden Class Methods

        /// <summary>
        /// Part of IExtension
        /// </summary>
        public string Name {
            get {
                return Settings.Default.AppName;
            }
        }
        public void Shutdown() {
            m_activeApp = null;
        }
        public void Startup(ref object initializationData) {
            // Any initializationData that is not an IApplication leaves the extension unstarted,
            // and the extension is not enabled.
            m_activeApp = initializationData as IApplication;
            if(m_activeApp == null)
                return;

            State = esriExtensionState.esriESEnabled;

            // An existing context means setup already ran in this process, so this returns early
            // and schedules no toolbar work either.
            if(PrileNorServicesContext.CurrenctContext != null)
                return;

            PrileNorServicesContext.Initialize(m_activeApp);

            Settings.Default.Save();

            // AppConfig is set up only once, and from values that
            // PrileNorServicesContext.Initialize has just filled in, so it must come after that
            // call.
            if(MilaTro.Engine.PrileNor.Services.AppConfig.CurrenctAppContext == null) {
                MilaTro.Engine.PrileNor.Services.AppConfig.Initialize(
                    m_activeApp, PrileNorServicesContext.ApplicationPrileNor, PrileNorServicesContext.AppName,
                    PrileNorServicesContext.ServicessAppType, PrileNorServicesContext.ServicessAppName,
                    PrileNorServicesContext.ServicessAppVersion, PrileNorServicesContext.ServicessAppOwner,
                    PrileNorServicesContext.AddressRequestUrl, PrileNorServicesContext.LandsRequestUrl,
                    PrileNorServicesContext.NeighborRequestUrl, PrileNorServicesContext.ForestRequestUrl,
                    PrileNorServicesContext.AuthenticationRequestUrl, PrileNorServicesContext.RegulationsRequestUrl,
                    PrileNorServicesContext.IsConfirmRequestUrl, PrileNorServicesContext.ConfirmRequestUrl,
                    PrileNorServicesContext.UserConfirmRegulationRequestUrl, PrileNorServicesContext.MapRequestUrl,
                    PrileNorServicesContext.CommercialRequestUrl, PrileNorServicesContext.LoginAddressUrl,
                    PrileNorServicesContext.PrileNorAddressUrl
                    );
            }

            // Runs on a thread-pool task, so the 5-second wait does not block Startup.
            System.Threading.Tasks.Task.Factory.StartNew(() => {
                Thread.Sleep(5000);
                ShowToolbar();
            });
        }
        public void ShowToolbar() {
            try {
                var tbUID = new UIDClass();
                tbUID.Value = typeof(Views.PrileNorServicesToolbar).GUID.ToString("B");
                ICommandBars cmdBars = m_activeApp.Document.CommandBars;
                // Find can return null or fail while the host is loading. Either case throws, by
                // the time of the IsVisible call at the latest, and ends in the retry below.
                ICommandBar tb = cmdBars.Find(tbUID, false, false) as ICommandBar;
                // Visibility is read before docking and handed to ShowToolbar2, which decides from
                // it whether to hide the toolbar again.
                bool isVisible = tb.IsVisible();

                // On a first start the toolbar is docked at the top. Otherwise it is only shown.
                if(!Settings.Default.FirstStart) {
                    tb.Dock(esriDockFlags.esriDockShow, null);
                }
                else {
                    tb.Dock(esriDockFlags.esriDockTop, null);
                }

                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    Thread.Sleep(5000);
                    ShowToolbar2(tb, isVisible);
                });
            }
            catch {
                // Any failure, including a null toolbar from Find while the host is not ready,
                // retries after 1 second in a new task, so the stack does not grow. Once Shutdown
                // has cleared the application there is nothing to dock and the retries end.
                if(m_activeApp == null)
                    return;
                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    Thread.Sleep(1000);
                    ShowToolbar();
                });
            }
        }
        public void ShowToolbar2(ICommandBar toolbar, bool isVisible) {
            try {
                UID tbUID = new UIDClass();

                tbUID.Value = typeof(Views.MainToolbar.MainToolbar).GUID.ToString("B");

                ICommandBars cmdBars = m_activeApp.Document.CommandBars;
                // A null result makes the Style assignment throw, which leads to the retry.
                ICommandItem cmd = cmdBars.Find(tbUID, false, true);
                cmd.Style = esriCommandStyles.esriCommandStyleIconAndText;

                cmd.Refresh();

                // The non-short-circuit & gives the same result as && here. For example,
                // FirstStart false and isVisible false hide the toolbar that ShowToolbar just
                // showed. If FirstStart is true, it stays docked at the top.
                bool showToolbar = !Settings.Default.FirstStart & !isVisible;

                if(showToolbar) {
                    toolbar.Dock(esriDockFlags.esriDockHide, null);
                }
            }
            catch {
                // Same retry as in ShowToolbar, passing the original toolbar and visibility state
                // along.
                if(m_activeApp == null)
                    return;
                System.Threading.Tasks.Task.Factory.StartNew(() => {
                    Thread.Sleep(1000);
                    ShowToolbar2(toolbar, isVisible);
                });
            }
        }

        /// <summary>
        /// Part of IExtension
        /// </summary>
        public string Description {
            get {
                string[] appDesc = new string[] {
                        Settings.Default.AppName,
                        " ",
                        Settings.Default.ServicesAppVersion,
                        "\r\nCopyright ©  2017 ",
                        Settings.Default.ServicesAppOwner,
                        "\r\n\r\n"
                    };

                return String.Concat(appDesc);
            }
        }

        public string ProductName {
            get {
                return Settings.Default.AppName;
            }
        }

        public esriExtensionState State {
            get {
                return m_state;
            }
            set {
                // A repeat of the current state is ignored, except while the state is still 0, so
                // the first assignment always goes through.
                if(m_state != 0 && value == m_state)
                    return;

                if(value == esriExtensionState.esriESEnabled) {
                    // A COMException is thrown when trying to enable from Unavailable. A value of
                    // Unavailable matches neither branch and leaves m_state unchanged.
                    if(m_state == esriExtensionState.esriESUnavailable)
                        throw new COMException("Cannot enable extension");

                    // Tracing from the start: m_state 0 and value Enabled give ChangeState(true),
                    // so m_state becomes Enabled.
                    m_state = ChangeState(true);
                }
                else if(value == 0 || value == esriExtensionState.esriESDisabled) {
                    esriExtensionState extensionState = ChangeState(false);
                    // ChangeState(false) always returns Disabled, so this only writes when the
                    // state is not already Disabled.
                    if(extensionState != m_state)
                        m_state = extensionState;
                }
            }
        }

        /// <summary>
        /// Maps true to Enabled and false to Disabled. It never returns any other state.
        /// </summary>
        private esriExtensionState ChangeState(bool IsEnabled) {
            esriExtensionState extensionState;

            if(!IsEnabled)
                extensionState = esriExtensionState.esriESDisabled;
            else
                extensionState = esriExtensionState.esriESEnabled;

            return extensionState;
        }

        public UID ID {
            get {
                UID id = new UIDClass();

                // The "B" format gives the class GUID in braces, the same GUID used by the Guid
                // attribute and by Reg.
                id.Value = this.GetType().GUID.ToString("B");
                return id;
            }
        }
        public void Load(IVariantStream Stream) {
            // The stream's COM reference is released without reading anything, so the extension
            // restores no state.
            Marshal.ReleaseComObject(Stream);
        }

        public void Save(IVariantStream Stream) {
            // Nothing is written, and the stream is only released.
            Marshal.ReleaseComObject(Stream);
        }
        #endregion
    }
}
