/*
 * Builds temporary feature classes and imports search results and selector replies into them
 * through the Helper methods behind the result layer. Each test gets a fresh workspace from
 * createTempWorkspace and a class named "layerName". ImportData writes one feature per item, with
 * value and extendedData fields and a shape parsed from WKT or built from a point. It returns text
 * that counts the items it could not import. Features are read back by object ID, which starts at
 * 1 in a new class.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using MilaTro.Engine.PrileNor.Services.Helpers;
using MilaTro.Engine.PrileNor.Services.Search.Request.Address;
using MilaTro.Engine.PrileNor.Services.Search.Request.Forest;
using MilaTro.Engine.PrileNor.Services.Search.Request.Lands;
using MilaTro.Engine.PrileNor.Services.Search.Request.Neighbor;
using Xunit;
using Point = MilaTro.Engine.PrileNor.Services.Search.Request.Address.Point;

namespace PrileNor.Services.Tests
{
    /// <summary>
    /// A result shown on the map: the feature class of the temporary layer and its import, as
    /// Helper.createFeatureLayer build them (their last step, releasing the class, needs COM).
    /// </summary>
    public class LayerTests
    {
        /// <summary>
        /// A square 0.001 degrees on each side, closed by repeating its first vertex. Its XMax of
        /// 21.001 is checked after import.
        /// </summary>
        const string PlotA = "POLYGON ((21.000 52.200, 21.001 52.200, 21.001 52.201, 21.000 52.201, 21.000 52.200))";
        /// <summary>
        /// Every imported shape must carry this same reference object, which Assert.Same checks.
        /// </summary>
        readonly ISpatialReference map = Helper.makeSDESpatialReference2180();

        IFeatureClass NewClass(esriGeometryType type) =>
            Helper.GetFeatureClass(Helper.createTempWorkspace(), "layerName", false, type, map);

        [Fact]
        public void AResultIsImportedWithItsValueExtendedDataAndShape()
        {
            IFeatureClass plots = NewClass(esriGeometryType.esriGeometryPolygon);
            var land = new Land { value = "146501_8.0001.12/1", plotWkt = PlotA, extendedData = new MilaTro.Engine.PrileNor.Services.Search.Request.Lands.ExtendedData { plotNumber = "12/1" } };
            // An empty string means no item failed. The extendedData field stores the object's
            // ToString text.
            Assert.Equal("", Helper.ImportData(plots, map, new BindingList<Land> { land }).ToString());
            IFeature feature = plots.GetFeature(1);
            Assert.Equal("146501_8.0001.12/1", feature.get_Value(plots.FindField("value")));
            Assert.Equal(land.extendedData.ToString(), feature.get_Value(plots.FindField("extendedData")));
            Assert.Equal(21.001, feature.Shape.Envelope.XMax, 9);
            Assert.True(((ITopologicalOperator2)feature.Shape).IsSimple);
            Assert.Same(map, feature.Shape.SpatialReference);

            IFeatureClass points = NewClass(esriGeometryType.esriGeometryPoint);
            // The point's x holds latitude and y holds longitude, so the shape comes out swapped:
            // X 21.0122, Y 52.2297.
            var address = new Address { value = "Warszawa", point = new Point { x = 52.2297, y = 21.0122 } };
            Helper.ImportData(points, map, new BindingList<Address> { address });
            var shape = (IPoint)points.GetFeature(1).Shape;
            Assert.Equal(21.0122, shape.X);
            Assert.Equal(52.2297, shape.Y);

            IFeatureClass forests = NewClass(esriGeometryType.esriGeometryPolygon);
            Helper.ImportData(forests, map, new BindingList<ForestLand> { new ForestLand { value = "oddz. 101a", plotWkt = PlotA } });
            Assert.Equal("oddz. 101a", forests.GetFeature(1).get_Value(forests.FindField("value")));
        }

        [Fact]
        public void BadItemsAreCountedAndAnAddressAtZeroGetsNoShape()
        {
            IFeatureClass plots = NewClass(esriGeometryType.esriGeometryPolygon);
            var lands = new BindingList<Land> { new Land { plotWkt = "nie WKT" }, new Land { plotWkt = PlotA }, new Land { plotWkt = null } };
            // Unparsable WKT and null WKT both count as bad, giving 2, and only the one valid plot
            // is written.
            Assert.Equal("Ilość błędnych obiektów: 2", Helper.ImportData(plots, map, lands).ToString());
            Assert.Equal(1, plots.FeatureCount(null));

            IFeatureClass forests = NewClass(esriGeometryType.esriGeometryPolygon);
            // An empty WKT string fails in the same way as null.
            Assert.Equal("Ilość błędnych obiektów: 1", Helper.ImportData(forests, map, new BindingList<ForestLand> { new ForestLand { plotWkt = "" } }).ToString());

            IFeatureClass points = NewClass(esriGeometryType.esriGeometryPoint);
            // An x of 0 is taken as having no point: the feature is still written, but with a null
            // shape.
            Helper.ImportData(points, map, new BindingList<Address> { new Address { value = "bez punktu", point = new Point { x = 0, y = 21 } } });
            Assert.Null(points.GetFeature(1).Shape);
        }

        [Fact]
        public void TheOldClassIsDroppedOnlyWithDeleteLayer()
        {
            IWorkspace workspace = Helper.createTempWorkspace();
            var lands = new BindingList<Land> { new Land { plotWkt = PlotA } };
            IFeatureClass first = Helper.GetFeatureClass(workspace, "layerName", false, esriGeometryType.esriGeometryPolygon, map);
            Helper.ImportData(first, map, lands);
            // Opening the same name again with the delete flag false leaves the first class's
            // feature in place.
            IFeatureClass second = Helper.GetFeatureClass(workspace, "layerName", false, esriGeometryType.esriGeometryPolygon, map);
            Assert.Equal(1, first.FeatureCount(null));

            Helper.ImportData(second, map, lands);
            // With the delete flag true, the existing class is cleared, so the feature imported
            // through the second handle is gone.
            Helper.GetFeatureClass(workspace, "layerName", true, esriGeometryType.esriGeometryPolygon, map);
            Assert.Equal(0, second.FeatureCount(null));
        }

        /// <summary>
        /// A selector reply with one plot, numbered 12/1 in precinct 0001. Only createType differs
        /// between the calls.
        /// </summary>
        static Neighbor Reply(string createType) => new Neighbor
        {
            data = new MilaTro.Engine.PrileNor.Services.Search.Request.Neighbor.ExtendedData
            {
                createType = createType, wkt = PlotA, plotProperty = new PlotProperty { numer = "12/1", obreb = "0001" }
            }
        };

        [Fact]
        public void ASelectionIsLabelledByItsPlotsAndTheLabelIsCutAt40Characters()
        {
            IFeatureClass selection = NewClass(esriGeometryType.esriGeometryPolygon);
            // For NEW_PLOT the label comes from the reply's own plot property, so the list passed
            // in is empty.
            Helper.ImportData(selection, map, Reply("NEW_PLOT"), new List<PlotProperty>());
            Assert.Equal("dz. 12/1, obr.0001", selection.GetFeature(1).get_Value(selection.FindField("value")));

            var plots = new List<PlotProperty>();
            for (int i = 100; i < 110; i++) plots.Add(new PlotProperty { numer = i.ToString() });
            // For ADD_PLOT the label lists the given plots. "dz.: " plus ten numbers is 53
            // characters, so value keeps the first 40, which end at "106, ", and appends " ...".
            // extendedData keeps the full list.
            Helper.ImportData(selection, map, Reply("ADD_PLOT"), plots);
            Assert.Equal("dz.: 100, 101, 102, 103, 104, 105, 106,  ...", selection.GetFeature(2).get_Value(selection.FindField("value")));
            Assert.Equal("dz.: 100, 101, 102, 103, 104, 105, 106, 107, 108, 109", selection.GetFeature(2).get_Value(selection.FindField("extendedData")));
        }
    }
}
