// Stand-in for the PrileNor web services: a small HTTP server on 127.0.0.1 that answers the add-in's
// requests from data.json. Each service has its own path; requests and replies are JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using Newtonsoft.Json.Linq;

namespace PrileNorServices
{
    public class ServicesServer
    {
        /// <summary>The AppConfig address names and the path that serves each.</summary>
        public static readonly IReadOnlyList<KeyValuePair<string, string>> Paths = new Dictionary<string, string>
        {
            ["AddressRequestUrl"] = "/search/address/",
            ["LandsRequestUrl"] = "/search/lands/",
            ["NeighborRequestUrl"] = "/neighbor/",
            ["ForestRequestUrl"] = "/search/forest/",
            ["AuthenticationRequestUrl"] = "/auth/authentication/",
            ["RegulationsRequestUrl"] = "/auth/regulations/",
            ["IsConfirmRequestUrl"] = "/auth/regulations/isconfirm/",
            ["ConfirmRequestUrl"] = "/auth/regulations/confirm/",
            ["UserConfirmRegulationRequestUrl"] = "/auth/regulations/userconfirmregulation/",
            ["MapRequestUrl"] = "/maps/",
            ["CommercialRequestUrl"] = "/commercial/",
        }.ToList();

        const string WmtsPath = "/wmts";

        readonly HttpListener listener = new HttpListener();
        readonly JObject data;
        /// <summary>The regulation ids that each user (by UUID) has confirmed.</summary>
        readonly Dictionary<string, HashSet<int>> confirmed = new Dictionary<string, HashSet<int>>();

        public string BaseUrl { get; }

        public string Url(string addressName) => BaseUrl + Paths.First(p => p.Key == addressName).Value.TrimStart('/');

        ServicesServer(int port, string dataFile)
        {
            data = JObject.Parse(File.ReadAllText(dataFile, Encoding.UTF8));
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUrl);
        }

        /// <summary>Starts serving data.json beside this program; port 0 takes a free one.</summary>
        public static ServicesServer Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var server = new ServicesServer(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"));
            server.listener.Start();
            new Thread(server.Serve) { IsBackground = true }.Start();
            return server;
        }

        public void Stop() { listener.Close(); }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            int status = 200;
            string contentType = "application/json; charset=utf-8", body;
            try
            {
                string path = context.Request.Url.AbsolutePath.TrimEnd('/');
                if (path == WmtsPath)
                {
                    contentType = "application/xml; charset=utf-8";
                    body = Capabilities();
                }
                else
                {
                    string name = Paths.FirstOrDefault(p => p.Value.TrimEnd('/') == path).Key;
                    string text = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    if (name == null) { status = 404; body = "{}"; }
                    else body = Reply(name, JObject.Parse(text)).ToString(Newtonsoft.Json.Formatting.None);
                }
            }
            catch (Exception e)
            {
                status = 400;
                body = new JObject { ["result"] = "false", ["message"] = e.Message }.ToString();
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        JObject Reply(string name, JObject request)
        {
            switch (name)
            {
                case "AddressRequestUrl": return Search("addresses", request);
                case "LandsRequestUrl": return Search("lands", request);
                case "ForestRequestUrl": return Search("forests", request);
                case "NeighborRequestUrl": return Neighbor(request);
                case "AuthenticationRequestUrl": return Authenticate(request);
                case "RegulationsRequestUrl": return Result("true", new JArray(Regulations(request)));
                case "IsConfirmRequestUrl": return Result("true", new JArray(Regulations(request, confirmedOnes: false)));
                case "UserConfirmRegulationRequestUrl": return Result("true", new JArray(Regulations(request, confirmedOnes: true)));
                case "ConfirmRequestUrl": return Confirm(request);
                case "MapRequestUrl": return Result(true, Maps((string)request["appName"]));
                default: return Commercial(request);
            }
        }

        static JObject Result(JToken result, JToken items, string message = "SUCCESS") =>
            new JObject { ["data"] = items, ["message"] = message, ["result"] = result };

        /// <summary>The items whose value holds every word of the query, case aside.</summary>
        JObject Search(string list, JObject request)
        {
            string[] words = ((string)request["query"] ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var items = data[list].Where(item => words.All(w => ((string)item["value"]).IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0));
            return Result("true", new JArray(items));
        }

        /// <summary>
        /// The plot under the point ("x" carries the latitude, "y" the longitude), as a new
        /// selection, added to the sent one, or taken out of it when it lies within.
        /// </summary>
        JObject Neighbor(JObject request)
        {
            var reader = new WKTReader();
            var point = new Point((double)request["point"]["y"], (double)request["point"]["x"]);
            JToken plot = data["plots"].FirstOrDefault(p => reader.Read((string)p["wkt"]).Covers(point));
            if (plot == null)
                return Result("false", null, "Brak działki we wskazanej lokalizacji");

            Geometry shape = reader.Read((string)plot["wkt"]);
            string sentWkt = (string)request["wkt"];
            Geometry sent = string.IsNullOrEmpty(sentWkt) ? null : reader.Read(sentWkt);
            string createType;
            Geometry selection;
            if (sent == null || request["geomMerge"]?.Value<bool>() != true || !sent.Intersects(shape))
            {
                createType = "NEW_PLOT";
                selection = shape;
            }
            else if (sent.Covers(shape))
            {
                createType = "MERGE_PLOT";
                selection = sent.Difference(shape);
            }
            else
            {
                createType = "ADD_PLOT";
                selection = sent.Union(shape);
            }
            // Square degrees to square metres, near the selection's latitude.
            double latitude = selection.IsEmpty ? 0 : selection.Centroid.Y;
            double area = selection.Area * 111320 * Math.Cos(latitude * Math.PI / 180) * 110574;
            return Result("true", new JObject
            {
                ["wkt"] = selection.AsText(),
                ["area"] = area.ToString("0", System.Globalization.CultureInfo.InvariantCulture),
                ["plotProperty"] = plot["plotProperty"],
                ["createType"] = createType
            });
        }

        JObject Authenticate(JObject request)
        {
            JToken user = data["users"].FirstOrDefault(u => (string)u["username"] == (string)request["username"]);
            string message = user == null ? "NO_SUCH_USER"
                : (string)user["password"] != (string)request["password"] ? "INVALID_PASSWORD"
                : (string)user["status"];
            return message == "SUCCESS" ? Result("true", user["uuid"], message) : Result("false", null, message);
        }

        IEnumerable<JToken> Regulations(JObject request) => data["regulations"][(string)request["appName"] ?? ""] ?? new JArray();

        bool KnownUser(string uuid) => data["users"].Any(u => (string)u["uuid"] == uuid);

        /// <summary>The app's regulations that the user has, or has not, confirmed.</summary>
        IEnumerable<JToken> Regulations(JObject request, bool confirmedOnes)
        {
            HashSet<int> ids;
            lock (confirmed)
                ids = confirmed.TryGetValue((string)request["userUUID"] ?? "", out HashSet<int> kept) ? new HashSet<int>(kept) : new HashSet<int>();
            return Regulations(request).Where(r => ids.Contains((int)r["id"]) == confirmedOnes);
        }

        /// <summary>Records the user's confirmation of the regulations sent.</summary>
        JObject Confirm(JObject request)
        {
            string uuid = (string)request["userUUID"];
            if (!KnownUser(uuid))
                return Result(true, false, "NO_SUCH_USER");
            lock (confirmed)
            {
                if (!confirmed.ContainsKey(uuid)) confirmed[uuid] = new HashSet<int>();
                foreach (JToken regulation in request["regulation"] ?? new JArray())
                    confirmed[uuid].Add((int)regulation["id"]);
            }
            return Result(true, true);
        }

        /// <summary>The app's base maps, each pointing at this server's WMTS path.</summary>
        JArray Maps(string appName)
        {
            var maps = new JArray();
            foreach (JToken map in data["maps"][appName ?? ""] ?? new JArray())
            {
                var copy = (JObject)map.DeepClone();
                copy["url"] = BaseUrl + WmtsPath.TrimStart('/');
                maps.Add(copy);
            }
            return maps;
        }

        string Capabilities()
        {
            XNamespace wmts = "http://www.opengis.net/wmts/1.0", ows = "http://www.opengis.net/ows/1.1";
            var layers = ((JObject)data["maps"]).Properties().SelectMany(app => app.Value)
                .Select(map => new XElement(wmts + "Layer",
                    new XElement(ows + "Title", (string)map["display"]["serviceName"]),
                    new XElement(ows + "Identifier", (string)map["layerName"])));
            return new XDocument(new XElement(wmts + "Capabilities", new XAttribute(XNamespace.Xmlns + "ows", ows),
                new XElement(wmts + "Contents", layers))).ToString();
        }

        /// <summary>This is an ad service: a plain page made for the user and the app.</summary>
        JObject Commercial(JObject request)
        {
            JToken user = data["users"].FirstOrDefault(u => (string)u["uuid"] == (string)request["userUUID"]);
            string greeting = user == null ? "Witaj!" : "Witaj, " + WebUtility.HtmlEncode((string)user["username"]) + "!";
            string page = "<html><body><h3>" + greeting + "</h3><p>" + WebUtility.HtmlEncode((string)request["appName"] + " " + (string)request["version"]) + "</p></body></html>";
            return Result(true, page);
        }
    }
}
