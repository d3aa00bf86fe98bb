/*
 * Represents one forest land entry deserialized from JSON: plotWkt, value and type come straight
 * from their keys, and extendedData holds a nested ExtendedData object. header and body carry no
 * DataMember, so the serializer ignores them; they compute display text from extendedData on every
 * read. Both dereference extendedData directly, so they rely on the reply having supplied it.
 */
namespace MilaTro.Engine.PrileNor.Services.Search.Request.Forest
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ForestLand
    {
        private ExtendedData _extendedData;
        private string _plotWkt;
        private string _type;
        private string _value;

        [DataMember(Name="extendedData")]
        public ExtendedData extendedData
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._extendedData;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this._extendedData = value;
            }
        }

        public string header
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Formatting through "{0}" turns a null adres into an empty string instead of
                // returning null.
                return string.Format("{0}", this.extendedData.adres);
            }
        }

        public string body
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // rdlp and nadlesnictwo are always written, even when empty; for example rdlp "A"
                // with a null nadlesnictwo gives "rdlp A, nadl. ".
                string str = string.Format("rdlp {0}, nadl. {1}", this.extendedData.rdlp, this.extendedData.nadlesnictwo);
                // Optional parts are appended only when non-empty, obrebLesny before lesnictwo;
                // with obrebLesny "B" and lesnictwo "C" the text ends in ", obr. B, les. C", and
                // when both are empty nothing is added.
                if (!string.IsNullOrEmpty(this.extendedData.obrebLesny))
                {
                    str = str + string.Format(", obr. {0}", this.extendedData.obrebLesny);
                }
                if (!string.IsNullOrEmpty(this.extendedData.lesnictwo))
                {
                    str = str + string.Format(", les. {0}", this.extendedData.lesnictwo);
                }
                return str;
            }
        }

        [DataMember(Name="plotWkt")]
        public string plotWkt
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._plotWkt;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this._plotWkt = value;
            }
        }

        [DataMember(Name="value")]
        public string value
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this._value = value;
            }
        }

        [DataMember(Name="type")]
        public string type
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._type;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this._type = value;
            }
        }
    }
}
