/*
 * Carries the cadastral description of one plot from a lands search response, mapped from JSON by
 * DataMember names onto nine string properties. Unlike the Address ExtendedData it has no computed
 * display members, and ToString is its only formatting. Only the attributed properties are
 * serialized, as the private backing fields carry no DataMember attribute.
 */
namespace MilaTro.Engine.PrileNor.Services.Search.Request.Lands
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class ExtendedData
    {
        /// <summary>
        /// Every field, identifiers and numbers included, is a string with no initializer, so
        /// values stay null until set and are kept as the exact text received without numeric
        /// parsing.
        /// </summary>
        string plotIdField;

        string precinctNameField;

        string plotNumberField;

        string precinctNumberField;

        string cadastralUnitNameField;

        string plotSheetField;

        string plotCardField;

        string districtNameField;

        string provinceNameField;

        /// <summary>
        /// The Name values are the JSON keys and must match the response exactly; renaming a
        /// property leaves the wire name unchanged, while editing a Name breaks the mapping.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "plotId")]
        public string plotId
        {
            get
            {
                return this.plotIdField;
            }
            set
            {
                this.plotIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "precinctName")]
        public string precinctName
        {
            get
            {
                return this.precinctNameField;
            }
            set
            {
                this.precinctNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "plotNumber")]
        public string plotNumber
        {
            get
            {
                return this.plotNumberField;
            }
            set
            {
                this.plotNumberField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "precinctNumber")]
        public string precinctNumber
        {
            get
            {
                return this.precinctNumberField;
            }
            set
            {
                this.precinctNumberField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "cadastralUnitName")]
        public string cadastralUnitName
        {
            get
            {
                return this.cadastralUnitNameField;
            }
            set
            {
                this.cadastralUnitNameField= value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "plotSheet")]
        public string plotSheet
        {
            get
            {
                return this.plotSheetField;
            }
            set
            {
                this.plotSheetField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "plotCard")]
        public string plotCard
        {
            get
            {
                return this.plotCardField;
            }
            set
            {
                this.plotCardField = value;
            }
        }

        /// <summary>
        /// districtName and provinceName share their JSON keys with the Address ExtendedData, but
        /// the two classes are unrelated types, so values cannot be passed between them without
        /// copying.
        /// </summary>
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
        /// Joins all nine fields in declaration order with ", "; null fields print as empty, so an
        /// object with only plotId "A" set gives "A, , , , , , , , ".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}", plotId, precinctName, plotNumber, precinctNumber, cadastralUnitName, plotSheet, plotCard, districtName, provinceName);
        }
    }
}
