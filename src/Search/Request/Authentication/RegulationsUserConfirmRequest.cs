/*
 * Sends a serialized ApplicationPrileNorUser to the address in
 * AppConfig.UserConfirmRegulationRequestUrl and reads the reply as a RegulationsResponse,
 * following the same steps as RegulationsIsConfirmRequest with only the url differing. getJsonData
 * does the serialize, request and parse in one call and stores both the raw reply and the parsed
 * object. getRegulation only reads the stored object, so it returns null if called before
 * getJsonData or if parsing gave null.
 */
namespace MilaTro.Engine.PrileNor.Services.Search.Request.Authentication
{
    using MilaTro.Engine.PrileNor.Services.Authentication;
    using MilaTro.Engine.PrileNor.Services.Authentication.Application;
    using MilaTro.Engine.PrileNor.Services.Authentication.Regulations;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization.Json;

    public class RegulationsUserConfirmRequest : RequestBase
    {
        private RegulationsResponse _response;
        private string _responseStr;

        public override string url
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return AppConfig.UserConfirmRegulationRequestUrl;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void getJsonData(ApplicationPrileNorUser p)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(ApplicationPrileNorUser));
                serializer.WriteObject(stream, p);
                // Reset to the start so the reader sees the bytes WriteObject just wrote; leaving
                // the position at the end would yield an empty JSON string.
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
