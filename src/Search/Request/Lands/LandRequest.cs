/*
 * Fetches land data for a query and keeps the parsed parcel list until a caller asks for it.
 */
using System.ComponentModel;

namespace MilaTro.Engine.PrileNor.Services.Search.Request.Lands
{
    public class LandRequest : RequestBase
    {
        private string inputBuffer;
        private BindingList<Land> resultBuffer;

        public override string url => AppConfig.LandsRequestUrl;

        /// <summary>
        /// Must run before getResult, which returns null until then; each call replaces the
        /// previous result with the new response's data list.
        /// </summary>
        public void getJsonData(string query)
        {
            //the json input
            inputBuffer = Request(query);
            resultBuffer = DeserializeJson<Lands>(inputBuffer).data;
        }

        public BindingList<Land> getResult()
        {
            return resultBuffer;
        }
    }
}
