using System.Runtime.Serialization.Json;
using System.ComponentModel;

namespace MilaTro.Engine.PrileNor.Services.Search.Request.Forest
{
    /// <summary>
    /// Class: http request for forests
    /// </summary>
    public class ForestRequest : RequestBase
    {

        #region Variables
        /// <summary>
        /// Raw JSON of the last reply; each call to getJsonData replaces it.
        /// </summary>
        string result;
        /// <summary>
        /// Stays null until getJsonData has run, and also when the reply has no data field, so
        /// getResult can return null.
        /// </summary>
        BindingList<ForestLand> forestLands;
        #endregion

        #region Properties
        public override string url
        {
            get
            {
                // Read on every access, so a change to the config value applies to the next
                // request.
                return AppConfig.ForestRequestUrl;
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
            ForestLands forestLand = DeserializeJson<ForestLands>(result);

            //Get results
            this.forestLands = forestLand.data;
        }


        /// <summary>
        /// Get results of request
        /// </summary>
        /// <returns>BindingList</returns>
        public BindingList<ForestLand> getResult()
        {

            //Zwróci wynik
            return forestLands;
        }
        #endregion
    }
}
