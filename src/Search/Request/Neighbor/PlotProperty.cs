/*
 * Data contract for a plot's identifying fields inside ExtendedData, filled by
 * DataContractJsonSerializer from the keys obreb, karta, arkusz, numer and id, with a ToString
 * that joins them into one display line.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace MilaTro.Engine.PrileNor.Services.Search.Request.Neighbor
{
    [DataContract]
    public class PlotProperty
    {

        #region Variables
        private string MObreb;
        private string MKarta;
        private string MArkusz;
        private string MNumer;
        private string MId;
        #endregion

        #region Properties
        [DataMember(Name = "obreb")]
        public string obreb
        {
            get
            {
                return MObreb;
            }
            set
            {
                MObreb = value;
            }
        }

        [DataMember(Name = "karta")]
        public string karta
        {
            get
            {
                return MKarta;
            }
            set 
            {
                MKarta = value;
            }
        }

        [DataMember(Name = "arkusz")]
        public string arkusz
        {
            get
            {
                return MArkusz;
            }
            set 
            {
                MArkusz = value;
            }
        }

        [DataMember(Name = "numer")]
        public string numer
        {
            get
            {
                return MNumer;
            }
            set
            {
                MNumer = value;
            }
        }

        /// <summary>
        /// Deserialized but left out of ToString, so two plots with the same display text can still
        /// differ by id.
        /// </summary>
        [DataMember(Name = "id")]
        public string id
        {
            get {
                return MId;
            }
            set {
                MId = value;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Builds the label from four fields in a fixed order, e.g. obreb 12, karta 3, arkusz 5 and
        /// numer 45/2 give "obr. 12, k. m. 3, arkusz 5, dz. nr. 45/2"; a null field prints as empty
        /// text.
        /// </summary>
        public override string ToString()
        {
            return String.Format("obr. {0}, k. m. {1}, arkusz {2}, dz. nr. {3}", obreb, karta, arkusz, numer);
        }
        #endregion
    }
}
