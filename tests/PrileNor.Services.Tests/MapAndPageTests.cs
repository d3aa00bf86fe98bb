/*
 * Asks the server for the application's base maps and for the commercial page. Each request is
 * sent as hand-built JSON through its Request method, and the WebsiteResult it returns is read
 * back.
 */
using System.Linq;
using MilaTro.Engine.PrileNor.Services;
using MilaTro.Engine.PrileNor.Services.Search.Request;
using MilaTro.Engine.PrileNor.Services.Search.Request.Maps;
using Xunit;

namespace PrileNor.Services.Tests
{
    [Collection("services")]
    public class MapAndPageTests
    {
        /// <summary>
        /// Taking the fixture makes the request URLs point at the local server before any test
        /// runs.
        /// </summary>
        public MapAndPageTests(ServicesFixture services) { }

        [Fact]
        public void TheUsersBaseMapsComeWithTheirDisplayAndAuth()
        {
            var request = new MapRequest();
            request.Request("{\"appName\" :\"" + AppConfig.ApplicationPrileNor.appName + "\"}");
            WebsiteResult<System.Collections.Generic.List<MapDataResponse>> maps = request.getResponse();

            Assert.True(maps.result);
            // Sorting by displayOrder fixes the expected order of the two map services.
            Assert.Equal(new[] { "Mapa topograficzna", "Ortofotomapa" }, maps.data.OrderBy(m => m.display.displayOrder).Select(m => m.display.serviceName));
            Assert.All(maps.data, m => Assert.NotNull(m.auth));
        }

        [Fact]
        public void TheCommercialPageIsMadeForTheUser()
        {
            var request = new GetWebsiteRequest();
            // This is the UUID that the login in the authentication tests returns, so the page is
            // expected to name that user.
            request.Request("{\"userUUID\":\"7c9e6679-7425-40de-944b-e07fc1f90ae7\",\"appName\":\"" + AppConfig.ServicessAppName + "\",\"version\":\"" + AppConfig.ServicessAppVersion + "\"}");
            WebsiteResult<string> page = request.getResult();

            Assert.True(page.result);
            Assert.Contains("jan", page.data);
        }
    }
}
