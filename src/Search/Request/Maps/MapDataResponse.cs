/*
 * Data contracts describing one map layer as it appears in the map service's JSON reply.
 * MapDataResponse holds the layer's source address, projection, grid set, image format and
 * transparency. It nests a Display block for how the layer appears in the interface and an Auth
 * block of credentials for the layer's source. Every scalar is kept as a string, so any numeric
 * value such as displayOrder or transparency must be parsed by the caller.
 */
using System.Runtime.Serialization;

namespace MilaTro.Engine.PrileNor.Services.Search.Request.Maps
{
    [DataContract()]
    public class MapDataResponse
    {
        private string _layerName;
        private string _url;
        private string _type;
        private string _epsg;
        private string _gridset;
        private string _format;
        /// <summary>
        /// These nested objects stay null when the JSON entry lacks the display or auth key.
        /// </summary>
        private Display _display;
        private Auth _auth;
        private string _transparency;

        [DataMember(Name = "layerName")]
        public string layerName
        {
            get { return _layerName; }
            set { _layerName = value; }
        }
        [DataMember(Name = "url")]
        public string url
        {
            get { return _url; }
            set { _url = value; }
        }

        [DataMember(Name = "type")]
        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        [DataMember(Name = "epsg")]
        public string epsg
        {
            get { return _epsg; }
            set { _epsg = value; }
        }
        [DataMember(Name = "gridset")]
        public string gridset
        {
            get { return _gridset; }
            set { _gridset = value; }
        }

        [DataMember(Name = "format")]
        public string format
        {
            get { return _format; }
            set { _format = value; }
        }
        [DataMember(Name = "display")]
        public Display display
        {
            get { return _display; }
            set { _display = value; }
        }

        [DataMember(Name="auth")]
        public Auth auth
        {
            get { return _auth; }
            set { _auth = value; }
        }
        [DataMember(Name = "transparency")]
        public string transparency
        {
            get { return _transparency; }
            set { _transparency = value; }
        }
    }
    /// <summary>
    /// Presentation settings for a layer: its label, tooltip, icon and position in the layer list.
    /// </summary>
    [DataContract()]
    public class Display
    {
        private string _serviceName;
        private string _serviceTooltip;
        private string _serviceIcon;
        private string _displayOrder;

        [DataMember(Name = "serviceName")]
        public string serviceName
        {
            get { return _serviceName; }
            set { _serviceName = value; }
        }
        [DataMember(Name = "serviceTooltip")]
        public string serviceTooltip
        {
            get { return _serviceTooltip; }
            set { _serviceTooltip = value; }
        }

        [DataMember(Name = "serviceIcon")]
        public string serviceIcon
        {
            get { return _serviceIcon; }
            set { _serviceIcon = value; }
        }

        [DataMember(Name = "displayOrder")]
        public string displayOrder
        {
            get { return _displayOrder; }
            set { _displayOrder = value; }
        }
        /// <summary>
        /// This is not a DataMember, so it is never serialized. It derives a control name from
        /// displayOrder: "3" gives "toogleButton_3", and a null displayOrder gives "toogleButton_"
        /// because string concatenation treats null as empty.
        /// </summary>
        public string toogleButtonName
        {
            get {
                return "toogleButton_" + displayOrder;            
            }
        }
    }
    /// <summary>
    /// Username and password pair attached to a layer entry.
    /// </summary>
    [DataContract()]
    public class Auth
    {
        private string _user;
        private string _password;

        [DataMember(Name = "user")]
        public string user
        {
            get { return _user; }
            set { _user = value; }
        }

        [DataMember(Name = "password")]
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }
    }
}
