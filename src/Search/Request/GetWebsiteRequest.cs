/*
 * Sends a request through RequestBase, keeps the raw response text, and later deserializes it as a
 * WebsiteResult<string>.
 */
namespace MilaTro.Engine.PrileNor.Services.Search.Request
{
    public class GetWebsiteRequest : RequestBase
    {
        public override string Request(string jsonString)
        {
            Result = base.Request(jsonString);
            return Result;
        }

        string Result;

        public override string url
        {
            get
            {
                return AppConfig.CommercialRequestUrl;
            }
        }

        /// <summary>
        /// Reads the text stored by the latest Request call, so Request must run first.
        /// </summary>
        public WebsiteResult<string> getResult()
        {
            return RequestBase.DeserializeJson<WebsiteResult<string>>(Result);
        }
    }
}
