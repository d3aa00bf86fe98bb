/*
 * Generic JSON envelope for service replies: data carries the typed payload and message a status
 * text. Unlike in AutenticationResponse, result is typed as bool rather than string.
 */
using System.Runtime.Serialization;
namespace MilaTro.Engine.PrileNor.Services.Search.Request
{
    [DataContract()]
    public class WebsiteResult<T>
    {
        private T _data;

        [DataMember(Name = "data")]
        public T data
        {
            get { return _data; }
            set { _data = value; }
        }

        private string _message;

        [DataMember(Name = "message")]
        public string message
        {
            get { return _message; }
            set { _message = value; }
        }

        private bool _result;

        [DataMember(Name = "result")]
        public bool result
        {
            get { return _result; }
            set { _result = value; }
        }
    }
}
