/*
 * Serializes an ApplicationPrileNorUser to JSON with DataContractJsonSerializer, sends that text
 * through the inherited Request method to the address in AppConfig.IsConfirmRequestUrl, and parses
 * the returned string as a RegulationsResponse. The two public methods share state through the
 * cached fields, so getJsonData must run first; until it has stored a response, getRegulation
 * returns null.
 */
namespace MilaTro.Engine.PrileNor.Services.Search.Request.Authentication
{
    using MilaTro.Engine.PrileNor.Services.Authentication;
    using MilaTro.Engine.PrileNor.Services.Authentication.Application;
    using MilaTro.Engine.PrileNor.Services.Authentication.Regulations;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.Serialization.Json;

    public class RegulationsIsConfirmRequest : RequestBase
    {
        /// <summary>
        /// Parsed reply from the last getJsonData call; it stays null until that call stores a
        /// result, which is the case getRegulation checks for.
        /// </summary>
        private RegulationsResponse _response;
        private string _responseStr;

        public override string url
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return AppConfig.IsConfirmRequestUrl;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getJsonData(ApplicationPrileNorUser p)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ApplicationPrileNorUser));
                serializer.WriteObject(stream, p);
                // Rewinds the stream after writing so the reader starts at the first byte; without
                // this ReadToEnd would start at the end and return an empty string.
                stream.Position = 0L;
                using (StreamReader reader = new StreamReader(stream))
                {
                    string json = reader.ReadToEnd();
                    this._responseStr = this.Request(json);
                    this._response = RequestBase.DeserializeJson<RegulationsResponse>(this._responseStr);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BindingList<Regulation> getRegulation()
        {
            if (this._response != null)
            {
                return this._response.data;
            }
            return null;
        }
    }
}
