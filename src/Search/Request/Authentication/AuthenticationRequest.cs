/*
 * Sends a login request and interprets the reply. getJsonData serializes the credentials to JSON,
 * passes them to the inherited Request method and keeps the deserialized reply in res. The getters
 * then read from that stored reply, so getJsonData must run first.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using MilaTro.Engine.PrileNor.Services.Authentication;

namespace MilaTro.Engine.PrileNor.Services.Search.Request.Authentication
{
    public class AuthenticationRequest : RequestBase
    {
        string jsonResult;

        public override string url
        {
            get { return AppConfig.AuthenticationRequestUrl; }
        }

        public void getJsonData(AuthenticationParam p)
        {
            MemoryStream msObj = new MemoryStream();
            DataContractJsonSerializer s = new DataContractJsonSerializer(typeof(AuthenticationParam));
            //Serializacja
            s.WriteObject(msObj, p);
            // WriteObject leaves the stream at its end; without rewinding, ReadToEnd would return
            // an empty string.
            msObj.Position = 0;
            StreamReader sr = new StreamReader(msObj);
            string json = sr.ReadToEnd();
            sr.Close();
            msObj.Close();
            jsonResult = Request(json);
            res = DeserializeJson<AutenticationResponse>(jsonResult);
        }       

        /// <summary>
        /// Null until getJsonData completes, so getUuid, getResult and getMessage throw
        /// NullReferenceException if called earlier.
        /// </summary>
        AutenticationResponse res;

        public string getUuid()
        {
            return res.data;
        }

        public string getResult()
        {
            return res.result;
        }

        /// <summary>
        /// Maps the server status code in message to a Polish user-facing sentence; for example,
        /// INVALID_PASSWORD gives the wrong-password text.
        /// </summary>
        public string getMessage()
        {
            string mess;
            switch (res.message)
            {
                case "SUCCESS":
                    mess = "Logowanie zakończone powodzeniem.";
                    break;               
                case "USER_NOT_VERYFIED":
                    mess = "Użytkownik niezweryfikowany.";
                    break;
                case "USER_BLOCKED":
                    mess = "Użytkownik zablokowany.";
                    break;
                case "INVALID_PASSWORD":
                    mess = "Niepoprawne hasło.";
                    break;
                case "NO_SUCH_USER":
                    mess = "Nie znaleziono użytkownika o podanych danych.";
                    break;
                // Unknown codes and a null message both end up here, so callers must handle a null
                // return.
                default:
                    mess = null;
                    break;
            }
            return mess;
        }



    }
}
