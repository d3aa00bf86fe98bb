/*
 * Built once and shared by every test class in the "services" collection, so those classes use one
 * application, one extension and one server. xUnit does not run them in parallel with each other,
 * which matters because AppConfig is shared state. The captured Start values are the only record
 * of what Startup set, because the second Initialize overwrites them. Dispose stops the server
 * after the collection's last test.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ArcMapUI;
using MilaTro.Engine.PrileNor.Services;
using MilaTro.Engine.PrileNor.Services.GetCoordTool;
using PrileNor.Services;
using PrileNor.Services.Views;
using PrileNor.Services.Views.MainToolbar;
using PrileNorServices;
using Xunit;

namespace PrileNor.Services.Tests
{
    /// <summary>
    /// Starts the add-in as ArcMap does (registration, then the extension's Startup with the
    /// application), keeps what Startup put into AppConfig, then points AppConfig at the services'
    /// stand-in, started in-process on a free port.
    /// </summary>
    public class ServicesFixture : IDisposable
    {
        public MxApplicationClass Application { get; } = new MxApplicationClass();
        public PrileNorServicesExtension Extension { get; } = new PrileNorServicesExtension();
        public ServicesServer Server { get; } = ServicesServer.Start();
        public string StartAddressRequestUrl { get; }
        public string StartCommercialRequestUrl { get; }
        public string StartServicessAppName { get; }

        public ServicesFixture()
        {
            // Each type must declare a non-public static method marked ComRegisterFunction, or
            // First throws. That method is called with the type as its argument.
            foreach (Type type in new[] { typeof(PrileNorServicesToolbar), typeof(MainToolbar), typeof(SelectorTool), typeof(PrileNorServicesDockableWindow) })
                type.GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
                    .First(m => m.IsDefined(typeof(ComRegisterFunctionAttribute))).Invoke(null, new object[] { type });

            // Startup takes its hook by ref, so the application is first put into an object local.
            object hook = Application;
            Extension.Startup(ref hook);
            StartAddressRequestUrl = AppConfig.AddressRequestUrl;
            StartCommercialRequestUrl = AppConfig.CommercialRequestUrl;
            StartServicessAppName = AppConfig.ServicessAppName;

            // Names, version, owner and the login and address URLs are passed back unchanged from
            // AppConfig. Only the request URLs change, each fetched from Server.Url under its key.
            AppConfig.Initialize(Application, PrileNorServicesContext.ApplicationPrileNor, AppConfig.AppName,
                AppConfig.ServicessAppType, AppConfig.ServicessAppName, AppConfig.ServicessAppVersion, AppConfig.ServicessAppOwner,
                Server.Url("AddressRequestUrl"), Server.Url("LandsRequestUrl"), Server.Url("NeighborRequestUrl"), Server.Url("ForestRequestUrl"),
                Server.Url("AuthenticationRequestUrl"), Server.Url("RegulationsRequestUrl"), Server.Url("IsConfirmRequestUrl"),
                Server.Url("ConfirmRequestUrl"), Server.Url("UserConfirmRegulationRequestUrl"), Server.Url("MapRequestUrl"),
                Server.Url("CommercialRequestUrl"), AppConfig.LoginAddressUrl, AppConfig.PrileNorAddressUrl);
        }

        public void Dispose() { Server.Stop(); }
    }

    [CollectionDefinition("services")]
    public class ServicesCollection : ICollectionFixture<ServicesFixture> { }
}
