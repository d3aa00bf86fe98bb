/*
 * Sends the query through Request to the URL from AppConfig and keeps the data list deserialized
 * from the JSON reply. getResult hands that list out, and gives null until getJsonData has run.
 */
using System.ComponentModel;

namespace MilaTro.Engine.PrileNor.Services.Search.Request.Address
{
    public class AddressRequest : RequestBase
    {
        private string inputBuffer;
        private BindingList<Address> resultBuffer;

        public override string url => AppConfig.AddressRequestUrl;

        public void getJsonData(string query)
        {
            inputBuffer = Request(query);
            resultBuffer = DeserializeJson<Addresses>(inputBuffer).data;
        }

        public BindingList<Address> getResult()
        {
            return resultBuffer;
        }
    }
}
