/*
 * Carries the named administrative parts of one address, filled from JSON by the DataMember names.
 * Address.header reads cityName and streetName, and Address.body reads the other three, each
 * guarding only some of them with IsNullOrEmpty. A class of the same simple name exists in the
 * Lands namespace, so code that sees both namespaces must qualify the one it means.
 */
namespace MilaTro.Engine.PrileNor.Services.Search.Request.Address
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ExtendedData
    {

        /// <summary>
        /// No field has an initializer, so any key absent from the response leaves its property
        /// null.
        /// </summary>
        string cityNameField;

        string streetNameField;

        string municipalityNameField;

        string districtNameField;

        string provinceNameField;

        [System.Runtime.Serialization.DataMemberAttribute(Name = "cityName")]
        public string cityName
        {
            get
            {
                return this.cityNameField;
            }
            set
            {
                this.cityNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "streetName")]
        public string streetName
        {
            get
            {
                return this.streetNameField;
            }
            set
            {
                this.streetNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "municipalityName")]
        public string municipalityName
        {
            get
            {
                return this.municipalityNameField;
            }
            set
            {
                this.municipalityNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "districtName")]
        public string districtName
        {
            get
            {
                return this.districtNameField;
            }
            set
            {
                this.districtNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "provinceName")]
        public string provinceName
        {
            get
            {
                return this.provinceNameField;
            }
            set
            {
                this.provinceNameField = value;
            }
        }

        /// <summary>
        /// Lists all five parts in declaration order, with null parts as empty text, so an object
        /// with only cityName "Lublin" prints "Lublin, , , , ".
        /// </summary>
        public override string ToString() { return string.Format("{0}, {1}, {2}, {3}, {4}", cityName, streetName, municipalityName, districtName, provinceName); }
    }
}
