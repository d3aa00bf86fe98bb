/*
 * Checks how the header and body strings of address, land and forest results are put together when
 * some fields are null or empty. It works only on in-memory objects, with no server.
 */
using MilaTro.Engine.PrileNor.Services.Search.Request.Address;
using MilaTro.Engine.PrileNor.Services.Search.Request.Forest;
using MilaTro.Engine.PrileNor.Services.Search.Request.Lands;
using Xunit;
using AddressData = MilaTro.Engine.PrileNor.Services.Search.Request.Address.ExtendedData;
using ForestData = MilaTro.Engine.PrileNor.Services.Search.Request.Forest.ExtendedData;
using LandData = MilaTro.Engine.PrileNor.Services.Search.Request.Lands.ExtendedData;

namespace PrileNor.Services.Tests
{
    /// <summary>The header and body that the result list shows, with parts missing.</summary>
    public class DisplayTextTests
    {
        /// <summary>
        /// District and province are always "D" and "P", so only city, street and municipality
        /// vary.
        /// </summary>
        static Address Address(string city, string street, string municipality) =>
            new Address { extendedData = new AddressData { cityName = city, streetName = street, municipalityName = municipality, districtName = "D", provinceName = "P" } };

        [Fact]
        public void AddressHeaderAndBody()
        {
            // With no municipality, the header keeps a trailing space after the street: "Kraków,
            // Floriańska ".
            Assert.Equal("Kraków, Floriańska ", Address("Kraków", "Floriańska", null).header);
            // An empty street counts as missing, which leaves just the city. With neither city nor
            // street, the header is null, not empty.
            Assert.Equal("Kraków", Address("Kraków", "", null).header);
            Assert.Equal("Floriańska", Address(null, "Floriańska", null).header);
            Assert.Null(Address(null, null, null).header);
            // The "gm. M, " part is added only when the municipality is non-empty, so both "" and
            // null start the body at "pow.".
            Assert.Equal("pow. D, woj. P", Address("Kraków", null, "").body);
            Assert.Equal("gm. M, pow. D, woj. P", Address("Kraków", null, "M").body);
        }

        [Fact]
        public void LandHeaderAndBody()
        {
            var land = new Land { extendedData = new LandData { plotNumber = "12/1", cadastralUnitName = "Warszawa", precinctName = "Śródmieście", precinctNumber = "0001", provinceName = "mazowieckie" } };
            // The header joins plot number, cadastral unit and precinct, with the precinct number
            // in parentheses.
            Assert.Equal("dz. 12/1, Warszawa, obr. Śródmieście (0001)", land.header);
            // The body writes the district label even when no district is set, so an unset
            // district gives "pow. , ".
            Assert.Equal("pow. , woj. mazowieckie", land.body);
        }

        [Fact]
        public void ForestHeaderAndBodyAddOnlyThePartsThatArePresent()
        {
            var forest = new ForestLand { extendedData = new ForestData { adres = "14-22-1-03-101-a-00", rdlp = "Warszawa", nadlesnictwo = "Celestynów" } };
            Assert.Equal("14-22-1-03-101-a-00", forest.header);
            Assert.Equal("rdlp Warszawa, nadl. Celestynów", forest.body);
            // Forest precinct and forestry are appended after the two fixed parts only once they
            // are set.
            forest.extendedData.obrebLesny = "Celestynów";
            forest.extendedData.lesnictwo = "Pogorzel";
            Assert.Equal("rdlp Warszawa, nadl. Celestynów, obr. Celestynów, les. Pogorzel", forest.body);
        }
    }
}
