/*
 * Sends a query to the neighbor endpoint and parses the reply into a Neighbor. getJsonData must
 * run before getExtendedData or getResult, which return null until then, and each call replaces
 * the previous reply.
 */
using System.Runtime.Serialization.Json;

namespace MilaTro.Engine.PrileNor.Services.Search.Request.Neighbor
{
    public class NeighborRequest : RequestBase
    {

        #region Variables
        /// <summary>
        /// Raw reply text, kept after parsing.
        /// </summary>
        string result;
        /// <summary>
        /// Copy of neighbor.data; null when the reply has no data key.
        /// </summary>
        ExtendedData extendedData;
        MilaTro.Engine.PrileNor.Services.Search.Request.Neighbor.Neighbor neighbor;
        #endregion

        #region Properties
        /// <summary>
        /// Endpoint address taken from AppConfig on every access.
        /// </summary>
        public override string url
        {
            get
            {
                return AppConfig.NeighborRequestUrl;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Metoda get json http request
        /// </summary>
        public void getJsonData(string query)
        {

            //Request url
            result = Request(query);

            //Deserialize json
            neighbor = DeserializeJson<Neighbor>(result);

            //Get properties
            this.extendedData = neighbor.data;
        }


        /// <summary>
        /// Get properties
        /// </summary>
        /// <returns>ExtendedData</returns>
        public ExtendedData getExtendedData()
        {

            //Zwróci wynik
            return this.extendedData;
        }

        /// <summary>
        /// Get properties
        /// </summary>
        /// <returns>Neighbor</returns>
        public MilaTro.Engine.PrileNor.Services.Search.Request.Neighbor.Neighbor getResult()
        {

            //Zwróci wynik
            return this.neighbor;
        }
        #endregion
    }
}
