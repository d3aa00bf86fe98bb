/*
 * Holds one land parcel read from JSON by its DataContract names, and builds two display strings
 * from the nested extended data.
 */
using System.Runtime.Serialization;

namespace MilaTro.Engine.PrileNor.Services.Search.Request.Lands
{
    [DataContract]
    public class Land
    {
        [DataMember(Name = "extendedData")]
        public ExtendedData extendedData { get; set; }

        [DataMember(Name = "plotWkt")]
        public string plotWkt { get; set; }

        [DataMember(Name = "value")]
        public string value { get; set; }

        /// <summary>
        /// Computed on each get and left out of serialization since it has no DataMember; plot
        /// number fills {0}, and precinct number goes in the parentheses at {3}.
        /// </summary>
        public string header =>
            string.Format("dz. {0}, {1}, obr. {2} ({3})",
                extendedData.plotNumber, extendedData.cadastralUnitName,
                extendedData.precinctName, extendedData.precinctNumber);

        public string body =>
            string.Format("pow. {0}, woj. {1}",
                extendedData.districtName, extendedData.provinceName);

        public Land()
        {
        }
    }
}
