/*
 * Data contract that serializes login credentials to JSON under the lower-case keys username and
 * password; AuthenticationRequest.getJsonData writes it out as the request body.
 */
using System.Runtime.Serialization;

namespace MilaTro.Engine.PrileNor.Services.Authentication
{
    [DataContract()]
    public class AuthenticationParam
    {
        private string _username;

        [DataMember(Name = "username")]
        public string username
        {
            get { return _username; }
            set {
                _username = value; 
            }
        }

        private string _password;

        [DataMember(Name = "password")]
        public string password
        {
            get { return _password; }
            set { 
                _password = value;
            }
        }

    }
}
