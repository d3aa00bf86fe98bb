/*
 * Holds settings for code running against an ArcGIS IApplication: the host handle, an application
 * descriptor, name, type, version and owner strings, and a set of request and address URLs. Each
 * value sits in a private static field behind a public static property with a private setter, so
 * Initialize is the only code that writes them. Callers must run Initialize before reading
 * anything, because until then every property returns null. A second call replaces all values,
 * including the context instance.
 */
using MilaTro.Engine.PrileNor.Services.Authentication.Application;
using ESRI.ArcGIS.Framework;

namespace MilaTro.Engine.PrileNor.Services
{
    public class AppConfig
    {
        /// <summary>
        /// The private constructor stops outside code from creating instances, so the only
        /// instances are the ones Initialize creates.
        /// </summary>
        private AppConfig()
        {
        }

        #region CurrenctAppContext
        /// <summary>
        /// Stays null until Initialize runs, and each call replaces it with a new instance. The
        /// class has no instance members, so this object holds no settings itself; all the data is
        /// in the static properties.
        /// </summary>
        private static AppConfig _CurrenctAppContext;
        public static AppConfig CurrenctAppContext
        {
            get { return AppConfig._CurrenctAppContext; }
            private set { AppConfig._CurrenctAppContext = value; }
        }
        #endregion

        #region ArcGisApplication
        /// <summary>
        /// Set from Initialize's m_application argument and kept as the same reference.
        /// </summary>
        private static IApplication _ArcGisApplication;
        public static IApplication ArcGisApplication
        {
            get { return AppConfig._ArcGisApplication; }
            private set { AppConfig._ArcGisApplication = value; }
        }
        #endregion

        #region ApplicationPrileNor
        /// <summary>
        /// Stores the caller's object by reference, so later changes to its appName or version are
        /// seen through this property.
        /// </summary>
        private static ApplicationPrileNor _ApplicationPrileNor;
        public static ApplicationPrileNor ApplicationPrileNor
        {
            get { return AppConfig._ApplicationPrileNor; }
            private set { AppConfig._ApplicationPrileNor = value; }
        }
        #endregion

        #region LoginAddressUrl
        /// <summary>
        /// Filled from the next-to-last Initialize argument, not in the order of these regions.
        /// </summary>
        private static string _LoginAddressUrl;
        public static string LoginAddressUrl
        {
            get { return AppConfig._LoginAddressUrl; }
            private set { AppConfig._LoginAddressUrl = value; }
        }
        #endregion

        #region ServicessAppType
        private static string _ServicessAppType;
        public static string ServicessAppType
        {
            get { return AppConfig._ServicessAppType; }
            private set { AppConfig._ServicessAppType = value; }
        }
        #endregion

        #region PrileNorAddressUrl
        /// <summary>
        /// Filled from the last Initialize argument.
        /// </summary>
        private static string _PrileNorAddressUrl;
        public static string PrileNorAddressUrl
        {
            get { return AppConfig._PrileNorAddressUrl; }
            private set { AppConfig._PrileNorAddressUrl = value; }
        } 
        #endregion

        #region AppName
        private static string _AppName;
        public static string AppName
        {
            get { return AppConfig._AppName; }
            private set { AppConfig._AppName = value; }
        }
        #endregion

        #region ServicessAppName
        private static string _ServicessAppName;
        public static string ServicessAppName
        {
            get { return AppConfig._ServicessAppName; }
            private set { AppConfig._ServicessAppName = value; }
        }
        #endregion

        #region ServicessAppVersion
        private static string _ServicessAppVersion;
        public static string ServicessAppVersion
        {
            get { return AppConfig._ServicessAppVersion; }
            private set { AppConfig._ServicessAppVersion = value; }
        }
        #endregion

        #region ServicessAppOwner
        private static string _ServicessAppOwner;
        public static string ServicessAppOwner
        {
            get { return AppConfig._ServicessAppOwner; }
            private set { AppConfig._ServicessAppOwner = value; }
        }
        #endregion

        #region AddressRequestUrl
        /// <summary>
        /// This and the other request URLs are stored exactly as passed, with no check, trimming or
        /// joining to a base address. An empty or malformed string is stored unchanged.
        /// </summary>
        private static string _AddressRequestUrl;
        public static string AddressRequestUrl
        {
            get { return AppConfig._AddressRequestUrl; }
            private set { AppConfig._AddressRequestUrl = value; }
        } 
        #endregion

        #region LandsRequestUrl
        private static string _LandsRequestUrl;
        public static string LandsRequestUrl
        {
            get { return AppConfig._LandsRequestUrl; }
            private set { AppConfig._LandsRequestUrl = value; }
        }
        #endregion

        #region NeighborRequestUrl
        private static string _NeighborRequestUrl;
        public static string NeighborRequestUrl
        {
            get { return AppConfig._NeighborRequestUrl; }
            private set { AppConfig._NeighborRequestUrl = value; }
        }
        #endregion

        #region ForestRequestUrl
        private static string _ForestRequestUrl;
        public static string ForestRequestUrl
        {
            get { return AppConfig._ForestRequestUrl; }
            private set { AppConfig._ForestRequestUrl = value; }
        }
        #endregion

        #region AuthenticationRequestUrl
        private static string _AuthenticationRequestUrl;
        public static string AuthenticationRequestUrl
        {
            get { return AppConfig._AuthenticationRequestUrl; }
            private set { AppConfig._AuthenticationRequestUrl = value; }
        }
        #endregion

        #region RegulationsRequestUrl
        private static string _RegulationsRequestUrl;
        public static string RegulationsRequestUrl
        {
            get { return AppConfig._RegulationsRequestUrl; }
            private set { AppConfig._RegulationsRequestUrl = value; }
        }
        #endregion

        #region IsConfirmRequestUrl
        private static string _IsConfirmRequestUrl;
        public static string IsConfirmRequestUrl
        {
            get { return AppConfig._IsConfirmRequestUrl; }
            private set { AppConfig._IsConfirmRequestUrl = value; }
        }
        #endregion

        #region ConfirmRequestUrl
        private static string _ConfirmRequestUrl;
        public static string ConfirmRequestUrl
        {
            get { return AppConfig._ConfirmRequestUrl; }
            private set { AppConfig._ConfirmRequestUrl = value; }
        }
        #endregion

        #region UserConfirmRegulationRequestUrl
        private static string _UserConfirmRegulationRequestUrl;
        public static string UserConfirmRegulationRequestUrl
        {
            get { return AppConfig._UserConfirmRegulationRequestUrl; }
            private set { AppConfig._UserConfirmRegulationRequestUrl = value; }
        }
        #endregion

        #region MapRequestUrl
        private static string _MapRequestUrl;
        public static string MapRequestUrl
        {
            get { return AppConfig._MapRequestUrl; }
            private set { AppConfig._MapRequestUrl = value; }
        }
        #endregion

        #region CommercialRequestUrl
        private static string _CommercialRequestUrl;
        public static string CommercialRequestUrl
        {
            get { return AppConfig._CommercialRequestUrl; }
            private set { AppConfig._CommercialRequestUrl = value; }
        }
        #endregion

        /// <summary>
        /// Most of the twenty arguments are strings passed by position. Swapping two of them still
        /// compiles and silently stores one URL under another property's name, so check the
        /// argument order at every call site.
        /// </summary>
        public static void Initialize(IApplication m_application, 
            ApplicationPrileNor _ApplicationPrileNor,
            string _AppName,
            string _ServicessAppType, string _ServicessAppName, string _ServicessAppVersion, string _ServicessAppOwner,
            string _AddressRequestUrl, string _LandsRequestUrl, string _NeighborRequestUrl, string _ForestRequestUrl, string _AuthenticationRequestUrl,
            string _RegulationsRequestUrl, string _IsConfirmRequestUrl, string _ConfirmRequestUrl, string _UserConfirmRegulationRequestUrl,
            string _MapRequestUrl, string _CommercialRequestUrl, string _LoginAddressUrl, string _PrileNorAddressUrl)
        {
            // A new context object is made on every call. Any reference a caller took from an
            // earlier call still points to the old instance.
            CurrenctAppContext = new AppConfig();
            ArcGisApplication = m_application;

            // The assignments below do not depend on each other, so their order has no effect.
            // After the call returns, readers see the full new set of values.
            ApplicationPrileNor = _ApplicationPrileNor;

            ServicessAppType = _ServicessAppType;
            // The parameter _AppName hides the static field of the same name inside this method.
            // The unqualified AppName on the left goes through the property setter. Writing
            // _AppName = _AppName would only assign the parameter to itself and leave the field
            // null.
            AppName = _AppName;

            ServicessAppName = _ServicessAppName;
            ServicessAppVersion = _ServicessAppVersion;
            ServicessAppOwner = _ServicessAppOwner;

            // Each URL parameter goes to the property with the matching name. A null argument
            // leaves that property null.
            AddressRequestUrl = _AddressRequestUrl;
            LandsRequestUrl = _LandsRequestUrl;
            NeighborRequestUrl = _NeighborRequestUrl;
            ForestRequestUrl = _ForestRequestUrl;
            AuthenticationRequestUrl = _AuthenticationRequestUrl;
            RegulationsRequestUrl = _RegulationsRequestUrl;
            IsConfirmRequestUrl = _IsConfirmRequestUrl;
            ConfirmRequestUrl = _ConfirmRequestUrl;
            UserConfirmRegulationRequestUrl = _UserConfirmRegulationRequestUrl;
            MapRequestUrl = _MapRequestUrl;
            CommercialRequestUrl = _CommercialRequestUrl;

            // The login and PrileNor address URLs are set last, matching their place at the end of
            // the parameter list.
            LoginAddressUrl = _LoginAddressUrl;
            PrileNorAddressUrl = _PrileNorAddressUrl;
        }
    }
}
