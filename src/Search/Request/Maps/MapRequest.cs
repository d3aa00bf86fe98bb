/*
 * Fetches the list of map layers. Request sends to the map URL and caches the raw reply, which
 * getResponse later deserializes into a result envelope of MapDataResponse items.
 */
using System.Collections.Generic;
using MilaTro.Engine.PrileNor.Services.Search.Request.Authentication;
namespace MilaTro.Engine.PrileNor.Services.Search.Request.Maps
{
    public class MapRequest : RequestBase
    {
        string jsonResult;
        public override string url
        {
            get { 
                return AppConfig.MapRequestUrl; 
            }
        }
        public override string Request(string jsonString)
        {
           jsonResult = base.Request(jsonString);
           return jsonResult;
        }

        /// <summary>
        /// Reads the cached reply, so Request must be called first.
        /// </summary>
        public WebsiteResult<List<MapDataResponse>> getResponse()
        {
            return DeserializeJson<WebsiteResult<List<MapDataResponse>>>(jsonResult);
        }
      
    }

    
}
