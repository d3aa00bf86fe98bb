using System.IO;
using System.Runtime.Serialization.Json;
using MilaTro.Engine.PrileNor.Services;
using MilaTro.Engine.PrileNor.Services.Authentication.Application;
namespace MilaTro.Engine.PrileNor.Services.Search.Request.Authentication {
    /// <summary>
    /// Class: http request for regulations
    /// </summary>
    public class RegulationsRequest : RequestBase {

        #region Variables
        /// <summary>
        /// Raw JSON text of the last reply, overwritten on each call.
        /// </summary>
        string result;
        #endregion

        #region Properties
        public override string url {
            get {
                return AppConfig.RegulationsRequestUrl;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Metoda get json http request
        /// </summary>
        public void getJsonData(ApplicationPrileNor p) {

            //Utwórz strumien danych 
            using (MemoryStream stream = new MemoryStream()) {

                //Utwori obiekt do serializacji
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(ApplicationPrileNor));
                ser.WriteObject(stream, p);
                // WriteObject leaves the stream at its end; rewinding to zero is what lets the
                // reader see the serialized JSON instead of an empty string.
                stream.Position = 0;
                //teksardr do zczytania strumienia
                using (StreamReader sr = new StreamReader(stream)) {
                    // The whole application is sent as one JSON string in the request body built
                    // by the base class.
                    string data = sr.ReadToEnd();
                    result = Request(data);
                    // The reply is parsed and the parsed form dropped; only the raw text stays in
                    // result.
                    DeserializeJson<RegulationsResponse>(result);
                }
            }
        }
        #endregion
    }
}
