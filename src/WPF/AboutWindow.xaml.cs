/*
 * Shows a modal About dialog owned by the ArcGIS host window, with three labels for application
 * name, version and owner. The text comes from AppConfig in the parameterless constructor, or from
 * the caller in the four-argument one. Both constructors run the InteropHelper hook before
 * InitializeComponent. They then place the window over its owner and fill the labels, each step in
 * its own try block, so a failure in either step is silently ignored and the dialog still opens.
 * Link clicks open their targets through Process.Start.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;
using ESRI.ArcGIS.Framework;

namespace MilaTro.Engine.PrileNor.Services.WPF
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        private string _mApp;
        private string _mVersion;
        private string _mOwn;
        private string _mAppType;
        /// <summary>
        /// A partial method with no body here; if no implementing declaration exists, calls to it
        /// have no effect.
        /// </summary>
        static partial void InteropHelper(AboutWindow window);

        public AboutWindow()
        {
            InteropHelper(this);
            InitializeComponent();
            try
            {
                IApplication pApp = AppConfig.ArcGisApplication;
                // Wraps the host's native window handle so a Win32 window can own this WPF window,
                // which CenterOwner then uses for placement.
                IntPtr hWnd = new IntPtr(pApp.hWnd);
                WindowInteropHelper wih = new WindowInteropHelper(this) { Owner = hWnd };
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            catch
            {
            }
            try
            {
                _mApp = AppConfig.AppName;
                _mVersion = AppConfig.ServicessAppVersion;
                _mOwn = AppConfig.ServicessAppOwner;

                appNameLabel.Content = _mApp;
                versionLabel.Content = _mVersion;
                ownerLabel.Content = _mOwn;
            }
            catch
            {
            }
        }

        public AboutWindow(string appName, string version, string owner, string appType)
        {
            InteropHelper(this);
            InitializeComponent();
            try
            {
                IApplication pApp = AppConfig.ArcGisApplication;
                IntPtr hWnd = new IntPtr(pApp.hWnd);
                WindowInteropHelper wih = new WindowInteropHelper(this) { Owner = hWnd };
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            catch
            {
            }
            try
            {
                _mApp = appName;
                _mVersion = version;
                _mOwn = owner;
                _mAppType = appType;
                appNameLabel.Content = _mApp;
                versionLabel.Content = _mVersion;
                ownerLabel.Content = _mOwn;
            }
            catch
            {
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void AddressHyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Opens the address from AppConfig rather than the Uri carried by the event.
            Process.Start(AppConfig.PrileNorAddressUrl);
        }

        /// <summary>
        /// 显示关于窗口
        /// </summary>
        public static void ShowForm()
        {
            // ShowDialog blocks until the window closes, for example through the OK button.
            new AboutWindow().ShowDialog();
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.AbsoluteUri);
            // Marks the navigation request as handled so it is not routed further.
            e.Handled = true;
        }
    }

}
