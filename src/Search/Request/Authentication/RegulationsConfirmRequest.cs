using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using MilaTro.Engine.PrileNor.Services.Authentication.Regulations;

namespace MilaTro.Engine.PrileNor.Services.Search.Request.Authentication
{
    /// <summary>
    /// A single-use request: call getJsonData first, then getResult or getData read the stored
    /// reply.
    /// </summary>
    public class RegulationsConfirmRequest : RequestBase
    {
        /// <summary>
        /// Adres url usługi przetwarzającej
        /// </summary>
        public override string url
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return AppConfig.ConfirmRequestUrl; }
        }

        /// <summary>
        /// Odpowiedź usługi przetwarzającej w formacie json
        /// </summary>
        private string _jsonData;

        /// <summary>
        /// Odpowiedź uzyskana od usługi przetwarzającej
        /// </summary>
        private WebsiteResult<bool> _result;

        /// <summary>
        /// Wysyła do usługi potwierdzenie regulaminu przez użytkownika i zapamiętuje odpowiedź.
        /// </summary>
        /// <param name="regulation">Potwierdzany regulamin użytkownika</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void getJsonData(UserRegulation regulation)
        {
            #region Budowanie zestawu parametrów do wysłania do Website

            using (MemoryStream memoryStream = new MemoryStream())
            {
                DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(typeof (UserRegulation));
                {
                    dataContractJsonSerializer.WriteObject(memoryStream, regulation);
                    // The stream must be rewound after WriteObject, or the reader starts at the
                    // end and gets an empty string.
                    memoryStream.Position = 0L;
                    using (StreamReader streamReader = new StreamReader(memoryStream))
                    {
                        string text = streamReader.ReadToEnd();

                        // Any network failure or non-OK status throws here, leaving _jsonData and
                        // _result as they were before the call.
                        _jsonData = this.Request(text);

                        // A reply that does not match WebsiteResult<bool> throws a
                        // SerializationException, which is not wrapped like the network errors
                        // above.
                        _result = RequestBase.DeserializeJson<WebsiteResult<bool>>(_jsonData);
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Zwraca wartosc json wiadomosci
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool getResult()
        {
            // Calling this before a successful getJsonData throws NullReferenceException because
            // _result is still null.
            return _result.result;
        }

        /// <summary>
        /// Zwraca dane
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool getData()
        {
            // Same precondition as getResult: getJsonData must have completed without throwing.
            return _result.data;
        }
    }
}
