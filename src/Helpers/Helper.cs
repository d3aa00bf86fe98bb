/*
 * Turns search results into ArcMap layers. Each createFeatureLayer overload asks GetFeatureClass
 * for a fresh feature class in the given workspace and fills it through the matching ImportData
 * overload. It then wraps the class in a feature layer styled from a .lyr template and adds it to
 * the focus map. ForestLand, Land and Neighbor records arrive as WKT polygons:
 * ConvertWKTToGeometry parses them with NetTopologySuite and passes them through WKB into
 * ArcObjects geometry, which is tagged with the EPSG 4258 reference and projected into the
 * caller's reference. Address records arrive as coordinate pairs and become points.
 * createTempWorkspace supplies an in-memory workspace for these methods, and every class they
 * build has the same value and extendedData text fields, the first of which feeds the labels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Display;
using MilaTro.Engine.PrileNor.Services.Search.Request;
using System.Reflection;
using System.ComponentModel;
using MilaTro.Engine.PrileNor.Services.Search.Request.Address;
using NetTopologySuite.IO;
using MilaTro.Engine.PrileNor.Services.Search.Request.Lands;
using MilaTro.Engine.PrileNor.Services.Search.Request.Neighbor;
using MilaTro.Engine.PrileNor.Services.Search.Request.Forest;
using System.Globalization;

namespace MilaTro.Engine.PrileNor.Services.Helpers
{																													
    /// <summary>
    /// Static helpers with no instance state; the only shared field is the layer name prefix, which
    /// nothing here reassigns, so the methods need no set-up beyond a workspace and a spatial
    /// reference.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Prepended to the display name in every createFeatureLayer overload, so a name "Results"
        /// is shown as "Wyszukiwanie: Results"; the feature class name is not affected.
        /// </summary>
        private static string LayerNamePrefix = "Wyszukiwanie: ";
        #region tworzenie strefy specjalnej
        
        /// <summary>
        /// Metoda do tworzenia przestrzeni tymczasowej do zapisu wyszukanych danych
        /// </summary>
        public static IWorkspace createTempWorkspace()
        {
            IWorkspaceFactory workspaceFactory = new InMemoryWorkspaceFactoryClass();
            // An empty path is passed because an in-memory workspace has no folder on disk; the
            // second argument becomes the workspace name.
            IWorkspaceName workspaceName = workspaceFactory.Create("", "PrileNorServicesWorkspace", null, 0);
            workspaceName.BrowseName = "PrileNorServicesWorkspace";
            IName name = (IName)workspaceName;
            // Create returns only a name object; opening it through IName yields the live
            // workspace, which GetFeatureClass later casts to IFeatureWorkspace.
            return (IWorkspace)name.Open();
        }
        #endregion
        #region Tworzenie nakładki

        /// <summary>
        /// Builds a polygon layer for ForestLand items: creates the class in workspaceTMP, fills
        /// it, then copies the renderer and label symbol from lyr\dzialka.lyr beside the executing
        /// assembly. Labels are forced to the value field, and the finished layer is added to the
        /// focus map and returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IFeatureLayer createFeatureLayer(IApplication m_application, IWorkspace workspaceTMP, ISpatialReference spacRef, string LayerName, BindingList<ForestLand> list, esriGeometryType geometryType, bool deleteLayer = false)
        {
            IFeatureClass pFeatureClass = null;
            // All overloads use this same class name, so a second search in the same workspace
            // finds an existing class; deleteLayer decides in GetFeatureClass whether that class
            // is deleted first.
            string featureClassName = "layerName";
            LayerName = LayerNamePrefix + LayerName;
            string expression = "ssss";
            short transparency = -1;
            ITextSymbol textSymbolAnno = null;
            // The feature class must exist and be filled before the layer points at it.
            // ImportData returns its error text, which is kept in sBlad.
            pFeatureClass = GetFeatureClass(workspaceTMP, featureClassName, deleteLayer, geometryType, spacRef);
            StringBuilder sBlad = ImportData(pFeatureClass, spacRef, list);
            // The layer takes spacRef, the same reference GetFeatureClass gave the Shape field and
            // ImportData projected the shapes into, so layer and data agree.
            IFeatureLayer layer = new FeatureLayerClass();
            layer.SpatialReference = spacRef;
            layer.FeatureClass = pFeatureClass;
            layer.Name = LayerName;
            layer.Visible = true;
            IFeatureRenderer pFR = null;
            ILayerFile pLayerfile = null;
            try
            {
                // Any failure in this block, such as a missing template file or a template layer
                // without an annotation class, is caught silently; pFR and textSymbolAnno then
                // keep their null values and the layer keeps its default renderer.
                pLayerfile = new LayerFileClass();
                // The template path is the folder of the executing assembly plus lyr\dzialka.lyr,
                // so the file has to be deployed next to the assembly.
                string lyrtemplatePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "lyr", "dzialka.lyr");
                pLayerfile.Open(lyrtemplatePath);
                IGeoFeatureLayer pGeoFLayer = pLayerfile.Layer as IGeoFeatureLayer;
                pFR = pGeoFLayer.Renderer;
                IAnnotateLayerPropertiesCollection pAnnoPropsCol = pGeoFLayer.AnnotationProperties;
                pGeoFLayer.DisplayAnnotation = true;
                IElementCollection plc, pec;
                IAnnotateLayerProperties pBkProps;
                // Index 0 is the template's first annotation class; its label engine properties
                // provide the text symbol copied to the new layer.
                pAnnoPropsCol.QueryItem(0, out pBkProps, out plc, out pec);
                ILabelEngineLayerProperties pLabelEngineLayerProps = pBkProps as ILabelEngineLayerProperties;
                expression = pLabelEngineLayerProps.Expression;
                textSymbolAnno = pLabelEngineLayerProps.Symbol;
                ILayerEffects pLayerEffects2 = pLayerfile.Layer as ILayerEffects;
                transparency = pLayerEffects2.Transparency;
                pLayerfile.Close();
            }
            catch (Exception e)
            {
            }
            IGeoFeatureLayer pGeoFLayer2 = (IGeoFeatureLayer)layer;
            // Only a renderer actually read from the template replaces the new layer's default
            // one.
            if (pFR != null)
            {
                pGeoFLayer2.Renderer = pFR;
            }
            IAnnotateLayerPropertiesCollection pAnnoPropsCol2 = pGeoFLayer2.AnnotationProperties;
            pGeoFLayer2.DisplayAnnotation = true;
            IElementCollection plc2, pec2;
            IAnnotateLayerProperties pBkProps2;
            // The new layer's own annotation collection is queried at index 0 and edited in place
            // rather than replaced by the template's collection.
            pAnnoPropsCol2.QueryItem(0, out pBkProps2, out plc2, out pec2);
            ILabelEngineLayerProperties pLabelEngineLayerProps2 = pBkProps2 as ILabelEngineLayerProperties;
            // [value] refers to the value field created in GetFeatureClass; with
            // LabelWhichFeatures set to all features, every inserted row gets a label.
            pLabelEngineLayerProps2.Expression = "[value]";
            pLabelEngineLayerProps2.Symbol = textSymbolAnno;
            pBkProps2.LabelWhichFeatures = esriLabelWhichFeatures.esriAllFeatures;
            pBkProps2.DisplayAnnotation = true;
            ILayerEffects pLayerEffects = (ILayerEffects)layer;
            pLayerEffects.Transparency = 30;
            // Releases this method's managed reference to the class; pFeatureClass must not be
            // used after this point, which is why the class is handed to the layer first.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureClass);
            ((IMxDocument)m_application.Document).ActiveView.FocusMap.AddLayer(layer);
            return layer;
        }


        /// <summary>
        /// Builds a layer for one Neighbor result, using the same dzialka.lyr template for renderer
        /// and label symbol. ImportData writes the neighbor's WKT polygon and a label built from
        /// plotList. Unlike the ForestLand overload, this one does not read transparency from the
        /// template.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IFeatureLayer createFeatureLayer(IApplication m_application, IWorkspace workspaceTMP, ISpatialReference spacRef, string LayerName, MilaTro.Engine.PrileNor.Services.Search.Request.Neighbor.Neighbor neighbor, List<PlotProperty> plotList, esriGeometryType geometryType, bool deleteLayer = false)
        {
            IFeatureClass pFeatureClass = null;
            string featureClassName = "layerName";
            LayerName = LayerNamePrefix + LayerName;
            string expression = "ssss";
            ITextSymbol textSymbolAnno = null;
            pFeatureClass = GetFeatureClass(workspaceTMP, featureClassName, deleteLayer, geometryType, spacRef);
            // ImportData inserts exactly one feature, built from neighbor.data.wkt.
            StringBuilder sBlad = ImportData(pFeatureClass, spacRef, neighbor, plotList);
            IFeatureLayer layer = new FeatureLayerClass();
            layer.SpatialReference = spacRef;
            layer.FeatureClass = pFeatureClass;
            layer.Name = LayerName;
            layer.Visible = true;
            IFeatureRenderer pFR = null;
            ILayerFile pLayerfile = null;
            try
            {
                pLayerfile = new LayerFileClass();
                string lyrtemplatePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "lyr", "dzialka.lyr");
                pLayerfile.Open(lyrtemplatePath);
                IGeoFeatureLayer pGeoFLayer = pLayerfile.Layer as IGeoFeatureLayer;
                pFR = pGeoFLayer.Renderer;
                IAnnotateLayerPropertiesCollection pAnnoPropsCol = pGeoFLayer.AnnotationProperties;
                pGeoFLayer.DisplayAnnotation = true;
                IElementCollection plc, pec;
                IAnnotateLayerProperties pBkProps;
                pAnnoPropsCol.QueryItem(0, out pBkProps, out plc, out pec);
                ILabelEngineLayerProperties pLabelEngineLayerProps = pBkProps as ILabelEngineLayerProperties;
                expression = pLabelEngineLayerProps.Expression;
                textSymbolAnno = pLabelEngineLayerProps.Symbol;
                pLayerfile.Close();
            }
            catch (Exception e)
            {
            }
            IGeoFeatureLayer pGeoFLayer2 = (IGeoFeatureLayer)layer;
            if (pFR != null)
            {
                pGeoFLayer2.Renderer = pFR;
            }
            IAnnotateLayerPropertiesCollection pAnnoPropsCol2 = pGeoFLayer2.AnnotationProperties;
            pGeoFLayer2.DisplayAnnotation = true;
            IElementCollection plc2, pec2;
            IAnnotateLayerProperties pBkProps2;
            pAnnoPropsCol2.QueryItem(0, out pBkProps2, out plc2, out pec2);
            ILabelEngineLayerProperties pLabelEngineLayerProps2 = pBkProps2 as ILabelEngineLayerProperties;
            // The value field here holds either the single new plot's number and obreb or the
            // joined numbers of all plots, depending on createType.
            pLabelEngineLayerProps2.Expression = "[value]";
            pLabelEngineLayerProps2.Symbol = textSymbolAnno;
            pBkProps2.LabelWhichFeatures = esriLabelWhichFeatures.esriAllFeatures;
            pBkProps2.DisplayAnnotation = true;
            ILayerEffects pLayerEffects = (ILayerEffects)layer;
            pLayerEffects.Transparency = 30;
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureClass);
            ((IMxDocument)m_application.Document).ActiveView.FocusMap.AddLayer(layer);
            return layer;
        }


        /// <summary>
        /// Point variant for Address items, styled from lyr\adres.lyr instead of the parcel
        /// template. ImportData stores points, so geometryType must be a point type for its inserts
        /// to be accepted; the rest of the flow matches the polygon overloads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IFeatureLayer createFeatureLayer(IApplication m_application, IWorkspace workspaceTMP, ISpatialReference spacRef, string LayerName, BindingList<Address> list, esriGeometryType geometryType, bool deleteLayer = false)
        {
            IFeatureClass pFeatureClass = null;
            string featureClassName = "layerName";
            LayerName = LayerNamePrefix + LayerName;
            string expression = "ssss";
            ITextSymbol textSymbolAnno = null;
            pFeatureClass = GetFeatureClass(workspaceTMP, featureClassName, deleteLayer, geometryType, spacRef);
            StringBuilder sBlad = ImportData(pFeatureClass, spacRef, list);
            IFeatureLayer layer = new FeatureLayerClass();
            layer.SpatialReference = spacRef;
            layer.FeatureClass = pFeatureClass;
            layer.Name = LayerName;
            layer.Visible = true;
            IFeatureRenderer pFR = null;
            ILayerFile pLayerfile = null;
            try
            {
                pLayerfile = new LayerFileClass();
                string lyrtemplatePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "lyr", "adres.lyr");
                pLayerfile.Open(lyrtemplatePath);
                // The address template is read the same way as dzialka.lyr; its first annotation
                // class supplies the label symbol.
                IGeoFeatureLayer pGeoFLayer = pLayerfile.Layer as IGeoFeatureLayer;
                pFR = pGeoFLayer.Renderer;
                IAnnotateLayerPropertiesCollection pAnnoPropsCol = pGeoFLayer.AnnotationProperties;
                pGeoFLayer.DisplayAnnotation = true;
                IElementCollection plc, pec;
                IAnnotateLayerProperties pBkProps;
                pAnnoPropsCol.QueryItem(0, out pBkProps, out plc, out pec);
                ILabelEngineLayerProperties pLabelEngineLayerProps = pBkProps as ILabelEngineLayerProperties;
                expression = pLabelEngineLayerProps.Expression;
                textSymbolAnno = pLabelEngineLayerProps.Symbol;
                pLayerfile.Close();
            }
            catch (Exception e)
            {
            }
            IGeoFeatureLayer pGeoFLayer2 = (IGeoFeatureLayer)layer;
            if (pFR != null)
            {
                pGeoFLayer2.Renderer = pFR;
            }
            IAnnotateLayerPropertiesCollection pAnnoPropsCol2 = pGeoFLayer2.AnnotationProperties;
            pGeoFLayer2.DisplayAnnotation = true;
            IElementCollection plc2, pec2;
            IAnnotateLayerProperties pBkProps2;
            pAnnoPropsCol2.QueryItem(0, out pBkProps2, out plc2, out pec2);
            ILabelEngineLayerProperties pLabelEngineLayerProps2 = pBkProps2 as ILabelEngineLayerProperties;
            pLabelEngineLayerProps2.Expression = "[value]";
            pLabelEngineLayerProps2.Symbol = textSymbolAnno;
            pBkProps2.LabelWhichFeatures = esriLabelWhichFeatures.esriAllFeatures;
            pBkProps2.DisplayAnnotation = true;
            ILayerEffects pLayerEffects = (ILayerEffects)layer;
            pLayerEffects.Transparency = 30;
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureClass);
            ((IMxDocument)m_application.Document).ActiveView.FocusMap.AddLayer(layer);
            return layer;
        }


        /// <summary>
        /// Land variant. It differs from the other overloads by keeping the template's own label
        /// expression instead of forcing [value].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IFeatureLayer createFeatureLayer(IApplication m_application, IWorkspace workspaceTMP, ISpatialReference spacRef, string LayerName, BindingList<Land> list, esriGeometryType geometryType, bool deleteLayer = false)
        {
            IFeatureLayer layer = new FeatureLayerClass();
            IFeatureRenderer pFR = null;
            string featureClassName = "layerName";
            LayerName = LayerNamePrefix + LayerName;
            // If the template cannot be read, this placeholder stays in place and is what this
            // overload passes as the label expression at the end.
            string expression = "ssss";
            ITextSymbol textSymbolAnno = null;
            IFeatureClass pFeatureClass = null;
            pFeatureClass = GetFeatureClass(workspaceTMP, featureClassName, deleteLayer, geometryType, spacRef);
            StringBuilder sBlad = ImportData(pFeatureClass, spacRef, list);
            layer.SpatialReference = spacRef;
            layer.FeatureClass = pFeatureClass;
            layer.Name = LayerName;
            layer.Visible = true;
            ILayerFile pLayerfile = null;
            try
            {
                pLayerfile = new LayerFileClass();
                string lyrtemplatePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "lyr", "dzialka.lyr");
                pLayerfile.Open(lyrtemplatePath);
                IGeoFeatureLayer pGeoFLayer = pLayerfile.Layer as IGeoFeatureLayer;
                pFR = pGeoFLayer.Renderer;
                IAnnotateLayerPropertiesCollection pAnnoPropsCol = pGeoFLayer.AnnotationProperties;
                pGeoFLayer.DisplayAnnotation = true;
                IElementCollection plc, pec;
                IAnnotateLayerProperties pBkProps;
                pAnnoPropsCol.QueryItem(0, out pBkProps, out plc, out pec);
                ILabelEngineLayerProperties pLabelEngineLayerProps = pBkProps as ILabelEngineLayerProperties;
                expression = pLabelEngineLayerProps.Expression;
                textSymbolAnno = pLabelEngineLayerProps.Symbol;
                pLayerfile.Close();
            }
            catch (Exception e)
            {
            }
            IGeoFeatureLayer pGeoFLayer2 = (IGeoFeatureLayer)layer;
            if (pFR != null)
            {
                pGeoFLayer2.Renderer = pFR;
            }
            IAnnotateLayerPropertiesCollection pAnnoPropsCol2 = pGeoFLayer2.AnnotationProperties;
            pGeoFLayer2.DisplayAnnotation = true;
            IElementCollection plc2, pec2;
            IAnnotateLayerProperties pBkProps2;
            pAnnoPropsCol2.QueryItem(0, out pBkProps2, out plc2, out pec2);
            ILabelEngineLayerProperties pLabelEngineLayerProps2 = pBkProps2 as ILabelEngineLayerProperties;
            // The expression read from dzialka.lyr is reused here, so labels follow whatever field
            // or expression the template names, which need not be value.
            pLabelEngineLayerProps2.Expression = expression;
            pLabelEngineLayerProps2.Symbol = textSymbolAnno;
            pBkProps2.LabelWhichFeatures = esriLabelWhichFeatures.esriAllFeatures;
            pBkProps2.DisplayAnnotation = true;
            ILayerEffects pLayerEffects = (ILayerEffects)layer;
            pLayerEffects.Transparency = 30;
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureClass);
            ((IMxDocument)m_application.Document).ActiveView.FocusMap.AddLayer(layer);
            return layer;
        }
        #endregion


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string findplots(List<PlotProperty> plotList)
        {
            StringBuilder sBlad = new StringBuilder();

            var grouped = from p in plotList
                          group p by new { Obreb = p.obreb, Arkusz = p.arkusz, Karta = p.karta } into g
                          select g;
            return sBlad.ToString();
        }

        /// <summary>
        /// importuje dane do warstwy
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StringBuilder ImportData(IFeatureClass featureClass, ISpatialReference spacRef, MilaTro.Engine.PrileNor.Services.Search.Request.Neighbor.Neighbor neighbor, List<PlotProperty> plotList)
        {
            string plots = findplots(plotList);
            // Writes one row: the label text chosen by createType, then the neighbor's WKT shape
            // projected into spacRef. Any exception while filling or inserting the row becomes a
            // line in the returned builder instead of propagating, and Flush runs in both cases.
            IGeometry geo = null;
            IFeatureCursor featureCursor = null;
            IFeatureBuffer featureBuffer = null;
            StringBuilder sBlad = new StringBuilder();
            try
            {
                featureBuffer = featureClass.CreateFeatureBuffer();
                // Insert(true) opens a buffered insert cursor; rows can stay in its buffer until
                // Flush, which is why Flush is called before returning.
                featureCursor = featureClass.Insert(true);

                try
                {

                    // String.Equals is ordinal and case-sensitive: only the exact text NEW_PLOT
                    // takes the single-plot label, and any other createType labels the row with
                    // the numbers of every plot in plotList.
                    if (neighbor.data.createType.Equals("NEW_PLOT"))
                    {
                        try
                        {
                            int vali = featureClass.FindField("value");
                            // FindField returns -1 when the class has no such field, leaving the
                            // attribute unset. Example: numer 12 and obreb 5 give "dz. 12, obr.5".
                            if (vali != -1)
                                featureBuffer.set_Value(vali, "dz. " + neighbor.data.plotProperty.numer + ", obr." + neighbor.data.plotProperty.obreb);
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            int vali = featureClass.FindField("value");
                            if (vali != -1)
                            {
                                // Numbers are joined with ", " after the "dz.: " prefix: plots 12,
                                // 15 and 20 give "dz.: 12, 15, 20". An empty plotList leaves just
                                // "dz.: ".
                                string valu = "dz.: ";
                                Boolean first = true;
                                foreach (PlotProperty item in plotList)
                                {
                                    if (first)
                                    {
                                        valu += item.numer;
                                        first = false;
                                    }
                                    else
                                    {
                                        valu = valu + ", " + item.numer;
                                    }
                                }
                                // Longer text is cut to its first 40 characters and given " ...",
                                // so a label is at most 44 characters; the longer list goes to
                                // extendedData below.
                                if(valu.Length > 40)
                                    valu= valu.Substring(0, 40) + " ...";
                                featureBuffer.set_Value(vali, valu);
                            }
                            
                            int extendedDatai = featureClass.FindField("extendedData");
                            if (extendedDatai != -1)
                            {
                                // Same join as the label, but kept up to 295 characters; with the
                                // three-character "..." the result is at most 298, within the
                                // 300-character field.
                                string extendedDatau = "dz.: ";
                                Boolean firstEx = true;
                                foreach (PlotProperty item in plotList)
                                {
                                    if (firstEx)
                                    {
                                        extendedDatau += item.numer;
                                        firstEx = false;
                                    }
                                    else
                                    {
                                        extendedDatau = extendedDatau + ", " + item.numer;
                                    }
                                }
                                if (extendedDatau.Length > 295)
                                    extendedDatau = extendedDatau.Substring(0, 295) + "...";
                                featureBuffer.set_Value(extendedDatai, extendedDatau);
                            }
                        }
                        catch
                        {
                        }
                    }
                    geo = null;
                    IPolygon4 polygon = new PolygonClass();
                    // Starts as an empty polygon in EPSG 4258 and is replaced by the parsed
                    // geometry when neighbor data is present.
                    polygon.SpatialReference = makeSDESpatialReference4258();
                    if (neighbor != null && neighbor.data != null)
                    {
                        // The WKT is read as EPSG 4258 coordinates, and Project then converts the
                        // geometry in place to spacRef. The cast to IPolygon4 throws for WKT that
                        // is not a polygon type, and the catch below records that.
                        geo = ConvertWKTToGeometry(neighbor.data.wkt);
                        geo.SpatialReference = makeSDESpatialReference4258();
                        polygon = (IPolygon4)geo;
                        polygon.Project(spacRef);
                        bool issimple = ((ITopologicalOperator2)polygon).IsSimple;
                        // ReverseOrientation flips the direction of every ring. Esri geometry
                        // treats clockwise rings as exterior, so the flip decides which rings
                        // count as outer and inner.
                        polygon.ReverseOrientation();
                        issimple = ((ITopologicalOperator2)polygon).IsSimple;
                    }
                    if (geo != null)
                        featureBuffer.Shape = polygon;
                    else
                        featureBuffer.Shape = null;
                    featureCursor.InsertFeature(featureBuffer);
                }
                catch (Exception ex)
                {
                    // Only the message is kept, so the caller gets the error as text in the
                    // returned builder rather than as an exception.
                    sBlad.AppendLine(ex.Message);
                }

                featureCursor.Flush();
                return sBlad;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        /// <summary>
        /// importuje dane do warstwy
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StringBuilder ImportData(IFeatureClass featureClass, ISpatialReference spacRef, BindingList<ForestLand> list)
        {
            // Inserts one row per ForestLand item, in list order, through one reused buffer; each
            // pass overwrites value, extendedData and Shape before inserting. Returns an empty
            // builder when every item converted, or only a count of failed items when any did.
            IGeometry geo = null;
            IFeatureCursor featureCursor = null;
            IFeatureBuffer featureBuffer = null;
            StringBuilder sBlad = new StringBuilder();
            // k counts items whose geometry step threw. iteracja counts every item seen, including
            // failed ones, and drives the periodic Flush.
            int k = 0;
            int iteracja = 0;
            try
            {
                featureBuffer = featureClass.CreateFeatureBuffer();
                featureCursor = featureClass.Insert(true);

                foreach (var item in list)
                {
                    iteracja++;
                    try
                    {
                        try
                        {
                            int vali = featureClass.FindField("value");
                            if (vali != -1)
                                featureBuffer.set_Value(vali, item.value);
                        }
                        catch
                        {
                        }
                        try
                        {
                            int vali = featureClass.FindField("extendedData");
                            if (vali != -1)
                                featureBuffer.set_Value(vali, item.extendedData);
                        }
                        catch
                        {
                        }
                        geo = null;
                        IPolygon4 polygon = new PolygonClass();
                        polygon.SpatialReference = makeSDESpatialReference4258();
                        // WKT that cannot be parsed makes ConvertWKTToGeometry throw, so the item
                        // is counted in k and no row is inserted for it.
                        geo = ConvertWKTToGeometry(item.plotWkt);
                        geo.SpatialReference = makeSDESpatialReference4258();
                        polygon = (IPolygon4)geo;
                        polygon.Project(spacRef);
                        // Rings are reversed after projection, in the same order as in the
                        // Neighbor overload.
                        polygon.ReverseOrientation();
                        bool issimple = ((ITopologicalOperator2)polygon).IsSimple;
                        if (geo != null)
                            featureBuffer.Shape = polygon;
                        else
                            featureBuffer.Shape = null;
                        try
                        {
                            featureCursor.InsertFeature(featureBuffer);
                            // Items 999, 1998 and so on flush the buffer. When that item's insert
                            // fails, execution jumps to continue and its flush is skipped, so
                            // buffered rows wait for the next multiple or the final Flush.
                            if (iteracja % 999 == 0)
                            {
                                featureCursor.Flush();
                            }

                        }
                        catch (Exception extt)
                        {
                            // An insert failure moves on to the next item without touching k or
                            // sBlad, so such rows are neither counted nor reported.
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        k++;
                        sBlad.AppendLine(ex.Message);
                    }
                }
                // Writes any rows still buffered after the last multiple of 999.
                featureCursor.Flush();

                // When any item failed, the individual messages in sBlad are dropped and only the
                // count is returned; for example, three failures give "Ilość błędnych obiektów:
                // 3".
                if (k > 0)
                    return new StringBuilder("Ilość błędnych obiektów: " + k);

                return sBlad;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        /// <summary>
        /// importuje dane do warstwy
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StringBuilder ImportData(IFeatureClass featureClass, ISpatialReference spacRef, BindingList<Address> list)
        {
            // Same loop as the ForestLand overload, but each Address becomes a point built from
            // item.point rather than a parsed WKT polygon.
            IGeometry geo = null;
            IFeatureCursor featureCursor = null;
            IFeatureBuffer featureBuffer = null;
            StringBuilder sBlad = new StringBuilder();
            int k = 0;
            int iteracja = 0;
            try
            {
                featureBuffer = featureClass.CreateFeatureBuffer();
                featureCursor = featureClass.Insert(true);

                foreach (var item in list)
                {
                    iteracja ++;
                    try
                    {
                        try
                        {
                            int vali = featureClass.FindField("value");
                            if (vali != -1)
                                featureBuffer.set_Value(vali, item.value);
                        }
                        catch
                        {
                        }
                        try
                        {
                            int vali = featureClass.FindField("extendedData");
                            if (vali != -1)
                                featureBuffer.set_Value(vali, item.extendedData);
                        }
                        catch
                        {
                        }
                        geo = null;
                        // A zero in either coordinate skips the point: geo stays null, and the row
                        // is still inserted with an empty shape and its attribute values.
                        if (item.point.y != 0 && item.point.x != 0)
                        {
                            IPoint point = new PointClass();
                            point.SpatialReference = makeSDESpatialReference4258();
                            // item.point.y goes to X and item.point.x goes to Y. In the geographic
                            // EPSG 4258 reference, X is longitude, so this order decides where each
                            // point lands.
                            point.PutCoords(Convert.ToDouble(item.point.y, CultureInfo.InvariantCulture), Convert.ToDouble(item.point.x, CultureInfo.InvariantCulture));
                            // The invariant culture only matters when the coordinates are text,
                            // where it fixes the decimal separator to a dot. Project converts the
                            // 4258 degrees to spacRef in place before the point becomes the shape.
                            point.Project(spacRef);
                            geo = point;
                        }
                        if (geo != null)
                            featureBuffer.Shape = geo;
                        else
                            featureBuffer.Shape = null;
                        try
                        {
                            featureCursor.InsertFeature(featureBuffer);
                            if (iteracja % 999 == 0)
                            {
                                featureCursor.Flush();
                            }

                        }
                        catch (Exception extt)
                        {
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        k++;
                        sBlad.AppendLine(ex.Message);
                    }
                }
                featureCursor.Flush();

                if (k > 0)
                    return new StringBuilder("Ilość błędnych obiektów: " + k);

                return sBlad;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// importuje dane do warstwy
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StringBuilder ImportData(IFeatureClass featureClass, ISpatialReference spacRef, BindingList<Land> list)
        {
            // Same per-item flow as the ForestLand overload, reading item.plotWkt for the polygon;
            // the returned builder follows the same empty-or-count rule.
            IGeometry geo = null;
            IFeatureCursor featureCursor = null;
            IFeatureBuffer featureBuffer = null;
            StringBuilder sBlad = new StringBuilder();
            int k = 0;
            int iteracja = 0;
            try
            {
                featureBuffer = featureClass.CreateFeatureBuffer();
                featureCursor = featureClass.Insert(true);

                foreach (var item in list)
                {
                    iteracja ++;
                    try
                    {
                        try
                        {
                            int vali = featureClass.FindField("value");
                            if (vali != -1)
                                featureBuffer.set_Value(vali, item.value);
                        }
                        catch
                        {
                        }
                        try
                        {
                            int vali = featureClass.FindField("extendedData");
                            if (vali != -1)
                                featureBuffer.set_Value(vali, item.extendedData);
                        }
                        catch
                        {
                        }
                        geo = null;
                        IPolygon4 polygon = new PolygonClass();
                        polygon.SpatialReference = makeSDESpatialReference4258();
                        geo = ConvertWKTToGeometry(item.plotWkt);
                        geo.SpatialReference = makeSDESpatialReference4258();
                        polygon = (IPolygon4)geo;
                        polygon.Project(spacRef);
                        polygon.ReverseOrientation();
                        bool issimple =  ((ITopologicalOperator2)polygon).IsSimple;
                        if (geo != null)
                            featureBuffer.Shape = polygon;
                        else
                            featureBuffer.Shape = null;
                        try
                        {
                            featureCursor.InsertFeature(featureBuffer);
                            // Same 999-item flush period as the other list overloads; items that
                            // failed still advance iteracja.
                            if ((iteracja % 999) == 0)
                            {
                                featureCursor.Flush();
                            }

                        }
                        catch (Exception extt)
                        {
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        k++;
                        sBlad.AppendLine(ex.Message);
                    }
                }
                featureCursor.Flush();

                if (k > 0)
                    return new StringBuilder("Ilość błędnych obiektów: " + k);

                return sBlad;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        /// <summary>
        /// tworzy warstwę w workspace, na podstawie wskazanj geometrii
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IFeatureClass GetFeatureClass(IWorkspace workspace, string layerName, bool deleteLayer, esriGeometryType geometryType, ISpatialReference spacRef)
        {
            // Opens layerName if it exists and deletes it when deleteLayer is true. It then
            // defines four fields (OBJECTID, Shape, value and extendedData) and creates the class
            // under layerName. OpenFeatureClass throws COMException when no class has that name;
            // the catch lets creation go ahead.
            IFeatureClass tablelay = null;
            IFeatureWorkspace iFeatureWorkspace = workspace as IFeatureWorkspace;

            #region sprawdza, czy warstwa istnieje
            try
            {
                tablelay = iFeatureWorkspace.OpenFeatureClass(layerName);
                if (deleteLayer == true)
                {
                    if (tablelay != null)
                    {
                        (tablelay as IDataset).Delete();
                        tablelay = null;
                    }
                }
            }
            catch (COMException)
            {
                // Releases a class that was opened before the failure, for example when Delete
                // threw, so tablelay is null again before creation.
                if (tablelay != null)
                {
                    Marshal.ReleaseComObject(tablelay);
                    tablelay = null;
                }
            }
            #endregion

            #region tworzenie pól, geometrii, spacial reference
            // Fields are added in order: the OID field, then Shape, then the two text fields.
            // CreateFeatureClass names Shape as the geometry field, so the two names must match.
            IFields pFields = new FieldsClass();

            IFieldsEdit fEdit = (IFieldsEdit)pFields;
            IField pField = new FieldClass();
            IFieldEdit eField = (IFieldEdit)pField;
            eField.AliasName = "OBJECTID";
            eField.Name = "OBJECTID";
            eField.Type = esriFieldType.esriFieldTypeOID;
            fEdit.AddField(pField);

            IField pFieldGeo = new FieldClass();
            IFieldEdit eFieldGeo = (IFieldEdit)pFieldGeo;
            eFieldGeo.AliasName = "Shape";
            eFieldGeo.Name = "Shape";
            eFieldGeo.Type = esriFieldType.esriFieldTypeGeometry;
            IGeometryDef pGeoDef = new GeometryDefClass();
            IGeometryDefEdit pGeoDefEdit = (IGeometryDefEdit)pGeoDef;
            ISpatialReference pspatial = spacRef;
            if (pspatial == null)
            {
                // A null spacRef falls back to an unknown coordinate system with a fixed XY
                // domain, so the geometry definition still has a reference.
                pspatial = new UnknownCoordinateSystemClass();
                pspatial.SetDomain(-450359962737.0500, 450359962737.049, -450359962737.0500, 450359962737.049);
            }
            pGeoDefEdit.SpatialReference = pspatial;
            try
            {
                // An invalid geometryType is rethrown with a Polish prefix followed by the
                // original message.
                pGeoDefEdit.GeometryType = geometryType;
            }
            catch (Exception ext)
            {
                throw new Exception("Źle definiowany typ danych, " + ext.Message);
            }
            eFieldGeo.GeometryDef = pGeoDef;
            fEdit.AddField(pFieldGeo);

            #endregion

            #region dodawanie pól
            IField pField2 = new FieldClass();
            IFieldEdit eField2 = (IFieldEdit)pField2;
            eField2.AliasName = "Value";
            // The value field is 300 characters long. The label truncation in the selected plots'
            // ImportData is sized against this length.
            eField2.Length = 300;
            eField2.Name = "value";
            eField2.Type = esriFieldType.esriFieldTypeString;
            fEdit.AddField(pField2);

            IField pField3 = new FieldClass();
            IFieldEdit eField3 = (IFieldEdit)pField3;
            eField3.AliasName = "ExtendetData";
            // The alias is spelled differently from the field name; the code here finds fields by
            // Name only, so the alias affects display alone.
            eField3.Length = 300;
            eField3.Name = "extendedData";
            eField3.Type = esriFieldType.esriFieldTypeString;
            fEdit.AddField(pField3);
            #endregion

            UID uID = new UIDClass();
            // The UID selects the standard Feature class for rows; esriFTSimple, no extension
            // class and an empty configuration keyword complete a simple feature class.
            uID.Value = "esricore.Feature";
            try
            {
                tablelay = iFeatureWorkspace.CreateFeatureClass(layerName, pFields, uID, null, esriFeatureType.esriFTSimple, "Shape", "");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            pFields = null;
            return tablelay;
        }

        #region Utworzenie spatial reference na podstawie układu 2180
        /// <summary>
        /// Builds the EPSG 2180 projected reference on each call. ConstructFromHorizon sets the XY
        /// domain from the system's horizon, and SetDefaultXYTolerance applies the default
        /// tolerance. Any failure is caught and null is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ISpatialReference makeSDESpatialReference2180()
        {
            ISpatialReferenceFactory sprf = null;
            ISpatialReference sref = null;
            if (sprf == null)
                sprf = new SpatialReferenceEnvironmentClass();
            try
            {
                ISpatialReferenceResolution srefRes = sprf.CreateProjectedCoordinateSystem(2180) as ISpatialReferenceResolution;//stosujac rejestr EPSG
                srefRes.ConstructFromHorizon();
                sref = (ISpatialReference)srefRes;
                ISpatialReferenceTolerance srefXYTol = (ISpatialReferenceTolerance)srefRes;
                srefXYTol.SetDefaultXYTolerance();
            }
            catch (Exception ex)
            {
            }
            return sref;
        }
        #endregion
        #region Utworzenie spatial reference na podstawie układu 4258
        /// <summary>
        /// Geographic counterpart built the same way from EPSG 4258. ImportData tags every parsed
        /// WKT and every address point with it before projecting, so input coordinates are read in
        /// that system. Returns null on failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ISpatialReference makeSDESpatialReference4258()
        {
            ISpatialReferenceFactory sprf = null;
            ISpatialReference sref = null;
            if (sprf == null)
                sprf = new SpatialReferenceEnvironmentClass();
            try
            {
                ISpatialReferenceResolution srefRes = sprf.CreateGeographicCoordinateSystem(4258) as ISpatialReferenceResolution;//stosujac rejestr EPSG
                srefRes.ConstructFromHorizon();
                sref = (ISpatialReference)srefRes;
                ISpatialReferenceTolerance srefXYTol = (ISpatialReferenceTolerance)srefRes;
                srefXYTol.SetDefaultXYTolerance();
            }
            catch (Exception ex)
            {
            }
            return sref;
        }
        #endregion
        #region Konwersja WKT do Geometrii
        /// <summary>
        /// Two-step conversion: NetTopologySuite parses the WKT, and the ArcObjects geometry
        /// factory reads the resulting WKB bytes. The callers in this file then set the spatial
        /// reference on the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IGeometry ConvertWKTToGeometry(string wkt)
        {
            byte[] blob = ConvertWKTToWKB(wkt);
            return ConvertWKBToGeometry(blob);
        }
        #endregion

        #region Konwersja WKT DO WKB

        /// <summary>
        /// Returns null instead of throwing when the WKT cannot be read or written;
        /// ConvertWKBToGeometry then throws on that null array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ConvertWKTToWKB(string wkt)
        {
            byte[] geometryBlob = null;
            try
            {
                WKTReader wktReader = new WKTReader();
                NetTopologySuite.Geometries.Geometry ntsGeom = wktReader.Read(wkt);
                WKBWriter wkbWriter = new WKBWriter();
                geometryBlob = wkbWriter.Write(ntsGeom);
            }
            catch
            {
            }
            return geometryBlob;

        }
        #endregion
        #region Konwersja WKB do Geometrii
        /// <summary>
        /// CreateGeometryFromWkbVariant builds the geometry from the WKB bytes and reports how many
        /// bytes it read; a null array throws at GetLength before the factory is called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IGeometry ConvertWKBToGeometry(byte[] wkb)
        {
            IGeometry geometry = null;
            IGeometryFactory3 geometryFactory = new GeometryEnvironmentClass();
            Int32 wkbLength = wkb.GetLength(0);
            int numBytesRead;
            geometryFactory.CreateGeometryFromWkbVariant(wkb, out geometry, out numBytesRead);
            return geometry;
        }
        #endregion
    }
}
