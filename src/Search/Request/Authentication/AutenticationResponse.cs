/*
 * Data contract for the JSON reply to a login request, read back by AuthenticationRequest. All
 * three fields stay strings: data holds the value getUuid returns, and message holds a status code
 * that getMessage turns into text.
 */
using System.Runtime.Serialization;
namespace MilaTro.Engine.PrileNor.Services.Search.Request.Authentication
{
    [DataContract()]
    public class AutenticationResponse
    {
        private string _data;

        [DataMember(Name = "data")]
        public string data
        {
            get { return _data; }
            set { _data = value;}
        }

        private string _message;

        [DataMember(Name = "message")]
        public string message
        {
            get { return _message; }
            set { _message = value; }
        }

        private string _result;

        [DataMember(Name = "result")]
        public string result
        {
            get { return _result; }
            set { _result = value; }
        }
    }

    

}
