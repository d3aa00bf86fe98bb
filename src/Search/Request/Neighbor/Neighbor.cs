/*
 * Data contracts that DataContractJsonSerializer fills from a neighbor reply: Neighbor is the
 * outer object with data, message and result, its data holds an ExtendedData, and ExtendedData's
 * plotProperty nests a PlotProperty. JSON keys are matched by each DataMember Name, so renaming a
 * property keeps the wire format but changing a Name breaks the mapping.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace MilaTro.Engine.PrileNor.Services.Search.Request.Neighbor
{
    /// <summary>
    /// Marked as a data contract, so only members tagged DataMember are serialized; the M-prefixed
    /// backing fields are skipped.
    /// </summary>
    [DataContract]
    public class ExtendedData
    {
        #region Variables

        string MWkt;
        string MArea;
        PlotProperty MPlotProperty;
        string MCreateType;

        #endregion

        #region Properties
        [DataMember(Name = "wkt")]
        public string wkt
        {
            get
            {
                return MWkt;
            }
            set
            {
                MWkt = value;
            }
        }

        /// <summary>
        /// Held as text; no numeric parsing happens here, so callers convert it themselves.
        /// </summary>
        [DataMember(Name = "area")]
        public string area
        {
            get
            {
                return MArea;
            }
            set
            {
                MArea = value;
            }
        }

        [DataMember(Name = "plotProperty")]
        public PlotProperty plotProperty
        {
            get
            {
                return MPlotProperty;
            }
            set
            {
                MPlotProperty = value;
            }
        }
        [DataMember(Name = "createType")]
        public string createType
        {
            get
            {
                return MCreateType;
            }
            set
            {
                MCreateType = value;
            }
        }

        #endregion
    }



    /// <summary>
    /// A key missing from the reply leaves the matching property null instead of failing the parse.
    /// </summary>
    [DataContract]
    public class Neighbor
    {
        #region Variables
        private ExtendedData MData;
        private string MMessage;
        private string MReult;
        #endregion

        #region Properties
        [DataMember(Name = "data")]
        public ExtendedData data
        {
            get
            {
                return MData;
            }
            set
            {
                MData = value;
            }
        }

        [DataMember(Name = "message")]
        public string message
        {
            get
            {
                return MMessage;
            }
            set
            {
                MMessage = value;
            }
        }

        /// <summary>
        /// This comes from the parsed reply's result key, which is distinct from the raw reply text
        /// that NeighborRequest keeps in its own result field.
        /// </summary>
        [DataMember(Name = "result")]
        public string result
        {
            get
            {
                return MReult;
            }
            set
            {
                MReult = value;
            }
        }
        #endregion
    }
}
