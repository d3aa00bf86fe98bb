/*
 * Sends a sequence of map clicks to the neighbour request and checks how the reply's createType
 * and geometry change. Each click carries the selection WKT that the previous reply returned. The
 * lastWkt field holds that state, and since xUnit makes a new instance for each test, every test
 * starts with no selection.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using MilaTro.Engine.PrileNor.Services.Helpers;
using MilaTro.Engine.PrileNor.Services.Search.Request;
using MilaTro.Engine.PrileNor.Services.Search.Request.Neighbor;
using Xunit;

namespace PrileNor.Services.Tests
{
    /// <summary>The plot selector's clicks, each sending the selection that the one before gave.</summary>
    [Collection("services")]
    public class SelectorTests
    {
        readonly ISpatialReference map = Helper.makeSDESpatialReference2180();
        /// <summary>
        /// Updated only by replies that carry data, so a click where there is no plot leaves it
        /// unchanged.
        /// </summary>
        string lastWkt;

        public SelectorTests(ServicesFixture services) { }

        Neighbor Click(double x, double y)
        {
            var request = new NeighborRequest();
            // The merge flag is always true here. lastWkt is null on the first click, so no wkt is
            // sent then.
            request.getJsonData(new SearchData(new PointClass { X = x, Y = y }, true, lastWkt, map).getSearchPointData());
            Neighbor neighbor = request.getResult();
            if (neighbor.data != null) lastWkt = neighbor.data.wkt;
            return neighbor;
        }

        static IEnvelope Extent(Neighbor neighbor) => Helper.ConvertWKTToGeometry(neighbor.data.wkt).Envelope;

        [Fact]
        public void ClicksSelectANewPlotAddANeighbourAndDropAPlotClickedAgain()
        {
            Neighbor first = Click(21.0005, 52.2005);
            Assert.Equal("NEW_PLOT", first.data.createType);
            Assert.Equal("12/1", first.data.plotProperty.numer);

            // A click 0.001 further east, on the neighbouring plot, extends the selection to span
            // 21.0 to 21.002.
            Neighbor second = Click(21.0015, 52.2005);
            Assert.Equal("ADD_PLOT", second.data.createType);
            Assert.Equal(21.0, Extent(second).XMin, 9);
            Assert.Equal(21.002, Extent(second).XMax, 9);

            IFeatureClass layer = Helper.GetFeatureClass(Helper.createTempWorkspace(), "layerName", false, esriGeometryType.esriGeometryPolygon, map);
            Helper.ImportData(layer, map, second, new List<PlotProperty> { first.data.plotProperty, second.data.plotProperty });
            Assert.Equal("dz.: 12/1, 12/2", layer.GetFeature(1).get_Value(layer.FindField("value")));

            // Clicking the first plot again removes it from the selection, so the selection now
            // starts at 21.001.
            Neighbor third = Click(21.0005, 52.2005);
            Assert.Equal("MERGE_PLOT", third.data.createType);
            Assert.Equal(21.001, Extent(third).XMin, 9);
        }

        [Fact]
        public void WhereThereIsNoPlotTheReplyHasNoData()
        {
            Neighbor none = Click(22.5, 53.5);
            Assert.Null(none.data);
            // A reply without data leaves lastWkt at its initial null.
            Assert.Null(lastWkt);
        }
    }
}
