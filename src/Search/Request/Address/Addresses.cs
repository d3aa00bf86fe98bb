/*
 * Wraps a list of Address entries together with two status strings from one address search
 * response, mapped by the DataMember names data, message and result.
 */
namespace MilaTro.Engine.PrileNor.Services.Search.Request.Address
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class Addresses
    {

        /// <summary>
        /// A BindingList raises ListChanged on add, remove and item replacement, so a bound list
        /// control follows changes; it has no initializer and is null until assigned.
        /// </summary>
        System.ComponentModel.BindingList<Address> dataField;

        string messageField;

        string resultField;

        [System.Runtime.Serialization.DataMemberAttribute(Name = "data")]
        public System.ComponentModel.BindingList<Address> data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "message")]
        public string message
        {
            get
            {
                return this.messageField;
            }
            set
            {
                this.messageField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "result")]
        public string result
        {
            get
            {
                return this.resultField;
            }
            set
            {
                this.resultField = value;
            }
        }
    }
}
