/*
 * Describes the JSON reply shape shared by both regulation requests: a list of Regulation items
 * under "data" and two strings under "message" and "result". DataContractJsonSerializer maps each
 * JSON key to the property with the matching DataMember name, and because the private fields carry
 * no attributes, only the properties take part. A key missing from the reply leaves its property
 * null.
 */
namespace MilaTro.Engine.PrileNor.Services.Search.Request.Authentication
{
    using MilaTro.Engine.PrileNor.Services.Authentication.Regulations;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract]
    public class RegulationsResponse
    {
        private string _message;
        /// <summary>
        /// BindingList raises list-change notifications, so the list handed out by getRegulation
        /// can be bound to a UI control as it is.
        /// </summary>
        private BindingList<Regulation> _regulations;
        private string _result;

        [DataMember(Name="data")]
        public BindingList<Regulation> data
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._regulations;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this._regulations = value;
            }
        }

        [DataMember(Name="message")]
        public string message
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._message;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this._message = value;
            }
        }

        [DataMember(Name="result")]
        public string result
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._result;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this._result = value;
            }
        }
    }
}
