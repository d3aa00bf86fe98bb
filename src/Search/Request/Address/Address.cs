/*
 * Holds one address entry as read from a JSON search response and builds two display strings from
 * it. The serializer fills point, extendedData and value through their DataMember names, while
 * header and body carry no DataMember attribute and are computed on each read from extendedData.
 * Both computed properties dereference extendedData directly, so it must be set before either is
 * read.
 */
namespace MilaTro.Engine.PrileNor.Services.Search.Request.Address
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class Address
    {

        Point pointField;

        ExtendedData extendedDataField;

        string valueField;

        [System.Runtime.Serialization.DataMemberAttribute(Name = "point")]
        public Point point
        {
            get
            {
                return this.pointField;
            }
            set
            {
                this.pointField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "extendedData")]
        public ExtendedData extendedData
        {
            get
            {
                return this.extendedDataField;
            }
            set
            {
                this.extendedDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "value")]
        public string value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }

        /// <summary>
        /// Joins city and street when both are non-empty, else takes whichever one is present, else
        /// returns null; for example cityName "Lublin" with an empty streetName gives "Lublin".
        /// </summary>
        public string header
        {
            get
            {
                string result = null;

                if (!string.IsNullOrEmpty(extendedData.cityName) && !string.IsNullOrEmpty(extendedData.streetName))
                {
                    result = string.Format("{0}, {1} ", extendedData.cityName, extendedData.streetName);
                }
                else if (!string.IsNullOrEmpty(extendedData.cityName))
                {
                    result = string.Format("{0}", extendedData.cityName);
                }
                else if (!string.IsNullOrEmpty(extendedData.streetName))
                {
                    result = string.Format("{0}", extendedData.streetName);
                }
                else
                {
                    result = null;
                }

                return result;
            }
        }

        

        public string body
        {
            get
            {
                string result = null;

                // Only the municipality is tested; null district or province names format as empty
                // text, so municipality null, district "A" and province "B" yield "pow. A, woj.
                // B".
                if (string.IsNullOrEmpty(extendedData.municipalityName))
                {
                    result = string.Format("pow. {0}, woj. {1}", extendedData.districtName, extendedData.provinceName);
                }
                else
                {
                    result = string.Format("gm. {0}, pow. {1}, woj. {2}", extendedData.municipalityName, extendedData.districtName, extendedData.provinceName);
                }

                return result;
            }
        }
    }
}
