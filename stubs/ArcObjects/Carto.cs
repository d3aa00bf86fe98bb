// Stand-in for ArcMap's ArcObjects API (ESRI.ArcGIS.Carto and .Display): only what the add-in calls.
// Nothing is drawn: the map keeps its layers, extent, scale and spatial reference.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.GISClient;

namespace ESRI.ArcGIS.Display
{
    public interface ITextSymbol { }

    public interface IDisplayTransformation { IPoint ToMapPoint(int x, int y); }

    public interface IScreenDisplay { IDisplayTransformation DisplayTransformation { get; } }

    /// <summary>A screen of a fixed size in pixels showing the view's extent.</summary>
    public class ScreenDisplayClass : IScreenDisplay, IDisplayTransformation
    {
        public const int Width = 800, Height = 600;
        readonly Func<IEnvelope> extent;

        public ScreenDisplayClass(Func<IEnvelope> extent) { this.extent = extent; }

        public IDisplayTransformation DisplayTransformation => this;

        /// <summary>
        /// The screen is fixed at 800 by 600 pixels, where ArcMap's display follows its window, and
        /// pixels scale linearly with y running down. With an extent of 0..800 by 0..600, pixel
        /// (400, 150) gives X 400 and Y 600 - 150 = 450.
        /// </summary>
        public IPoint ToMapPoint(int x, int y)
        {
            IEnvelope e = extent();
            if (e.IsEmpty) throw new InvalidOperationException("The view has no extent.");
            return new PointClass
            {
                X = e.XMin + x * (e.XMax - e.XMin) / Width,
                Y = e.YMax - y * (e.YMax - e.YMin) / Height,
                SpatialReference = e.SpatialReference
            };
        }
    }
}

namespace ESRI.ArcGIS.Carto
{
    public enum esriViewDrawPhase
    {
        esriViewNone = 0,
        esriViewBackground = 1,
        esriViewGeography = 2,
        esriViewGeoSelection = 4,
        esriViewGraphics = 8
    }

    public enum esriLabelWhichFeatures
    {
        esriAllFeatures = 0,
        esriVisibleFeatures = 1,
        esriSelectedFeatures = 2
    }

    public interface ITextElement { }
    public interface IElementCollection { }
    public interface IFeatureRenderer { }

    public interface ILayer
    {
        string Name { get; set; }
        bool Visible { get; set; }
        IEnvelope AreaOfInterest { get; }
        ISpatialReference SpatialReference { set; }
    }

    public interface ILayerEffects { short Transparency { get; set; } }

    public interface IFeatureLayer : ILayer { IFeatureClass FeatureClass { get; set; } }

    public interface IAnnotateLayerProperties
    {
        esriLabelWhichFeatures LabelWhichFeatures { get; set; }
        bool DisplayAnnotation { get; set; }
    }

    public interface ILabelEngineLayerProperties
    {
        string Expression { get; set; }
        ITextSymbol Symbol { get; set; }
    }

    public interface IAnnotateLayerPropertiesCollection
    {
        void QueryItem(int index, out IAnnotateLayerProperties properties, out IElementCollection placedElements, out IElementCollection unplacedElements);
    }

    public interface IGeoFeatureLayer : IFeatureLayer
    {
        IFeatureRenderer Renderer { get; set; }
        IAnnotateLayerPropertiesCollection AnnotationProperties { get; }
        bool DisplayAnnotation { get; set; }
    }

    public class LabelEngineLayerPropertiesClass : IAnnotateLayerProperties, ILabelEngineLayerProperties
    {
        public esriLabelWhichFeatures LabelWhichFeatures { get; set; }
        public bool DisplayAnnotation { get; set; }
        public string Expression { get; set; } = "[value]";
        public ITextSymbol Symbol { get; set; }
    }

    public abstract class LayerBase : ILayer, ILayerEffects
    {
        public string Name { get; set; }
        public bool Visible { get; set; }
        public short Transparency { get; set; }
        public ISpatialReference SpatialReference { get; set; }
        public virtual IEnvelope AreaOfInterest => new EnvelopeClass();
    }

    public class FeatureLayerClass : LayerBase, IGeoFeatureLayer, IAnnotateLayerPropertiesCollection
    {
        readonly List<LabelEngineLayerPropertiesClass> labelClasses = new List<LabelEngineLayerPropertiesClass> { new LabelEngineLayerPropertiesClass() };

        public IFeatureClass FeatureClass { get; set; }
        public IFeatureRenderer Renderer { get; set; }
        public bool DisplayAnnotation { get; set; }
        public IAnnotateLayerPropertiesCollection AnnotationProperties => this;

        /// <summary>The envelope of the layer's features.</summary>
        public override IEnvelope AreaOfInterest => (FeatureClass as FeatureClass)?.Extent ?? new EnvelopeClass();

        public void QueryItem(int index, out IAnnotateLayerProperties properties, out IElementCollection placedElements, out IElementCollection unplacedElements)
        {
            // There is only one label class, so any index but 0 throws
            // ArgumentOutOfRangeException, where ArcMap's collection holds every label class of
            // the layer.
            properties = labelClasses[index];
            placedElements = null;
            unplacedElements = null;
        }
    }

    public interface ILayerFile
    {
        ILayer Layer { get; }
        void Open(string path);
        void Close();
    }

    /// <summary>Layer files are not read: an existing one gives a plain feature layer.</summary>
    public class LayerFileClass : ILayerFile
    {
        public ILayer Layer { get; private set; }

        public void Open(string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException("Layer file not found.", path);
            Layer = new FeatureLayerClass { Name = Path.GetFileNameWithoutExtension(path) };
        }

        public void Close() { Layer = null; }
    }

    public interface IWMTSLayer { bool Connect(IName name); }

    /// <summary>A WMTS layer: connects to the layer named in the connection's LayerName.</summary>
    public class WMTSLayerClass : LayerBase, IWMTSLayer
    {
        public bool Connect(IName name)
        {
            var properties = ((IWMTSConnectionName)name).ConnectionProperties;
            var description = (IWMTSServiceDescription)name.Open();
            string layerName = (string)properties.GetProperty("LayerName");
            for (int i = 0; i < description.LayerDescriptionCount; i++)
            {
                IWMTSLayerDescription layer = description.get_LayerDescription(i);
                if (layer.Identifier == layerName)
                {
                    Name = layer.Title;
                    Visible = true;
                    return true;
                }
            }
            return false;
        }
    }

    public interface IEnumLayer
    {
        ILayer Next();
        void Reset();
    }

    public interface IMap
    {
        int LayerCount { get; }
        double MapScale { get; set; }
        ISpatialReference SpatialReference { get; set; }
        void AddLayer(ILayer layer);
        void DeleteLayer(ILayer layer);
        void MoveLayer(ILayer layer, int toIndex);
        ILayer get_Layer(int index);
        IEnumLayer get_Layers(UID uid, bool recursive);
    }

    public interface IActiveView
    {
        IEnvelope Extent { get; set; }
        IMap FocusMap { get; }
        IScreenDisplay ScreenDisplay { get; }
        void Refresh();
        void PartialRefresh(esriViewDrawPhase phase, object data, IEnvelope envelope);
    }

    /// <summary>The data view: a map and its view are one object, as in ArcMap.</summary>
    public class MapClass : IMap, IActiveView
    {
        readonly List<ILayer> layers = new List<ILayer>();
        IEnvelope extent = new EnvelopeClass();

        public MapClass() { ScreenDisplay = new ScreenDisplayClass(() => extent); }

        public int LayerCount => layers.Count;
        public double MapScale { get; set; }
        public ISpatialReference SpatialReference { get; set; }
        public IMap FocusMap => this;
        public IScreenDisplay ScreenDisplay { get; }

        /// <summary>A copy, as ArcMap gives; setting it keeps a copy in the map's spatial reference.</summary>
        public IEnvelope Extent
        {
            get { return extent.Envelope; }
            set { extent = value.Envelope; extent.SpatialReference = SpatialReference; }
        }

        /// <summary>A new layer goes to the top (index 0).</summary>
        public void AddLayer(ILayer layer) { layers.Insert(0, layer); }
        public void DeleteLayer(ILayer layer) { layers.Remove(layer); }
        public ILayer get_Layer(int index) => layers[index];

        public void MoveLayer(ILayer layer, int toIndex)
        {
            if (!layers.Remove(layer)) throw new ArgumentException("The layer is not in the map.");
            layers.Insert(Math.Min(Math.Max(toIndex, 0), layers.Count), layer);
        }

        /// <summary>
        /// uid and recursive are ignored, and every top-level layer comes from a snapshot. ArcMap
        /// instead filters by the UID's layer interface and, when recursive, walks into group
        /// layers.
        /// </summary>
        public IEnumLayer get_Layers(UID uid, bool recursive) => new LayerEnumerator(layers.ToList());

        // Nothing is drawn.
        public void Refresh() { }
        public void PartialRefresh(esriViewDrawPhase phase, object data, IEnvelope envelope) { }

        class LayerEnumerator : IEnumLayer
        {
            readonly List<ILayer> snapshot;
            int position;
            public LayerEnumerator(List<ILayer> snapshot) { this.snapshot = snapshot; }
            public ILayer Next() => position < snapshot.Count ? snapshot[position++] : null;
            public void Reset() { position = 0; }
        }
    }
}
