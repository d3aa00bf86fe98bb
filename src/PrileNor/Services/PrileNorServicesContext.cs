/*
 * Holds process-wide settings for the services layer: one context instance that keeps the host
 * ArcGIS application, plus static properties that return fixed service endpoints and values from
 * the project settings. CurrenctContext stays null until Initialize runs, so any code that reads
 * ArcGisApplication through it depends on Initialize being called first. The static constructor
 * points DllConfig at a path beside this assembly, and DllConfigRead opens the configuration for
 * that path to look up app settings. ApplicationPrileNor combines the settings-backed name and
 * version into a new object each time it is read.
 */
using ESRI.ArcGIS.Framework;
using MilaTro.Engine.PrileNor.Services.Authentication.Application;
using System.IO;

namespace PrileNor.Services
{
    public class PrileNorServicesContext
    {
        /// <summary>
        /// Only this class can assign it, so Initialize is the one place it changes.
        /// </summary>
        public static PrileNorServicesContext CurrenctContext { get; private set; }

        private IApplication _application = null;

        #region params


        #region Public params
        /// <summary>
        /// Each call builds a fresh context and stores the application on it, so a repeated call
        /// discards the previous instance; references taken earlier still point at the old context
        /// and its application.
        /// </summary>
        public static void Initialize(IApplication application)
        {
            CurrenctContext = new PrileNorServicesContext();
            CurrenctContext.ArcGisApplication = application;
        }

        private static string _dllConfig;
        public static string DllConfig
        {
            get
            {
                return _dllConfig;
            }
            set
            {
                _dllConfig = value;
            }
        }

        /// <summary>
        /// A new object is built on every get, so changes made to one returned instance never show
        /// up in later reads.
        /// </summary>
        public static ApplicationPrileNor ApplicationPrileNor
        {
            get
            {
                ApplicationPrileNor app = new ApplicationPrileNor();
                app.appName = PrileNorServicesContext.ServicessAppName;
                app.version = PrileNorServicesContext.ServicessAppVersion;
                return app;
            }
        }

        /// <summary>
        /// Fixed in code, unlike the name, version and owner, which come from the settings below.
        /// </summary>
        public static string ServicessAppType
        {
            get
            {
                return "test";
            }
        }

        public static string LoginAddressUrl
        {
            get
            {
                return "https://prilenor.example/login?utm_source=arcgis&utm_medium=link/";
            }
        }

        public static string PrileNorAddressUrl
        {
            get
            {
                return "https://prilenor.example/?utm_source=arcgis&utm_medium=link/";
            }
        }

        /// <summary>
        /// Private, so Initialize is the only way an instance comes into existence.
        /// </summary>
        private PrileNorServicesContext()
        {
        }

        /// <summary>
        /// Runs once, before the first static member is used, so DllConfig already has a value when
        /// DllConfigRead needs it. For an assembly loaded from folder bin, DllConfig becomes
        /// bin\PrileNor.Services.dll.
        /// </summary>
        static PrileNorServicesContext()
        {
            DllConfig = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\PrileNor.Services.dll";

        }



        /// <summary>
        /// OpenExeConfiguration with a path reads the file named after that path with .config
        /// appended, so setting DllConfig first changes which file is read. If the key is absent,
        /// the indexer yields null and reading Value throws.
        /// </summary>
        private static string DllConfigRead(object key)
        {
            System.Configuration.Configuration config =
                System.Configuration.ConfigurationManager.OpenExeConfiguration(_dllConfig);
            return config.AppSettings.Settings[key as string].Value;
        }

        /// <summary>
        /// The setter is private and is only assigned in Initialize.
        /// </summary>
        public IApplication ArcGisApplication
        {
            get { return _application; }
            private set { _application = value; }
        }

        #endregion

        #region Private params


        /// <summary>
        /// Read from the generated settings defaults on every access, so a changed setting shows up
        /// on the next read.
        /// </summary>
        public static string AppName
        {
            get { return Properties.Settings.Default.AppName; }
        }

        public static string ServicessAppName
        {
            get { return Properties.Settings.Default.ServicesAppName; }
        }

        public static string ServicessAppVersion
        {
            get
            {
                return Properties.Settings.Default.ServicesAppVersion;
            }
        }

        public static string ServicessAppOwner
        {
            get { return Properties.Settings.Default.ServicesAppOwner; }
        }

        /// <summary>
        /// The endpoints from here on are constants in code rather than settings, so changing one
        /// means rebuilding the assembly.
        /// </summary>
        public static string AddressRequestUrl
        {
            get
            {
                return "https://search.address.services.prilenor.example/";
            }
        }


        public static string LandsRequestUrl
        {
            get
            {
                return "https://search.lands.services.prilenor.example/";
            }
        }

        public static string NeighborRequestUrl
        {
            get
            {
                return "https://neighbor.lands.services.prilenor.example/";
            }
        }


        public static string ForestRequestUrl
        {
            get
            {
                return "https://search.forest.services.prilenor.example";
            }
        }

        public static string AuthenticationRequestUrl
        {
            get
            {
                return "https://auth.prilenor.example/services/authentication/";
            }
        }

        public static string RegulationsRequestUrl
        {
            get
            {
                return "https://auth.prilenor.example/services/regulations/";
            }
        }

        public static string IsConfirmRequestUrl
        {
            get
            {
                return "https://auth.prilenor.example/services/regulations/isconfirm/";
            }
        }

        public static string ConfirmRequestUrl
        {
            get
            {
                return "https://auth.prilenor.example/services/regulations/confirm/";
            }
        }


        public static string UserConfirmRegulationRequestUrl
        {
            get
            {
                return "https://auth.prilenor.example/services/regulations/userconfirmregulation/";
            }
        }


        /*************** Map Layer Info *****************************/
        public static string MapRequestUrl
        {
            get
            {
                return "https://serviceinfo.maplayer.param.services.prilenor.example/";
            }
        }

        /*************** Commercial *****************************/
        public static string CommercialRequestUrl
        {
            get
            {
                return "https://create-website.commercial.services.prilenor.example";
            }
        }

        #endregion


        #endregion

        public static void EncryptSettings()
        {
        }

    }
}
