/*
 * Checks that the extension's Startup filled the context and AppConfig and that the toolbar is
 * docked and styled. It also checks extension state changes and the name and description taken
 * from settings. Commands are looked up in the application's command bars by the GUID of their
 * class.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using MilaTro.Engine.PrileNor.Services;
using PrileNor.Services.Views;
using PrileNor.Services.Views.MainToolbar;
using Xunit;

namespace PrileNor.Services.Tests
{
    [Collection("services")]
    public class StartTests
    {
        /// <summary>
        /// The shared fixture. Tests read from it the application, the started extension and the
        /// AppConfig values saved before the fixture replaced them.
        /// </summary>
        readonly ServicesFixture services;
        public StartTests(ServicesFixture services) { this.services = services; }

        /// <summary>
        /// The "B" format writes the GUID inside braces.
        /// </summary>
        ICommandItem Find(System.Type type) =>
            services.Application.Document.CommandBars.Find(new UIDClass { Value = type.GUID.ToString("B") }, false, false);

        [Fact]
        public void StartupFillsTheContextAndAppConfigAndTheToolbarIsDockedAndStyled()
        {
            Assert.Equal(esriExtensionState.esriESEnabled, services.Extension.State);
            Assert.Same(services.Application, PrileNorServicesContext.CurrenctContext.ArcGisApplication);
            // Compares against the saved values, since AppConfig itself now holds the local
            // server's URLs.
            Assert.Equal(PrileNorServicesContext.AddressRequestUrl, services.StartAddressRequestUrl);
            Assert.Equal(PrileNorServicesContext.CommercialRequestUrl, services.StartCommercialRequestUrl);
            Assert.Equal(PrileNorServicesContext.ServicessAppName, services.StartServicessAppName);
            Assert.Equal("PrileNor Usługi", AppConfig.AppName);

            services.Extension.ShowToolbar();
            var toolbar = (CommandBarClass)Find(typeof(PrileNorServicesToolbar));
            Assert.Equal(esriDockFlags.esriDockTop, toolbar.DockState);

            // Passes the toolbar's current visibility. Afterwards the main toolbar command shows
            // icon and text, and the toolbar stays visible.
            services.Extension.ShowToolbar2(toolbar, toolbar.IsVisible());
            Assert.Equal(esriCommandStyles.esriCommandStyleIconAndText, Find(typeof(MainToolbar)).Style);
            Assert.True(toolbar.IsVisible());

            // Once the extension has shut down there is no toolbar to dock: the retries end.
            var stopped = new PrileNorServicesExtension();
            object hook = services.Application;
            stopped.Startup(ref hook);
            stopped.Shutdown();
            // Wait returns false if the call is still running after five seconds, so these
            // assertions fail if the call keeps retrying on a stopped extension.
            Assert.True(System.Threading.Tasks.Task.Run(stopped.ShowToolbar).Wait(5000));
            Assert.True(System.Threading.Tasks.Task.Run(() => stopped.ShowToolbar2(toolbar, true)).Wait(5000));
        }

        [Fact]
        public void StateIsEnabledAndDisabledAndAnUnavailableExtensionCannotBeEnabled()
        {
            var extension = new PrileNorServicesExtension();
            extension.State = esriExtensionState.esriESEnabled;
            Assert.Equal(esriExtensionState.esriESEnabled, extension.State);
            extension.State = esriExtensionState.esriESDisabled;
            Assert.Equal(esriExtensionState.esriESDisabled, extension.State);

            // Reflection sets the private m_state field straight to unavailable, without going
            // through the State setter.
            typeof(PrileNorServicesExtension).GetField("m_state", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(extension, esriExtensionState.esriESUnavailable);
            // From the unavailable state, enabling is refused with a COMException.
            Assert.Throws<COMException>(() => extension.State = esriExtensionState.esriESEnabled);
        }

        [Fact]
        public void NameAndDescriptionComeFromTheSettings()
        {
            var extension = new PrileNorServicesExtension();
            Assert.Equal("PrileNor Usługi", extension.Name);
            Assert.Equal("PrileNor Usługi 1.0.0\r\nCopyright ©  2017 MilaTro\r\n\r\n", extension.Description);
        }
    }
}
