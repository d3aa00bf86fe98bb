/*
 * Builds the JSON that the search panel sends from a query, the view's envelope and its centre.
 * The tests check both that JSON and what the address, land and forest requests find with it.
 * SearchData also builds the JSON for a map click, where the point's axes are swapped and the
 * merge flag and an optional selection WKT are added.
 */
using System.Linq;
using ESRI.ArcGIS.Geometry;
using MilaTro.Engine.PrileNor.Services.Helpers;
using MilaTro.Engine.PrileNor.Services.Search.Request;
using MilaTro.Engine.PrileNor.Services.Search.Request.Address;
using MilaTro.Engine.PrileNor.Services.Search.Request.Forest;
using MilaTro.Engine.PrileNor.Services.Search.Request.Lands;
using Xunit;

namespace PrileNor.Services.Tests
{
    /// <summary>The search as the panel sends it on each key, from the view's extent and centre.</summary>
    [Collection("services")]
    public class SearchTests
    {
        public SearchTests(ServicesFixture services) { }

        /// <summary>
        /// The envelope spans longitudes 14 to 24 and latitudes 49 to 55, with the centre at 21,
        /// 52.
        /// </summary>
        static SearchData Search(string query) =>
            new SearchData(query, new EnvelopeClass { XMin = 14, XMax = 24, YMin = 49, YMax = 55 },
                new PointClass { X = 21, Y = 52 }, Helper.makeSDESpatialReference2180());

        [Fact]
        public void PlotsAddressesAndForestAddressesAreFoundByEveryWordOfTheQuery()
        {
            var addresses = new AddressRequest();
            // The query's case differs from the names returned, and both results contain both
            // words.
            addresses.getJsonData(Search("warszawa MARSZAŁKOWSKA").getSearchData());
            Assert.Equal(new[] { "Warszawa, ul. Marszałkowska", "Warszawa, ul. Marszałkowska 10" }, addresses.getResult().Select(a => a.value));

            var lands = new LandRequest();
            lands.getJsonData(Search("12/1").getSearchData());
            Assert.Equal("12/1", lands.getResult().Single().extendedData.plotNumber);

            var forests = new ForestRequest();
            forests.getJsonData(Search("celestynów").getSearchData());
            Assert.Equal(2, forests.getResult().Count);
        }

        [Fact]
        public void SearchDataCarriesQueryCentreAndBoxAndNothingWithoutAQuery()
        {
            string json = Search("Kraków").getSearchData();
            // The box maps YMin and YMax to minLat and maxLat, and XMin and XMax to minLon and
            // maxLon. Here the point keeps X as x, unlike in the click JSON.
            Assert.Equal("{\"query\":\"Kraków\",\"point\":{\"x\":21,\"y\":52} , \"bbox\":{\"minLat\":49,\"maxLat\":55,\"minLon\":14,\"maxLon\":24},\"filter\": {}}", json);

            // Quotes and backslashes in the query are escaped, so the output stays valid JSON.
            Assert.StartsWith("{\"query\":\"ul. \\\"Floriańska\\\" 5\\\\a\",", Search("ul. \"Floriańska\" 5\\a").getSearchData());
            // An empty query gives null rather than JSON.
            Assert.Null(Search("").getSearchData());
            // Without an envelope, the bbox part is left out.
            Assert.DoesNotContain("bbox", new SearchData("Kraków", null, new PointClass { X = 21, Y = 52 }, null).getSearchData());
        }

        [Fact]
        public void PointDataSwapsTheAxesAndCarriesTheMergeFlagAndTheSelection()
        {
            var point = new PointClass { X = 21.5, Y = 52.5 };
            // X 21.5 becomes y and Y 52.5 becomes x. The wkt part appears only when a selection is
            // given.
            Assert.Equal("{\"point\":{\"x\":52.5,\"y\":21.5} , \"geomMerge\":false}", new SearchData(point, false, null, null).getSearchPointData());
            Assert.Equal("{\"point\":{\"x\":52.5,\"y\":21.5} , \"geomMerge\":true , \"wkt\":\"POINT (1 2)\"}", new SearchData(point, true, "POINT (1 2)", null).getSearchPointData());
        }
    }
}
