// Stand-in for ArcMap's ArcObjects API (ESRI.ArcGIS.GISClient): only what the add-in calls.
// A WMTS connection reads the layers' identifiers and titles from the GetCapabilities document.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.GISClient
{
    public interface IWMTSLayerDescription
    {
        string Identifier { get; }
        string Title { get; }
    }

    public interface IWMTSServiceDescription
    {
        int LayerDescriptionCount { get; }
        IWMTSLayerDescription get_LayerDescription(int index);
    }

    public interface IWMTSConnection { }

    public interface IWMTSConnectionFactory
    {
        IWMTSConnection Open(IPropertySet connectionProperties, int flags, ITrackCancel cancel);
    }

    public interface IWMTSConnectionName { IPropertySet ConnectionProperties { get; set; } }

    public class WMTSConnectionFactoryClass : IWMTSConnectionFactory
    {
        /// <summary>
        /// Here the flags and the cancel tracker are ignored, so the capabilities download cannot
        /// be stopped, whereas in ArcObjects the tracker lets a caller cancel the open.
        /// </summary>
        public IWMTSConnection Open(IPropertySet connectionProperties, int flags, ITrackCancel cancel) => new WMTSConnection(connectionProperties);
    }

    public class WMTSConnectionNameClass : IWMTSConnectionName, IName
    {
        public IPropertySet ConnectionProperties { get; set; }
        public object Open() => new WMTSConnection(ConnectionProperties);
    }

    class WMTSConnection : IWMTSConnection, IWMTSServiceDescription
    {
        readonly List<LayerDescription> layers;

        public WMTSConnection(IPropertySet properties)
        {
            using (var client = new WebClient())
            {
                if (properties.GetProperty("User") is string user && user.Length > 0)
                    client.Credentials = new NetworkCredential(user, properties.GetProperty("Password") as string);
                XDocument capabilities = XDocument.Parse(client.DownloadString((string)properties.GetProperty("URL")));
                layers = capabilities.Descendants().Where(e => e.Name.LocalName == "Layer")
                    .Select(e => new LayerDescription(Child(e, "Identifier"), Child(e, "Title"))).ToList();
            }
        }

        static string Child(XElement element, string localName) =>
            element.Elements().FirstOrDefault(c => c.Name.LocalName == localName)?.Value;

        public int LayerDescriptionCount => layers.Count;
        public IWMTSLayerDescription get_LayerDescription(int index) => layers[index];

        class LayerDescription : IWMTSLayerDescription
        {
            public LayerDescription(string identifier, string title) { Identifier = identifier; Title = title; }
            public string Identifier { get; }
            public string Title { get; }
        }
    }
}
