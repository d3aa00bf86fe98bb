/*
 * A login window that appears over the ArcGIS application window. It takes a user name and
 * password and sends them to an authentication request. On success it logs the user into the
 * browser control, adds maps to the services form and asks the user to confirm any required
 * regulations. Saved credentials are loaded from application settings and written back or erased
 * depending on the zapamietaj checkbox. The static Instance keeps one window at a time, and
 * Window_Closed resets it so the next access builds a new window.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ESRI.ArcGIS.Framework;
using MilaTro.Engine.PrileNor.Services.Authentication;
using MilaTro.Engine.PrileNor.Services.Authentication.Regulations;
using MilaTro.Engine.PrileNor.Services.Search;
using MilaTro.Engine.PrileNor.Services.Search.Request.Authentication;
using System.Diagnostics;

namespace MilaTro.Engine.PrileNor.Services.WPF
{
    /// <summary>
    ///     Logika interakcji dla klasy AuthenticationUserControl.xaml
    /// </summary>
    public partial class AuthenticationUserControl : Window
    {
        /// <summary>
        /// Copied into ApplicationPrileNorUser on a successful login; stays null when the
        /// parameterless constructor is used.
        /// </summary>
        private string _appName;
        private string _version;

        public AuthenticationUserControl()
        {
            InitializeComponent();
            // Sets the ArcGIS main window as the native owner so the dialog centres over it; any
            // failure is swallowed and the window simply opens without an owner.
            try
            {
                var app = AppConfig.ArcGisApplication;
                var helper = new System.Windows.Interop.WindowInteropHelper(this);
                helper.Owner = new System.IntPtr(app.hWnd);
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Used by Instance with the configured application name and version.
        /// </summary>
        public AuthenticationUserControl(string appName, string version)
        {
            InitializeComponent();
            _appName = appName;
            _version = version;
            try
            {
                var app = AppConfig.ArcGisApplication;
                var helper = new System.Windows.Interop.WindowInteropHelper(this);
                helper.Owner = new System.IntPtr(app.hWnd);
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            catch
            {
            }

            try
            {
                // Restores credentials saved by an earlier login; if DeSerialize returns null, an
                // empty AutorizationInfo is used instead.
                if (string.IsNullOrEmpty(Properties.Settings.Default.PrileNorUser) == false)
                {
                    PrileNorUser =
                        AutorizationInfo.DeSerialize(Properties.Settings.Default.PrileNorUser) ?? new AutorizationInfo();
                    txtUzytkownik.Text = PrileNorUser.User;
                    txtHaslo.Password = PrileNorUser.Password;
                    // With both fields already filled, focusing the login button lets the user
                    // submit straight away.
                    buttonZaloguj.Focus();
                }
                // Covers the case where nothing was saved, so PrileNorUser is set before a login
                // attempt writes to it.
                if (PrileNorUser == null)
                {
                    PrileNorUser = new AutorizationInfo();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Holds the credentials of the last attempt with filled fields; it is what gets serialized
        /// into settings when the checkbox is ticked.
        /// </summary>
        public AutorizationInfo PrileNorUser { get; private set; }

        private static AuthenticationUserControl _control;

        public static AuthenticationUserControl Instance
        {
            // Created lazily; because Window_Closed nulls _control, a closed window is not handed
            // out again.
            get { return _control ?? (_control = new AuthenticationUserControl(AppConfig.ServicessAppName, AppConfig.ServicessAppVersion)); }
        }

        private void buttonZamknij_Click(object sender, RoutedEventArgs args)
        {
            Close();
        }

        /// <summary>
        /// Zarejestruj przycisk kliknięty
        /// </summary>
        private void buttonZarejestruj_Click(object sender, RoutedEventArgs args)
        {
            var url = AppConfig.LoginAddressUrl;
            // Opens the configured address through the shell, so the system's default handler for
            // it is used.
            var processStartInfo = new ProcessStartInfo(url);
            System.Diagnostics.Process.Start(processStartInfo);
        }

        private void SetLoginParam(string user, string password)
        {
            txtUzytkownik.Text = user;
            txtHaslo.Password = password;
        }


        private void buttonZaloguj_Click(object sender, RoutedEventArgs args)
        {
            Cursor = Cursors.Wait;
            try
            {
            var noUser = string.IsNullOrEmpty(txtUzytkownik.Text);
            var noPassword = string.IsNullOrEmpty(txtHaslo.Password);
            // Both fields must be non-empty; otherwise only the prompt at the end is shown.
            if (!noUser && !noPassword)
            {
                PrileNorUser.User = txtUzytkownik.Text;
                PrileNorUser.Password = txtHaslo.Password;
                var req = new AuthenticationRequest();
                var param = new AuthenticationParam();
                param.username = txtUzytkownik.Text;
                param.password = txtHaslo.Password;
                req.getJsonData(param);
                // The service reports success as the string "true"; any other value shows the
                // service's message instead.
                if (req.getResult().Equals("true"))
                {
                    var applicationUser = new Authentication.Application.ApplicationPrileNorUser
                                       {userUUID = req.getUuid(), appName = _appName, version = _version};

                    // The browser login and map loading run before the regulations check, so they
                    // happen whatever the user answers there.
                    var webSite = WebBrowserControl.Instance;

                    webSite.LogIn(applicationUser);

                    var form = PrileNorServicesForm.Instance;
                    form.addMaps();

                    var reqRegulation = new RegulationsIsConfirmRequest();
                    reqRegulation.getJsonData(applicationUser);
                    var regulations = reqRegulation.getRegulation();
                    var result = true;
                    // The dialog only appears when at least one returned regulation is required;
                    // otherwise result stays true and login completes.
                    if (regulations.Count > 0)
                    {
                        if (regulations.Any(x => x.required == true))
                        {
                            var regCtrl = new RegulationsUserControl(applicationUser, regulations);
                            regCtrl.Owner = this;
                            regCtrl.WindowStartupLocation = WindowStartupLocation.CenterOwner; 
                            regCtrl.ShowDialog();
                            result = regCtrl.getRegulationConfirm();
                            // Toggling Topmost brings this window back to the front after the
                            // modal regulations dialog closes.
                            Activate();
                            Topmost = true;
                            Topmost = false;
                            Focus();
                        }
                    }
                    if (result)
                    {
                        // Credentials are persisted only after a fully successful login with the
                        // checkbox ticked.
                        if (zapamietaj != null && zapamietaj.IsChecked == true)
                        {
                            Properties.Settings.Default.PrileNorUser = AutorizationInfo.Serialize(PrileNorUser);
                            Properties.Settings.Default.Save();
                        }
                        // Close raises Window_Closed, which keeps the saved settings because the
                        // checkbox is still ticked.
                        form.UserLogged = true;
                        Close();
                    }
                    else
                    {
                        MessageBox.Show("Użytkownik nie zaakceptował regulaminów!",
                                        AppConfig.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                else
                {
                    MessageBox.Show("Message: " + req.getMessage(),
                                    AppConfig.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            else
            {
                MessageBox.Show("Prosimy uzupełnić dane do logowania!",
                                AppConfig.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            }
    catch (Exception e)
           {
               // Any exception from the requests or forms is shown as a message, and the window
               // stays open for another try.
               MessageBox.Show("Błąd!\n" + e.Message,
                                AppConfig.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
           }
            finally
            {
                // Runs on every path, so the wait cursor never outlives the handler.
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Formularz zamknięty.
        /// </summary>
        private void Window_Closed(object sender, System.EventArgs args)
        {
            // Clears the shared instance. When the checkbox is not ticked, it also erases stored
            // credentials, so closing with it unchecked forgets an earlier saved login.
            _control = null;
            if (zapamietaj == null || zapamietaj.IsChecked != true)
            {
                Properties.Settings.Default.PrileNorUser = "";
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Naciśnięto przycisk Enter.
        /// </summary>
        private void txtHaslo_KeyDown(object sender, KeyEventArgs args)
        {            
            if (args.Key != Key.Return) return;
            // Enter in the password box runs the same login path; the handler does not use its
            // sender or arguments, so nulls are fine.
            buttonZaloguj_Click(null, null);
        }
    }
}
