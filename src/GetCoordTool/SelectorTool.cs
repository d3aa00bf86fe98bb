using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.SystemUI;
using MilaTro.Engine.PrileNor.Services.Helpers;
using MilaTro.Engine.PrileNor.Services.Search.Request;
using MilaTro.Engine.PrileNor.Services.Search.Request.Neighbor;
using MilaTro.Engine.PrileNor.Services.WPF;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MilaTro.Engine.PrileNor.Services.GetCoordTool
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("6383fa6c-ce66-4830-bbb6-ec031eece1d6")]
    [ProgId("MilaTro.Engine.PrileNor.Services.GetCoordTool.SelectorTool")]
    public sealed partial class SelectorTool : BaseTool
    {
        #region Class Factory Boilerplate
        [ComRegisterFunction]
        [ComVisible(false)]

        static void Reg(Type t)
        {
            RegisterFunction(t);
        }

        [ComUnregisterFunction]
        [ComVisible(false)]

        static void Unreg(Type t)
        {
            UnregisterFunction(t);
        }

        static void RegisterFunction(Type registerType)
        {
            // The doubled braces emit literal braces, giving a key such as
            // HKEY_CLASSES_ROOT\CLSID\{6383fa6c-...} for the class GUID.
            string keyname = string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID.ToString());
            MxCommands.Register(keyname);
        }
        static void UnregisterFunction(Type registerType)
        {
            string keyname = string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID.ToString());
            MxCommands.Unregister(keyname);
        }
        #endregion
        IApplication application;
        IWorkspace workspace;
        ITextSymbol textSymbol;
        ITextElement textElement;

        Neighbor lastNeighbor;
        string lastWkt;
        Dictionary<string, PlotProperty> selectedPlots;
        string hintMessage;
        int plotLimit;

        public SelectorTool()
        {
            lastWkt = null;
            lastNeighbor = null;
            plotLimit = 100;
            selectedPlots = new Dictionary<string, PlotProperty>();
            hintMessage = "Kliknij, aby wybrać działkę.";
            InitializeTool(this);
            base.m_category = " ";
            base.m_caption = "Selector działek";
            base.m_message = "Kliknij, aby wskazać jedną lub kilka działek.";
            base.m_toolTip = "Selector działek";
            base.m_name = "MilaTro.Engine.PrileNor.Services.GetCoordTool.SelectorTool";
            // A missing bitmap or cursor resource is ignored and the tool keeps the default image
            // and cursor.
            try
            {
                string resourceName = GetType().Name + ".bmp";
                base.m_bitmap = new Bitmap(GetType(), resourceName);
                base.m_cursor = new Cursor(GetType(), GetType().Name + ".cur");
            }
            catch
            {
            }
        }

        static partial void InitializeTool(SelectorTool tool);

        #region Overriden Class Methods

        /// <summary>
        /// Occurs when this tool is created
        /// </summary>
        /// <param name="hook">Instance of the application</param>
        public override void OnCreate(object hook)
        {
            application = (hook as IApplication);
            // The tool is enabled only inside an ArcMap application; other hosts leave it
            // disabled.
            if (!(hook is IMxApplication))
            {
                base.m_enabled = false;
            }
            else
            {
                base.m_enabled = true;
            }
        }

        /// <summary>
        /// Occurs when this tool is clicked
        /// </summary>
        public override void OnClick()
        {
            try
            {
                // The tool's checked state and the form's selector toggle are flipped together so
                // they stay in step; any failure reaching the form is ignored.
                if (!base.m_checked)
                {
                    base.m_checked = true;
                    PrileNorServicesForm.Instance.selector.IsChecked = true;
                }
                else
                {
                    base.m_checked = false;
                    PrileNorServicesForm.Instance.selector.IsChecked = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Occurs when a mouse button is pressed on the map
        /// </summary>
        /// <param name="button">Mouse button</param>
        /// <param name="shift">Shift state</param>
        /// <param name="x">x-coordinate in Map pixels</param>
        /// <param name="y">y-coordinate in Map pixels</param>
        public override void OnMouseDown(int Button, int Shift, int X, int Y)
        {
            // Only button 1 runs a query; other buttons do nothing.
            if (Button != 1)
            {
                return;
            }
            // Any exception from the point conversion or the server request lands in the outer
            // catch and is reported as a connection error, whatever its cause.
            try
            {
                IScreenDisplay screenDisplay = (application.Document as IMxDocument).ActiveView.ScreenDisplay;
                IPoint point = screenDisplay.DisplayTransformation.ToMapPoint(X, Y);
                NeighborRequest neighborRequest = new NeighborRequest();
                ISpatialReference spatialRef = (application.Document as IMxDocument).ActiveView.FocusMap.SpatialReference;
                SearchData searchData = new SearchData(point, true, lastWkt, spatialRef);
                neighborRequest.getJsonData(searchData.getSearchPointData());
                Neighbor neighbor = neighborRequest.getResult();
                // A null result ends the click without a message and without touching lastWkt or
                // the selection.
                if (neighbor == null)
                {
                    return;
                }
                try
                {
                    // A reply whose data is null leaves the previous selection and lastWkt
                    // unchanged.
                    if (neighbor.data == null)
                    {
                        MessageBox.Show("Brak danych we wskazanej lokalizacji", AppConfig.AppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    lastNeighbor = neighbor;
                    // lastWkt is stored before the plot set changes, so the next click's
                    // SearchData carries the geometry returned by this click even if a later step
                    // throws.
                    lastWkt = neighbor.data.wkt;
                    // The server's createType picks the set operation: "NEW_PLOT" starts a fresh
                    // set, "MERGE_PLOT" removes a plot and any other value adds one. Keys are
                    // plotProperty.ToString(), so two plots whose strings match count as one
                    // entry.
                    if (neighbor.data.createType.Equals("NEW_PLOT"))
                    {
                        // A new dictionary replaces the old one rather than clearing it, so the
                        // previous selection is discarded whole.
                        selectedPlots = new Dictionary<string, PlotProperty>();
                        selectedPlots.Add(neighbor.data.plotProperty.ToString(), neighbor.data.plotProperty);
                    }
                    else if (neighbor.data.createType.Equals("MERGE_PLOT"))
                    {
                        // Remove returns false and changes nothing when the key is absent, so
                        // dropping a plot that was never selected is silent.
                        selectedPlots.Remove(neighbor.data.plotProperty.ToString());
                    }
                    else
                    {
                        // Dictionary.Add throws ArgumentException when the key is already in the
                        // set; the inner catch then shows the message and the layer is not rebuilt
                        // for this click.
                        selectedPlots.Add(neighbor.data.plotProperty.ToString(), neighbor.data.plotProperty);
                    }
                    // The workspace is fetched once from the form on first use and reused on later
                    // clicks.
                    if (workspace == null)
                    {
                        workspace = PrileNorServicesForm.Instance.WorkspaceTMP;
                    }
                    List<PlotProperty> list = new List<PlotProperty>();
                    foreach (KeyValuePair<string, PlotProperty> current in selectedPlots)
                    {
                        list.Add(current.Value);
                    }
                    // The layer is rebuilt from every plot in the current set on each click, not
                    // only from the one just returned.
                    IFeatureLayer featureLayer = Helper.createFeatureLayer(application, workspace, spatialRef, "Działka", neighbor, list, esriGeometryType.esriGeometryPolygon, false);
                    (application.Document as IMxDocument).ActiveView.Refresh();
                    (application.Document as IMxDocument).ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography, null, null);
                    (application.Document as IMxDocument).ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeoSelection, null, null);
                    // Only a new selection zooms the map; adding or dropping a plot keeps the
                    // current extent.
                    if (featureLayer != null && neighbor.data.createType.Equals("NEW_PLOT"))
                    {
                        IActiveView activeView = (application.Document as IMxDocument).FocusMap as IActiveView;
                        // A failed zoom is swallowed so the drawn layer and the updated set still
                        // stand.
                        try
                        {
                            IEnvelope envelope = featureLayer.AreaOfInterest.Envelope;
                            // With asRatio true, both factors scale the envelope about its centre,
                            // so 2.0 doubles width and height; for example a 100 × 50 parcel box
                            // becomes 200 × 100, leaving half a width of margin on each side.
                            envelope.Expand(2.0, 2.0, true);
                            activeView.Extent = envelope;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Błąd: " + ex.Message, AppConfig.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Błąd połączenia z serwerem!", AppConfig.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Occurs when the mouse is moved
        /// </summary>
        /// <param name="button">Mouse button</param>
        /// <param name="shift">Shift state</param>
        /// <param name="x">x-coordinate in Map pixels</param>
        /// <param name="y">y-coordinate in Map pixels</param>
        public override void OnMouseMove(int Button, int Shift, int X, int Y)
        {
        }

        /// <summary>
        /// Occurs when the mouse button is released
        /// </summary>
        /// <param name="button">Mouse Button</param>
        /// <param name="shift">Shift key state</param>
        /// <param name="x">x-coordinate in Map pixels</param>
        /// <param name="y">y-coordinate in Map pixels</param>
        public override void OnMouseUp(int Button, int Shift, int X, int Y)
        {
        }

        public override bool Checked
        {
            get
            {
                // Checked reads the form's toggle rather than m_checked, so the form is the source
                // of truth; IsChecked.Value throws if the nullable toggle has no value.
                return PrileNorServicesForm.Instance.selector.IsChecked.Value;
            }
        }

        /// <summary>
        /// This property returns True if it is safe for this tool to be used. You must override with a function 
        /// that returns True if it is OK to use and False if it is not OK to use
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // The tool is available only while a user is logged in on the form.
                return PrileNorServicesForm.Instance.UserLogged;
            }
        }

        /// <summary>
        /// Occurs when a tool is deactivated
        /// </summary>
        /// <returns>Returns if the deactivate succeeded or not.</returns>
        /// <remarks>If the tool is part of an Editor start or stop edit operation the return value will be ignored.
        /// The deactivate will always succeed. If the tool is not part of an Editor operation the behavior will be
        /// as described.</remarks>
        public override bool Deactivate()
        {
            try
            {
                // Deactivating clears both the tool's flag and the form's toggle before the base
                // deactivation runs; a failure here is logged and does not stop deactivation.
                base.m_checked = false;
                PrileNorServicesForm.Instance.selector.IsChecked = false;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return base.Deactivate();
        }

        #endregion
    }
}
