/*
 * Holds one coordinate pair with its EPSG code and a type string, filled from JSON by the
 * DataMember names.
 */
namespace MilaTro.Engine.PrileNor.Services.Search.Request.Address
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class Point
    {

        /// <summary>
        /// As value types, epsg, x and y are 0 until set, so a response missing these keys cannot
        /// be told apart from one that sends 0.
        /// </summary>
        int epsgField;

        string typeField;

        double xField;

        double yField;

        [System.Runtime.Serialization.DataMemberAttribute(Name = "epsg")]
        public int epsg
        {
            get
            {
                return this.epsgField;
            }
            set
            {
                this.epsgField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "type")]
        public string type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "x")]
        public double x
        {
            get
            {
                return this.xField;
            }
            set
            {
                this.xField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "y")]
        public double y
        {
            get
            {
                return this.yField;
            }
            set
            {
                this.yField = value;
            }
        }

        /// <summary>
        /// Omits epsg and type and formats x and y with the current culture, so under a
        /// decimal-comma culture x 1.5, y 2 prints "Point(1,5,2)".
        /// </summary>
        public override string ToString() { return string.Format("Point({0},{1})", x, y); }
    }
}
