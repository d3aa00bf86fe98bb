/*
 * A WPF window shows a bound list of regulations and, once the user ticks the confirmation box,
 * sends the list with the user's identity as one confirmation request. The constructor builds the
 * user record, and the accept handler attaches the list to it. The request's result is kept in a
 * flag that a caller reads through getRegulationConfirm, and a successful result closes the
 * window. A string dependency property can be read or written from any thread, and the window's
 * data context is a view model built from a TextBlock's text.
 */
using ESRI.ArcGIS.Display;
using NetTopologySuite.Geometries;
using MilaTro.Engine.PrileNor.Services.Authentication.Application;
using MilaTro.Engine.PrileNor.Services.Authentication.Regulations;
using MilaTro.Engine.PrileNor.Services.Search.GEO;
using MilaTro.Engine.PrileNor.Services.Search.Request.Authentication;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace MilaTro.Engine.PrileNor.Services.WPF
{
    /// <summary>
    /// Interaction logic for RegulationsUserControl.xaml
    /// </summary>

    public partial class RegulationsUserControl : Window
    {
        /// <summary>
        /// Built by the two-argument constructor from the user's identity fields; its regulation
        /// list is filled only when the user accepts.
        /// </summary>
        private UserRegulation userRegulation = null;
        /// <summary>
        /// Stays false until a confirmation request reports success, so a caller can check it after
        /// the window closes.
        /// </summary>
        private bool _confirm = false;
        public bool getRegulationConfirm()
        {
            return this._confirm;
        }
        public RegulationsUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the user's record, to which the accepted list is added, and shows the list.
        /// </summary>
        public RegulationsUserControl(ApplicationPrileNorUser user, BindingList<Regulation> regulations) : this()
        {
            userRegulation = new UserRegulation { userUUID = user.userUUID, appName = user.appName, version = user.version };
            // The accept handler casts ItemsSource back to BindingList<Regulation>, so the bound
            // collection must keep that type.
            lvDataBinding.ItemsSource = regulations;
        }

        /// <summary>
        /// Registered under the name NazwaAktWykKontroli with an empty-string default, and bindings
        /// use that registered name rather than the field name.
        /// </summary>
        public static readonly DependencyProperty WlNazwaAktWykKontroli =
           DependencyProperty.Register("NazwaAktWykKontroli", typeof(String), typeof(RegulationsUserControl), new PropertyMetadata(String.Empty));


        public string NazwaAktWykKontroli
        {
            get
            {
                // Dependency property values may only be touched on the window's dispatcher
                // thread, so calls from other threads read the value synchronously through
                // Dispatcher.Invoke.
                if (!this.Dispatcher.Thread.Equals(System.Threading.Thread.CurrentThread))
                {

                    return (string)this.Dispatcher.Invoke(new Func<RegulationsUserControl, string>(kontrolka => (String)kontrolka.GetValue(WlNazwaAktWykKontroli)), new object[] { this });
                }
                else
                    return (String)GetValue(WlNazwaAktWykKontroli);
            }
            set
            {
                if (!this.Dispatcher.Thread.Equals(System.Threading.Thread.CurrentThread))
                {

                    // Invoke blocks until the value has been set on the dispatcher thread.
                    this.Dispatcher.Invoke(new Action<RegulationsUserControl>(kontrolka => kontrolka.SetValue(WlNazwaAktWykKontroli, value)), new object[] { this });
                }
                else
                    SetValue(WlNazwaAktWykKontroli, value);
            }
        }

        private void buttonAkceptuj_Click(object sender, RoutedEventArgs e)
        {
            try
            {


                System.ComponentModel.BindingList<Regulation> bindingList = this.lvDataBinding.ItemsSource as System.ComponentModel.BindingList<Regulation>;
                // IsChecked is a nullable bool, so both an unchecked and an indeterminate box
                // count as not accepted.
                if (checkReg.IsChecked == true)
                {
                    RegulationsConfirmRequest reg = new RegulationsConfirmRequest();
                    userRegulation.regulation = bindingList.ToList();
                    reg.getJsonData(userRegulation);
                    // The request's success is stored in the flag and also decides whether to show
                    // the error or close the window.
                    this._confirm = reg.getData();
                    if (!reg.getData())
                    {
                        System.Windows.MessageBox.Show("Błąd", AppConfig.AppName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    }
                    else
                    {
                        // The window closes only on success, so after a failure it stays open for
                        // another attempt.
                        this.Close();
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("Wymagane zatwierdzenie regulaminu!");

                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the request, is shown with its message, and
                // the confirmation flag keeps its previous value.
                System.Windows.MessageBox.Show("Błąd" + ex.Message, AppConfig.AppName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
            }

        }
        private void docViewer_Navigating(object sender, NavigatingCancelEventArgs e)
        {
        }
        private void docViewer_Navigated(object sender, NavigationEventArgs e)
        {
            try
            {
                // The value is set through the thread-checking setter after each navigation, and
                // any exception is ignored.
                NazwaAktWykKontroli = "<h2>AAAAAAAAAAA<h2>";
            }
            catch { }
        }


        private void docViewer_LoadCompleted(object sender, NavigationEventArgs e)
        {
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void TextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            string text = (sender as TextBlock).Text;
            // Each load of the TextBlock creates a new view model holding its text and replaces
            // the window's DataContext with it.
            MainWindowViewModel data = new MainWindowViewModel();

            data.MyHtml = text;

            this.DataContext = data;
        }
    }
}
