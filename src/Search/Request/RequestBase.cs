/*
 * Base class for JSON service calls. A subclass supplies url, Request posts a JSON string there
 * and returns the response body, and DeserializeJson turns that body into a typed object. Any
 * failure during the call comes back as a WebException or an Exception whose message starts with a
 * Polish prefix.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Text;

namespace MilaTro.Engine.PrileNor.Services.Search.Request
{
    public class RequestBase
    {
        /// <summary>
        /// Subclasses must override this, because Request reads it first and the catch-all handler
        /// would rethrow the NotImplementedException as a plain Exception.
        /// </summary>
        public virtual string url
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { throw new NotImplementedException(); }
        }

        public virtual string data
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { throw new NotImplementedException(); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void IgnoreBadCertificates()
        {
            // This replaces the application-wide validation callback, so it affects every later
            // HTTPS request. A certificate passes only when there are no SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback =
                (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual string Request(string jsonString)
        {
            string result;
            try
            {
                var httpWebRequest = (HttpWebRequest) WebRequest.Create(url);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";
                // The timeout is in milliseconds, so 100 seconds.
                httpWebRequest.Timeout = 100000;
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(jsonString);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
                var httpWebResponse = (HttpWebResponse) httpWebRequest.GetResponse();
                // GetResponse already throws a WebException for error statuses, so the else branch
                // is reached only by other non-OK answers such as 204.
                if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                {
                    using (var streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                    {
                        result = streamReader.ReadToEnd();
                    }
                }
                else
                {
                    httpWebResponse.Close();
                    throw new WebException("Brak połączenia z usługą.");
                }
            }
            catch (WebException ex)
            {
                // This handler also catches the WebException thrown above. Only the cause's
                // message is kept, not the exception itself or its status.
                throw new WebException("Brak połączenia z usługą. Przyczyna:" + Environment.NewLine + ex.Message);
            }
            catch (Exception ex2)
            {
                throw new Exception("Brak połączenia z usługą. Przyczyna:" + Environment.NewLine + ex2.Message);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static T DeserializeJson<T>(string json)
        {
            // The text is encoded as UTF-16, which DataContractJsonSerializer detects from the
            // bytes.
            using (var memoryStream = new MemoryStream(Encoding.Unicode.GetBytes(json)))
            {
                var dataContractJsonSerializer = new DataContractJsonSerializer(typeof (T));
                return (T) dataContractJsonSerializer.ReadObject(memoryStream);
            }
        }
    }
}
