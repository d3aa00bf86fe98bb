/*
 * Wraps a list of ForestLand entries in the same data, message and result envelope that
 * RegulationsResponse uses for regulations. DataContractJsonSerializer fills each property from
 * the JSON key named in its DataMember attribute. A missing "data" key leaves data null rather
 * than an empty list, so code reading data has to handle null.
 */
namespace MilaTro.Engine.PrileNor.Services.Search.Request.Forest
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract]
    public class ForestLands
    {
        /// <summary>
        /// BindingList keeps the entries bindable and raises change notifications when items are
        /// added or removed through the list.
        /// </summary>
        private BindingList<ForestLand> _forestLands;
        private string _message;
        private string _result;

        [DataMember(Name="data")]
        public BindingList<ForestLand> data
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._forestLands;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this._forestLands = value;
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
