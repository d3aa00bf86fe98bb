/*
 * Code-behind for a WPF user control hosted in ArcMap. It runs text searches for addresses, land
 * parcels or forest addresses, lists the results, and draws the picked result as a temporary
 * feature layer before zooming to it. It also fetches the WMTS map services granted to the
 * application, builds an ArcGIS layer for each one, and adds or removes those layers as the user
 * toggles entries in a map list. One shared instance, obtained through Instance, holds the host
 * application, the extent and centre captured for the last search, the text typed for each search
 * category and the prepared map layers. m_application must be assigned before any search or map
 * handler runs, because these handlers reach the map document through it.
 */
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using MilaTro.Engine.PrileNor.Services.Helpers;
using MilaTro.Engine.PrileNor.Services.Search.Request;
using MilaTro.Engine.PrileNor.Services.Search.Request.Address;
using MilaTro.Engine.PrileNor.Services.Search.Request.Forest;
using MilaTro.Engine.PrileNor.Services.Search.Request.Lands;
using MilaTro.Engine.PrileNor.Services.Search.Request.Maps;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.GISClient;
using MilaTro.Engine.PrileNor.Services.Search;
namespace MilaTro.Engine.PrileNor.Services.WPF
{
    public partial class PrileNorServicesForm : UserControl
	{
		/// <summary>
		/// Host application; handlers cast its Document to IMxDocument to reach the active view and
		/// focus map.
		/// </summary>
		public IApplication m_application = null;	
		/// <summary>
		/// Creates the temporary workspace on first use and then reuses it, so every result layer
		/// built by showResult goes into the same workspace.
		/// </summary>
		public IWorkspace WorkspaceTMP 
		{
			get 
			{
				if(tempWorkspace == null)
				{
                    tempWorkspace = Helper.createTempWorkspace();
                }
				return tempWorkspace;
			}
		}
        //================================================================================
        private IEnvelope? currentExtent = null;
        /// <summary>
        /// Midpoint of currentExtent, computed by ZoomInCenter and sent with the extent in every
        /// SearchData.
        /// </summary>
        private IPoint? centerPoint = null;
        /// <summary>
        /// Map spatial reference captured when a search runs; showResult builds result layers with
        /// it, so results use the reference from the latest search.
        /// </summary>
        private ISpatialReference? spatialReference = null;
        /// <summary>
        /// Backing field for WorkspaceTMP; it stays null until that property is first read.
        /// </summary>
        private IWorkspace? tempWorkspace;

        //===========================PrileNorUser============================================
        private static PrileNorServicesForm? instance = null;
        /// <summary>
        /// Text the user last typed under the land category, saved and restored by rad_Checked when
        /// the category changes.
        /// </summary>
        private string? landText = null;
        /// <summary>
        /// Saved text for the address category.
        /// </summary>
        private string? addressText = null;
        /// <summary>
        /// Saved text for the forest category.
        /// </summary>
        private string? forestText = null;
        /// <summary>
        /// Name of the radio whose text is currently in the search box; rad_Checked saves the box
        /// under this name before switching.
        /// </summary>
        private string? selectedRadioName = null;
        /// <summary>
        /// Backing dependency property for UserLogged, registered under the name "UserLogged" with
        /// false as its default.
        /// </summary>
        public static readonly DependencyProperty WlUserLogged = DependencyProperty.Register("UserLogged", typeof(bool), typeof(PrileNorServicesForm), new PropertyMetadata(false));
        /// <summary>
        /// Creates the single form on first access and assigns it to instance before calling
        /// LostFocus2, which reads instance, so the empty box shows the placeholder for the radio
        /// checked at start.
        /// </summary>
        public static PrileNorServicesForm Instance
        {
            get
            {
                // The null check and creation are not locked, so this getter assumes access from
                // the UI thread.
                if (instance == null)
                {
                    // The constructor is private, so this getter is the only place a form is
                    // created.
                    instance = new PrileNorServicesForm();
                    // Puts up the grey placeholder text right after construction.
                    instance.LostFocus2();
                }
                return instance;
            }
        }

        //================================================================================
        public ICommandItem? lastTool = null;
        /// <summary>
        /// Last response of the map-list request; the list handlers look up a MapDataResponse in it
        /// by its Display object, and clearMaps resets it to null.
        /// </summary>
        private WebsiteResult<List<MapDataResponse>>? mapsResult = null;
        /// <summary>
        /// Layer built for each map response; clearMaps deletes from the map any layer found among
        /// these values.
        /// </summary>
        private Dictionary<MapDataResponse, ILayer> mapLayers;
        /// <summary>
        /// Responses whose WMTS connection or layer setup threw in addMaps; listViewMap_Checked
        /// refuses to add these.
        /// </summary>
        private List<MapDataResponse> unavailableMaps;
        /// <summary>
        /// True after listViewMap_Unchecked removed a layer without error; while it is true,
        /// checking a map keeps the current extent instead of resetting it.
        /// </summary>
        private bool mapLayerRemoved;
        /// <summary>
        /// Callback run when image1 is clicked; supplied by setShowAboutAction.
        /// </summary>
        private Action? showAboutAction = null;
        /// <summary>
        /// Acts on the shared Instance rather than on this, so it reaches the singleton from any
        /// reference.
        /// </summary>
        public void checkSelector(bool p)
        {
            Instance.selector.IsChecked = p;
        }
        //================================================================================     
        private PrileNorServicesForm()
		{
            this.currentExtent = null;
            this.centerPoint = null;
            this.landText = null;
            this.addressText = null;
            this.forestText = null;
            // Starts at rad2, so the first category switch saves the box text as land text.
            this.selectedRadioName = "rad2";
            this.lastTool = null;
            this.mapsResult = null;
            this.mapLayers = new Dictionary<MapDataResponse, ILayer>();
            this.unavailableMaps = new List<MapDataResponse>();
            this.mapLayerRemoved = false;
			// Builds the XAML tree after the fields are set; radio Checked events raised during
			// this call already find the dictionaries and lists created.
			InitializeComponent();
        }

        /// <summary>
        /// Wraps the dependency property and marshals reads and writes onto the dispatcher thread
        /// when called from another thread.
        /// </summary>
        public bool UserLogged
        {
            get
            {
                // Comparing managed thread ids decides whether Dispatcher.Invoke is needed to
                // touch the dependency property.
                if (Dispatcher.Thread.ManagedThreadId != Thread.CurrentThread.ManagedThreadId)
                {
                    // Invoke blocks until the dispatcher has read the value, so the caller still
                    // gets a synchronous bool.
                    return (bool)Dispatcher.Invoke(new Func<PrileNorServicesForm, bool>(x => (bool)x.GetValue(WlUserLogged)), this);
                }
                return (bool)GetValue(WlUserLogged);
            }
            set
            {
                // The tabs and the button panel are enabled only while a user is logged in;
                // buttonPanel_MouseLeftButtonDown relies on the disabled tabs to detect the
                // logged-out state.
                tabControl1.IsEnabled = value;
                buttonPanel.IsEnabled = value;
                // On logout the search box and all three saved category texts are cleared.
                if (!value)
                {
                    this.addressText = null;
                    // Chained assignment: forestText, then landText, then the box text all receive
                    // null.
                    this.textBlock1.Text = this.landText = this.forestText = null;
                }
                if (Dispatcher.Thread.ManagedThreadId != Thread.CurrentThread.ManagedThreadId)
                {
                    Dispatcher.Invoke(new Action<PrileNorServicesForm>(x => x.SetValue(WlUserLogged, value)), this);
                }
                else
                {
                    SetValue(WlUserLogged, value);
                }
            }
        }

        /// <summary>
        /// If the box shows one of the placeholder texts, empties it and switches to black so
        /// typing starts from an empty box.
        /// </summary>
        private void tabWyszukaj_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                string text = textBlock1.Text;
                // A fresh placeholder dictionary is built each call; ContainsValue tells
                // placeholder text apart from typed text.
                if (this.getWhiteLabelRadioButton().ContainsValue(text))
                {
                    this.textBlock1.Text = "";
                    instance.textBlock1.Foreground = new SolidColorBrush(Colors.Black);
                }
            }
            catch (Exception ex) { MessageBox.Show("Błąd get focus: " + ex.Message, AppConfig.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation); };
        }

        private void tabWyszukaj_LostFocus2(object sender, RoutedEventArgs e)
        {
            this.LostFocus2();
        }
        /// <summary>
        /// Shows the grey placeholder for the checked category when the box is blank. Otherwise it
        /// makes the text black, first clearing it if it is a placeholder. For example, with rad1
        /// checked and an empty box, the box shows "Wpisz szukany adres" in grey.
        /// </summary>
        public void LostFocus2()
        {
            try
            {
                // Reads through instance, so the shared form's box is tested even when called on
                // another reference.
                string text = instance.textBlock1.Text;
                if (!string.IsNullOrWhiteSpace(text))
                {
                    if (this.getWhiteLabelRadioButton().ContainsValue(text))
                        textBlock1.Text = "";
                    textBlock1.Foreground = new SolidColorBrush(Colors.Black);
                }
                else
                {
                    Dictionary<RadioButton, string> labels = instance.getWhiteLabelRadioButton();
                    // Radios are tested in the order rad1, rad2, rad3, and the first checked one
                    // supplies the placeholder; with none checked the box stays blank.
                    if (instance.rad1.IsChecked.Value)
                    {
                        instance.textBlock1.Foreground = new SolidColorBrush(Colors.Gray);
                        instance.textBlock1.Text = labels[instance.rad1];
                    }
                    else if (instance.rad2.IsChecked.Value)
                    {
                        instance.textBlock1.Foreground = new SolidColorBrush(Colors.Gray);
                        instance.textBlock1.Text = labels[instance.rad2];
                    }
                    else if (instance.rad3.IsChecked.Value)
                    {
                        instance.textBlock1.Foreground = new SolidColorBrush(Colors.Gray);
                        instance.textBlock1.Text = labels[instance.rad3];
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show("Błąd lost focus: " + ex.Message, AppConfig.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation); }

        }

        /// <summary>
        /// Swaps the search text when the category changes: the box is saved under the previous
        /// radio name and the text saved for the new radio is restored. For example, switching from
        /// rad2 to rad1 with "123/4" typed stores it in landText and shows addressText.
        /// </summary>
        private void rad_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire while InitializeComponent is still building the tree, before
            // textBlock1 exists; then only the selector part runs.
            if (this.textBlock1 != null)
            {
                RadioButton radio = sender as RadioButton;
                string radioName = this.selectedRadioName;
                if (radioName != null)
                {
                    if (radioName == "rad1") this.addressText = this.textBlock1.Text;
                    else if (radioName == "rad2") this.landText = this.textBlock1.Text;
                    else if (radioName == "rad3") this.forestText = this.textBlock1.Text;
                }
                // Recorded before the restore so the next switch saves under the correct name.
                this.selectedRadioName = radio.Name;
                radioName = radio.Name;
                if (radioName == "rad1") this.textBlock1.Text = this.addressText;
                else if (radioName == "rad2") this.textBlock1.Text = this.landText;
                else if (radioName == "rad3") this.textBlock1.Text = this.forestText;
                else this.textBlock1.Text = null;
                // Results from the previous category are dropped by binding an empty list.
                this.lvDataBinding.ItemsSource = new List<Land>();
                // Focus goes through the box and ends on the radio, so keyboard focus rests on the
                // radio that was just checked.
                Keyboard.Focus(this.textBlock1);
                this.textBlock1.Focus();
                radio.Focus();
            }
            // Changing category turns off the map selector toggle.
            if (this.selector != null)
            {
                this.selector.IsChecked = false;
            }
        }

        /// <summary>
        /// Handles both toggle states. When checked, it finds the selector tool's command by the
        /// GUID of SelectorTool, remembers the current tool and activates the selector. When
        /// unchecked, it restores the remembered tool.
        /// </summary>
        private void selector_Checked(object sender, RoutedEventArgs e)
        {
            if ((sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked == true)
            {
                try
                {
                    UID uid = new UIDClass();
                    // The "B" format yields the GUID in braces, the form the UID value takes here.
                    uid.Value = typeof(GetCoordTool.SelectorTool).GUID.ToString("B");
                    ICommandItem commandItem = this.m_application.Document.CommandBars.Find(uid, false, false);
                    // Saved so the unchecked branch can give the user back the tool they had
                    // before.
                    this.lastTool = this.m_application.CurrentTool;
                    this.m_application.CurrentTool = commandItem;
                }
                catch { };
            }
            else
            {
                // Restores lastTool, which is null when the selector was never activated.
                this.m_application.CurrentTool = lastTool;
            }
        }

        /// <summary>
        /// Runs the search for the checked category with the box text, the current view extent and
        /// its centre, and binds the results to the list; an empty box shows a prompt instead.
        /// </summary>
        private void search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.textBlock1.Text))
                {
                    // Captures the current extent and centre that SearchData sends with the query.
                    this.ZoomInCenter(this.m_application);
                    IActiveView activeView = (this.m_application.Document as IMxDocument).ActiveView;
                    // A map without a spatial reference gets the one from
                    // Helper.makeSDESpatialReference2180, assigned to both the field and the map
                    // so later result layers and the map agree.
                    this.spatialReference = activeView.FocusMap.SpatialReference;
                    if (this.spatialReference == null)
                    {
                        this.spatialReference = Helper.makeSDESpatialReference2180();
                        activeView.FocusMap.SpatialReference = this.spatialReference;
                    }
                    if (this.rad1 != null && this.rad1.IsChecked == true)
                    {
                        AddressRequest requestObject = new AddressRequest();
                        SearchData searchData = new SearchData(this.textBlock1.Text, this.currentExtent, this.centerPoint, this.spatialReference);
                        // The serialized search data is sent first; getResult then returns the
                        // parsed items, and a null result ends up as an empty list.
                        requestObject.getJsonData(searchData.getSearchData());
                        IEnumerable<Address> result = requestObject.getResult();
                        List<Address> list = new List<Address>();
                        if (result != null)
                        {
                            foreach (Address address in result)
                            {
                                list.Add(address);
                            }
                        }
                        // Binding a new list replaces any previous results.
                        this.lvDataBinding.ItemsSource = list;
                    }
                    if (this.rad2 != null && this.rad2.IsChecked == true)
                    {
                        LandRequest requestObject = new LandRequest();
                        SearchData searchData = new SearchData(this.textBlock1.Text, this.currentExtent, this.centerPoint, this.spatialReference);
                        requestObject.getJsonData(searchData.getSearchData());
                        IEnumerable<Land> result = requestObject.getResult();
                        List<Land> list = new List<Land>();
                        if (result != null)
                        {
                            foreach (Land land in result)
                            {
                                list.Add(land);
                            }
                        }
                        this.lvDataBinding.ItemsSource = list;
                    }
                    if (this.rad3 != null && this.rad3.IsChecked == true)
                    {
                        ForestRequest requestObject = new ForestRequest();
                        SearchData searchData = new SearchData(this.textBlock1.Text, this.currentExtent, this.centerPoint, this.spatialReference);
                        requestObject.getJsonData(searchData.getSearchData());
                        IEnumerable<ForestLand> result = requestObject.getResult();
                        List<ForestLand> list = new List<ForestLand>();
                        if (result != null)
                        {
                            foreach (ForestLand forestLand in result)
                            {
                                list.Add(forestLand);
                            }
                        }
                        this.lvDataBinding.ItemsSource = list;
                    }
                }
                else
                {
                    MessageBox.Show("Wpisz kryterium wyszukiwania", AppConfig.AppName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex) { MessageBox.Show("Błąd: \n" + ex.Message, AppConfig.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation); }
        }

        /// <summary>
        /// A mouse release over the list selects and draws the item under the pointer.
        /// </summary>
        private void lvDataBinding_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            this.lvDataBinding_Select(sender, e);
        }

        /// <summary>
        /// Enter draws the focused list item.
        /// </summary>
        private void lvDataBinding_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.lvDataBinding_Select(sender, e);
            }
        }

        /// <summary>
        /// Down arrow in the search box moves focus into the results and selects the first one,
        /// when there are results.
        /// </summary>
        private void textBlock1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down && this.lvDataBinding.Items.Count > 0)
            {
                this.lvDataBinding.SelectedIndex = 0;
                this.lvDataBinding.Focus();
            }
        }

        /// <summary>
        /// ContainerFromElement walks from the clicked or focused element up to its ListBoxItem;
        /// input outside any item gives null and nothing is drawn.
        /// </summary>
        private void lvDataBinding_Select(object sender, InputEventArgs e)
        {
            try
            {
                ListBoxItem item = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
                if (item != null)
                {
                    this.showResult(item);
                }
            }
            catch (Exception ex) { MessageBox.Show("Błąd: \n" + ex.Message, AppConfig.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation); }
        }

        /// <summary>
        /// Builds a one-feature temporary layer for the chosen address, parcel or forest item,
        /// refreshes the view and zooms to the feature. Addresses also get a fixed scale by point
        /// type: city 20000, street 5000, point 2000; any other type leaves scale at 0 and only the
        /// envelope zoom applies.
        /// </summary>
        private void showResult(ListBoxItem item)
        {
            // The wait cursor is reset in the finally block even when layer creation throws; the
            // exception still reaches the caller's catch.
            this.Cursor = Cursors.Wait;
            try
            {
                double scale = 0;
                IFeatureLayer featureLayer = null;
                if (item.Content is Address)
                {
                    // createFeatureLayer takes a list, so the single result is wrapped in a
                    // one-element BindingList.
                    BindingList<Address> addresses = new BindingList<Address>();
                    Address address = (Address)item.Content;
                    // The point type selects the map scale applied after the zoom.
                    switch (address.point.type)
                    {
                        case "city":
                            scale = 20000;
                            break;
                        case "street":
                            scale = 5000;
                            break;
                        case "point":
                            scale = 2000;
                            break;
                    }
                    addresses.Add((Address)item.Content);
                    featureLayer = Helper.createFeatureLayer(m_application, WorkspaceTMP, spatialReference, "Adres", addresses, esriGeometryType.esriGeometryPoint, false);
                }
                if (item.Content is Land)
                {
                    BindingList<Land> lands = new BindingList<Land>();
                    lands.Add((Land)item.Content);
                    featureLayer = Helper.createFeatureLayer(m_application, WorkspaceTMP, spatialReference, "Działka", lands, esriGeometryType.esriGeometryPolygon, false);
                }
                if (item.Content is ForestLand)
                {
                    BindingList<ForestLand> forestLands = new BindingList<ForestLand>();
                    forestLands.Add((ForestLand)item.Content);
                    featureLayer = Helper.createFeatureLayer(m_application, WorkspaceTMP, spatialReference, "Adres leśny", forestLands, esriGeometryType.esriGeometryPolygon, false);
                }
                (m_application.Document as IMxDocument).ActiveView.Refresh();
                (m_application.Document as IMxDocument).ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography, null, null);
                if (featureLayer != null)
                {
                    IActiveView mapView = (m_application.Document as IMxDocument).FocusMap as IActiveView;
                    try
                    {
                        // A point feature has a zero-width envelope, so each flat axis is padded
                        // by 100 map units per side and then doubled around its centre. For a
                        // point at X 500000: 499900 to 500100, then 499800 to 500200 after Expand.
                        IEnvelope envelope = featureLayer.AreaOfInterest.Envelope;
                        if (envelope.XMax == envelope.XMin)
                        {
                            envelope.XMax = envelope.XMax + 100;
                            envelope.XMin = envelope.XMin - 100;
                        }
                        if (envelope.YMax == envelope.YMin)
                        {
                            envelope.YMax = envelope.YMax + 100;
                            envelope.YMin = envelope.YMin - 100;
                        }
                        // With asRatio true, Expand scales width and height by 2 around the
                        // centre.
                        envelope.Expand(2, 2, true);
                        mapView.Extent = envelope;
                    }
                    catch (Exception) { }
                    // Applied after the extent, so for addresses the fixed scale replaces the zoom
                    // level that the padded envelope gave.
                    if (scale != 0)
                    {
                        IMap map = (m_application.Document as IMxDocument).FocusMap;
                        map.MapScale = scale;
                    }
                    (m_application.Document as IMxDocument).ActiveView.Refresh();
                    (m_application.Document as IMxDocument).ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography, null, null);
                }
            }
            finally
            {
                // Restores the arrow cursor whatever happened above.
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Does not zoom. It records the active view extent and stores its midpoint in centerPoint.
        /// For example, XMin 0 and XMax 100 give X = 100 - 100/2 = 50. For an empty extent the new
        /// point keeps unset coordinates.
        /// </summary>
        public void ZoomInCenter(IApplication application)
        {
            IMxDocument document = application.Document as IMxDocument;
            IActiveView activeView = document.ActiveView;
            this.currentExtent = activeView.Extent;
            this.centerPoint = new PointClass();
            // The point is tagged with the spatial reference held at this moment, which is the one
            // from the previous search.
            this.centerPoint.SpatialReference = this.spatialReference;
            if (!this.currentExtent.IsEmpty)
            {
                this.centerPoint.X = this.currentExtent.XMax - (this.currentExtent.XMax - this.currentExtent.XMin) / 2;
                this.centerPoint.Y = this.currentExtent.YMax - (this.currentExtent.YMax - this.currentExtent.YMin) / 2;
            }
        }

        /// <summary>
        /// Starts the login flow of the shared WebBrowserControl when the form finishes loading.
        /// </summary>
        private void PrileNorServicesForm_Loaded(object sender, RoutedEventArgs e)
        {
            WebBrowserControl.Instance.LogIn(null);
        }

        /// <summary>
        /// Live search run on every key release in the box: it clears the selector, repeats the
        /// search of search_Click and also shows the request URL and the serialized search data in
        /// textBlock2 and textBlock3. After Enter it also draws the first result.
        /// </summary>
        private void textBlock1_KeyUp(object sender, KeyEventArgs e)
        {

            try
            {
                // Typing turns off the map selector toggle.
                if (this.selector != null)
                {
                    this.selector.IsChecked = false;
                }
                if (!string.IsNullOrEmpty(this.textBlock1.Text))
                {
                    this.ZoomInCenter(this.m_application);
                    IActiveView activeView = (this.m_application.Document as IMxDocument).ActiveView;
                    this.spatialReference = activeView.FocusMap.SpatialReference;
                    if (this.spatialReference == null)
                    {
                        this.spatialReference = Helper.makeSDESpatialReference2180();
                        activeView.FocusMap.SpatialReference = this.spatialReference;
                    }
                    if (this.rad1 != null && this.rad1.IsChecked == true)
                    {
                        AddressRequest requestObject = new AddressRequest();
                        SearchData searchData = new SearchData(this.textBlock1.Text, this.currentExtent, this.centerPoint, this.spatialReference);
                        // Request URL and query text are displayed before the request is sent, so
                        // they stay visible even when the request throws.
                        this.textBlock2.Text = requestObject.url;
                        this.textBlock3.Text = searchData.getSearchData();
                        requestObject.getJsonData(searchData.getSearchData());
                        IEnumerable<Address> result = requestObject.getResult();
                        List<Address> list = new List<Address>();
                        if (result != null)
                        {
                            foreach (Address address in result)
                            {
                                list.Add(address);
                            }
                            this.lvDataBinding.ItemsSource = list;
                        }
                        else
                        {
                            this.lvDataBinding.ItemsSource = list;
                        }
                    }
                    if (this.rad2 != null && this.rad2.IsChecked == true)
                    {
                        LandRequest requestObject = new LandRequest();
                        SearchData searchData = new SearchData(this.textBlock1.Text, this.currentExtent, this.centerPoint, this.spatialReference);
                        this.textBlock2.Text = requestObject.url;
                        this.textBlock3.Text = searchData.getSearchData();
                        requestObject.getJsonData(searchData.getSearchData());
                        IEnumerable<Land> result = requestObject.getResult();
                        List<Land> list = new List<Land>();
                        if (result != null)
                        {
                            foreach (Land land in result)
                            {
                                list.Add(land);
                            }
                            this.lvDataBinding.ItemsSource = list;
                        }
                        else
                        {
                            this.lvDataBinding.ItemsSource = list;
                        }
                    }
                    if (this.rad3 != null && this.rad3.IsChecked == true)
                    {
                        ForestRequest requestObject = new ForestRequest();
                        SearchData searchData = new SearchData(this.textBlock1.Text, this.currentExtent, this.centerPoint, this.spatialReference);
                        this.textBlock2.Text = requestObject.url;
                        this.textBlock3.Text = searchData.getSearchData();
                        requestObject.getJsonData(searchData.getSearchData());
                        IEnumerable<ForestLand> result = requestObject.getResult();
                        List<ForestLand> list = new List<ForestLand>();
                        if (result != null)
                        {
                            foreach (ForestLand forestLand in result)
                            {
                                list.Add(forestLand);
                            }
                            this.lvDataBinding.ItemsSource = list;
                        }
                        else
                        {
                            this.lvDataBinding.ItemsSource = list;
                        }
                    }
                }
                // Enter works on whatever list is bound after the search above, including results
                // from an earlier key release.
                if (e.Key == Key.Return)
                {
                    if (this.lvDataBinding.Items.Count > 0)
                    {
                        this.lvDataBinding.SelectedIndex = 0;
                        this.lvDataBinding.Focus();
                        // showResult reads only Content, so a detached ListBoxItem wrapping the
                        // selected data item is enough.
                        ListBoxItem item = new ListBoxItem();
                        item.Content = lvDataBinding.SelectedItem;
                        this.showResult(item);
                        // Selection and focus are set again after drawing so the user can keep
                        // moving through the results with the keyboard.
                        this.lvDataBinding.SelectedIndex = 0;
                        this.lvDataBinding.Focus();
                    }
                }

            }
            catch (Exception ex) { MessageBox.Show("Błąd: \n" + ex.Message, AppConfig.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation); }


        }


        /// <summary>
        /// Reloads the map services. It removes earlier map layers, requests the maps available to
        /// the application and sorts them by display order. For each one it opens the WMTS
        /// capabilities with that map's credentials, builds a layer for the matching layer
        /// description, and lists every map's display entry. A failure for one map marks it
        /// unavailable without stopping the others.
        /// </summary>
        public void addMaps()
        {
            try
            {
                clearMaps();
                MapRequest request;
                try
                {
                    request = new MapRequest();
                    // The request body is a one-field JSON object: {"appName" :"<appName>"}.
                    string query = "{";
                    query = query + "\"appName\" :\"" + AppConfig.ApplicationPrileNor.appName + "\"";
                    query = query + "}";
                    request.Request(query);
                    mapsResult = request.getResponse();
                }
                catch
                {
                    // Any failure of the request becomes one message, shown by the outer catch.
                    throw new Exception("Problem z pobraniem dostępnych map dla użytkownika. Spróbuj się wylogować i ponownie zalogować.");
                }
                if (mapsResult == null || mapsResult.data == null || mapsResult.data.Count == 0)
                {
                    // A missing or empty list is reported as lack of access rather than shown as
                    // an empty list.
                    throw new Exception("Użytkownik nie posiada dostępu do serwisów mapowych. W celu uzyskania dostępu skontaktuj się z dostawcą aplikacji.");
                }
                List<Display> displays = new List<Display>();
                foreach (MapDataResponse response in mapsResult.data.OrderBy(x => x.display.displayOrder))
                {
                    try
                    {
                        // Added before the risky steps, so a map whose connection fails still
                        // appears in the list.
                        displays.Add(response.display);
                        string url = response.url;
                        IPropertySet propertySet = new PropertySetClass();
                        propertySet.SetProperty("URL", url + "?Service=WMTS&Request=GetCapabilities&&VERSION=1.0.0");
                        propertySet.SetProperty("User", response.auth.user);
                        propertySet.SetProperty("Password", response.auth.password);
                        IWMTSConnectionFactory connectionFactory = new WMTSConnectionFactoryClass();
                        IWMTSConnection connection = connectionFactory.Open(propertySet, 0, null);
                        IWMTSServiceDescription serviceDescription = connection as IWMTSServiceDescription;
                        // Every layer description is scanned; a description matches when its
                        // identifier or title equals the response's layer name, ignoring case
                        // through ToUpper.
                        for (int i = 0; i < serviceDescription.LayerDescriptionCount; i++)
                        {
                            IWMTSLayerDescription layerDescription = serviceDescription.get_LayerDescription(i);
                            string identifier = layerDescription.Identifier.ToUpper();
                            string title = layerDescription.Title.ToUpper();
                            if (response.layerName.ToUpper().Equals(identifier) | response.layerName.ToUpper().Equals(title))
                            {
                                IWMTSLayer wmtsLayer = new WMTSLayerClass();
                                IPropertySet layerProperties = new PropertySetClass();
                                layerProperties.SetProperty("URL", url + "?Service=WMTS&Request=GetCapabilities&&VERSION=1.0.0");
                                layerProperties.SetProperty("LayerName", layerDescription.Identifier);
                                IWMTSConnectionName connectionName = new WMTSConnectionNameClass();
                                connectionName.ConnectionProperties = layerProperties;
                                wmtsLayer.Connect((IName)connectionName);
                                ILayer layer = wmtsLayer as ILayer;
                                ILayerEffects layerEffects = layer as ILayerEffects;
                                // Transparency is cut at the first '.' or ',' and parsed as a
                                // short, and any result of 0 or less becomes 1. Examples: "35.5"
                                // gives 35, "abc" fails parsing and gives 0 and then 1, and a null
                                // or empty value leaves -1 and then 1.
                                short transparency = -1;
                                try
                                {
                                    if (!string.IsNullOrEmpty(response.transparency))
                                    {
                                        string transparencyText = response.transparency;
                                        if (transparencyText.Contains('.'))
                                        {
                                            transparencyText = transparencyText.Substring(0, transparencyText.IndexOf('.'));
                                        }
                                        else if (transparencyText.Contains(','))
                                        {
                                            transparencyText = transparencyText.Substring(0, transparencyText.IndexOf(','));
                                        }
                                        short.TryParse(transparencyText, out transparency);
                                    }
                                }
                                catch { }
                                layerEffects.Transparency = transparency <= 0 ? (short)1 : transparency;
                                mapLayers.Add(response, layer);
                            }
                        }
                    }
                    catch
                    {
                        // Recording the response here makes listViewMap_Checked refuse it with a
                        // message.
                        unavailableMaps.Add(response);
                    }

                }
                // The list shows every display, including those of unavailable maps.
                listViewMap.ItemsSource = displays;
            }
            catch (Exception ex) { MessageBox.Show("Błąd wmts: " + ex.Message, AppConfig.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation); };
        }

        /// <summary>
        /// Deletes from the focus map every layer that this form built, then forgets those layers
        /// and the map list. Errors are swallowed.
        /// </summary>
        public void clearMaps()
        {
            try
            {
                mapsResult = null;
                IEnumLayer enumLayerLayerInMap;
                ILayer layrLayerInMap;
                IMap mapMap;
                mapMap = (m_application.Document as IMxDocument).FocusMap;
                // With recursive set to true, layers inside group layers are enumerated too.
                enumLayerLayerInMap = mapMap.get_Layers(null, true);
                while ((layrLayerInMap = enumLayerLayerInMap.Next()) != null)
                {
                    if (mapLayers.ContainsValue(layrLayerInMap))
                    {
                        mapMap.DeleteLayer(layrLayerInMap);
                    }
                }
                mapLayers.Clear();
                listViewMap.ItemsSource = null;
            }
            catch { }
        }

        /// <summary>
        /// Reloads the map services on demand.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            addMaps();
        }

        /// <summary>
        /// Adds the layer for the checked map entry at the bottom of the layer list. If the map
        /// holds no feature layer and no map layer has been removed, it forces spatial reference
        /// code 2180 and a hard-coded extent. Otherwise it restores the extent shown before the
        /// layer was added.
        /// </summary>
        private void listViewMap_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                ListBoxItem listBoxItem = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
                Display display = listBoxItem.Content as Display;
                // The response is found by comparing Display objects with ==, so the entry must
                // come from the same mapsResult that filled the list.
                MapDataResponse response = mapsResult.data.First(x => x.display == display);
                // Unavailable or unbuilt maps are refused, and the radio is unchecked so the list
                // does not show them as active.
                if (unavailableMaps.Contains(response) || !mapLayers.ContainsKey(response)) { MessageBox.Show("Błąd. Mapa tymczasowo niedostępna.", AppConfig.AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation); (sender as RadioButton).IsChecked = false; return; }
                ILayer layer = mapLayers[response];
                // A map with no spatial reference before the add gets code 2180 assigned after it.
                bool setDefaultExtent = false;
                IMap map = (m_application.Document as IMxDocument).FocusMap;
                if (map.SpatialReference == null)
                {
                    setDefaultExtent = true;
                }
                // Extent captured before AddLayer so it can be put back afterwards.
                IEnvelope defExtent = (m_application.Document as IMxDocument).ActiveView.Extent;
                map.AddLayer(layer);
                // Index LayerCount places the layer last in the layer list, beneath the other
                // layers.
                map.MoveLayer(layer, map.LayerCount);
                bool changedCRS = false;
                var enmLayrs = map.get_Layers(null, true);
                // The cast yields null for non-feature layers, and reading FeatureClass then
                // throws into the empty catch, so changedCRS ends true only when some feature
                // layer exists.
                while (enmLayrs.Next() is ILayer layrLayerInMap)
                {
                    try
                    {
                        var fc = (layrLayerInMap as IFeatureLayer).FeatureClass;
                        changedCRS = true;
                    }
                    catch { }
                }

                if (setDefaultExtent) map.SpatialReference = CreateSpatialReference(2180);
                // Both conditions mean the map holds only the added map-service layers and no
                // earlier removal happened, so a standard view is set.
                if (!changedCRS && !mapLayerRemoved)
                {
                    if (map.SpatialReference == null)
                        map.SpatialReference = CreateSpatialReference(2180);
                    else
                    if (map.SpatialReference.FactoryCode != 2180)
                        map.SpatialReference = CreateSpatialReference(2180);
                    IEnvelope env = (m_application.Document as IMxDocument).ActiveView.Extent;
                    env.XMin = 114646;
                    env.XMax = 976362;
                    env.YMin = 4245;
                    env.YMax = 819454;
                    (m_application.Document as IMxDocument).ActiveView.Extent = env;
                }
                else
                    (m_application.Document as IMxDocument).ActiveView.Extent = defExtent;
                (m_application.Document as IMxDocument).ActiveView.Refresh();


            }
            catch { }
        }

        /// <summary>
        /// Removes the layer of the unchecked entry from the focus map. It sets mapLayerRemoved to
        /// true on success and to false on any failure; only this handler changes that flag after
        /// construction.
        /// </summary>
        private void listViewMap_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                ListBoxItem listBoxItem = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
                Display display = listBoxItem.Content as Display;
                MapDataResponse response = mapsResult.data.First(x => x.display == display);
                ILayer layer = mapLayers[response];
                (m_application.Document as IMxDocument).FocusMap.DeleteLayer(layer);
                mapLayerRemoved = true;
            }
            catch
            {
                mapLayerRemoved = false;
            }
        }

        /// <summary>
        /// Builds a spatial reference from a factory code, trying a projected system first and
        /// falling back to a geographic one for codes the projected call rejects.
        /// </summary>
        public static ISpatialReference CreateSpatialReference(int kod = 2180)
        {
            ISpatialReferenceFactory spatialReferenceFactory = new SpatialReferenceEnvironmentClass();
            try
            {
                return spatialReferenceFactory.CreateProjectedCoordinateSystem(kod);
            }
            catch
            {
                return spatialReferenceFactory.CreateGeographicCoordinateSystem(kod);
            }
        }

        /// <summary>
        /// Stores the callback that image1_MouseLeftButtonDown invokes.
        /// </summary>
        public void setShowAboutAction(Action showAbout)
        {
            showAboutAction = showAbout;
        }

        /// <summary>
        /// Runs the callback set through setShowAboutAction.
        /// </summary>
        private void image1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            showAboutAction.Invoke();
        }

        /// <summary>
        /// Opens the authentication dialog when the panel is clicked while the tabs are disabled,
        /// which UserLogged does on logout. Clicks that land on an Image are skipped.
        /// </summary>
        private void buttonPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(e.OriginalSource is Image) && !tabControl1.IsEnabled)
            {
                AuthenticationUserControl.Instance.ShowDialog();
            }
        }
        //====================================================================================
        public void labelOpisyVisible(bool visible)
        {
    
        }

        /// <summary>
        /// Maps each radio of the shared instance to its placeholder text; a new dictionary is
        /// built on every call, and callers use it both to detect and to show placeholders.
        /// </summary>
        private Dictionary<RadioButton, string> getWhiteLabelRadioButton()
        {
            return new Dictionary<RadioButton, string>(){
                {instance.rad2, "Wpisz numer działki"},
                {instance.rad1, "Wpisz szukany adres"},
                {instance.rad3, "Wpisz adres oddziału lub wydzielenia"}
            };
        }
    }
}
