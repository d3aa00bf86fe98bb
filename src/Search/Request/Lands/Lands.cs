/*
 * Wraps a land search response: the parcel list under "data" plus the "message" and "result"
 * strings.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace MilaTro.Engine.PrileNor.Services.Search.Request.Lands
{
    [DataContract]
    public class Lands
    {
        /// <summary>
        /// Being a BindingList, the parsed parcels can be bound directly once LandRequest.getResult
        /// returns them.
        /// </summary>
        [DataMember(Name = "data")]
        public BindingList<Land> data { get; set; }

        [DataMember(Name = "message")]
        public string message { get; set; }

        [DataMember(Name = "result")]
        public string result { get; set; }
        public Lands()
        {
        }
    }
}
