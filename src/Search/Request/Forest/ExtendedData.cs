/*
 * Carries the descriptive fields of one forest land record as read from JSON: adres plus the
 * values keyed lesnictwo, obrebLesny, nadlesnictwo and rdlp. Each property is bound to its JSON
 * key by an explicit DataMember name, so renaming a C# property leaves the wire format unchanged,
 * but editing a Name string does not. ToString joins all five values into one comma-separated
 * line, and ForestLand builds its header and body text from these same properties.
 */
namespace MilaTro.Engine.PrileNor.Services.Search.Request.Forest
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ExtendedData
    {
        /// <summary>
        /// No field has a default, so each holds null until the serializer or a setter assigns it.
        /// </summary>
        private string _adres;
        private string _lesnictwo;
        private string _nadlesnictwo;
        private string _obrebLesny;
        private string _rdlp;

        [DataMember(Name="adres")]
        public string adres
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._adres;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this._adres = value;
            }
        }

        [DataMember(Name="lesnictwo")]
        public string lesnictwo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._lesnictwo;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this._lesnictwo = value;
            }
        }

        [DataMember(Name="obrebLesny")]
        public string obrebLesny
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._obrebLesny;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this._obrebLesny = value;
            }
        }

        [DataMember(Name="nadlesnictwo")]
        public string nadlesnictwo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._nadlesnictwo;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this._nadlesnictwo = value;
            }
        }

        [DataMember(Name="rdlp")]
        public string rdlp
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this._rdlp;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this._rdlp = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Values appear in the order of this array: adres, lesnictwo, obrebLesny,
            // nadlesnictwo, rdlp. A null value formats as an empty string, so with only adres set
            // to "X" the result is "X, , , , ".
            return string.Format("{0}, {1}, {2}, {3}, {4}", new object[] { this.adres, this.lesnictwo, this.obrebLesny, this.nadlesnictwo, this.rdlp });
        }
    }
}
