// Stand-in for ArcMap's ArcObjects API (ESRI.ArcGIS.Geometry): only what the add-in calls.
// One coordinate space, no projection engine: Project only sets the spatial reference.
using System;
using NetTopologySuite.Algorithm;
using NetTopologySuite.IO;
using Nts = NetTopologySuite.Geometries;

namespace ESRI.ArcGIS.Geometry
{
    public enum esriGeometryType
    {
        esriGeometryNull = 0,
        esriGeometryPoint = 1,
        esriGeometryMultipoint = 2,
        esriGeometryPolyline = 3,
        esriGeometryPolygon = 4,
        esriGeometryEnvelope = 5
    }

    public interface ISpatialReference
    {
        int FactoryCode { get; }
        void SetDomain(double xMin, double xMax, double yMin, double yMax);
    }

    public interface ISpatialReferenceResolution { void ConstructFromHorizon(); }

    public interface ISpatialReferenceTolerance { void SetDefaultXYTolerance(); }

    public interface ISpatialReferenceFactory
    {
        ISpatialReference CreateProjectedCoordinateSystem(int code);
        ISpatialReference CreateGeographicCoordinateSystem(int code);
    }

    public interface SpatialReferenceEnvironment : ISpatialReferenceFactory { }

    public class SpatialReferenceEnvironmentClass : SpatialReferenceEnvironment
    {
        // EPSG codes from 4000 to 4999 are geographic systems, the others projected ones.
        static bool IsGeographic(int code) => code >= 4000 && code < 5000;

        public ISpatialReference CreateProjectedCoordinateSystem(int code)
        {
            if (IsGeographic(code))
                throw new ArgumentException("Not a projected coordinate system: " + code);
            return new SpatialReference(code, false);
        }

        public ISpatialReference CreateGeographicCoordinateSystem(int code)
        {
            if (!IsGeographic(code))
                throw new ArgumentException("Not a geographic coordinate system: " + code);
            return new SpatialReference(code, true);
        }
    }

    public class SpatialReference : ISpatialReference, ISpatialReferenceResolution, ISpatialReferenceTolerance
    {
        readonly bool geographic;
        public double XMin, XMax, YMin, YMax, XYTolerance;

        internal SpatialReference(int code, bool geographic)
        {
            FactoryCode = code;
            this.geographic = geographic;
        }

        public int FactoryCode { get; }

        public void SetDomain(double xMin, double xMax, double yMin, double yMax)
        {
            XMin = xMin; XMax = xMax; YMin = yMin; YMax = yMax;
        }

        public void ConstructFromHorizon()
        {
            // Every projected system gets the same fixed square, whatever its code or units, while
            // ArcObjects derives the domain from the system's own horizon.
            if (geographic) SetDomain(-180, 180, -90, 90);
            else SetDomain(-1e7, 1e7, -1e7, 1e7);
        }

        /// <summary>
        /// The projected value of 0.001 fits metre units only, whereas ArcObjects sets 1 mm
        /// expressed in the system's own units.
        /// </summary>
        public void SetDefaultXYTolerance() { XYTolerance = geographic ? 8.983152841195215e-9 : 0.001; }
    }

    public class UnknownCoordinateSystemClass : SpatialReference
    {
        public UnknownCoordinateSystemClass() : base(0, false) { }
    }

    public interface IGeometry
    {
        ISpatialReference SpatialReference { get; set; }
        bool IsEmpty { get; }
        IEnvelope Envelope { get; }
        esriGeometryType GeometryType { get; }
        void Project(ISpatialReference spatialReference);
    }

    public interface IPoint : IGeometry
    {
        double X { get; set; }
        double Y { get; set; }
        void PutCoords(double x, double y);
    }

    public interface IEnvelope : IGeometry
    {
        double XMin { get; set; }
        double XMax { get; set; }
        double YMin { get; set; }
        double YMax { get; set; }
        void Expand(double dx, double dy, bool asRatio);
    }

    public interface IPolygon4 : IGeometry { void ReverseOrientation(); }

    public interface ITopologicalOperator2 { bool IsSimple { get; } }

    public interface IGeometryFactory3
    {
        void CreateGeometryFromWkbVariant(object wkb, out IGeometry outGeometry, out int numBytesRead);
    }

    public abstract class GeometryBase : IGeometry
    {
        public ISpatialReference SpatialReference { get; set; }
        public abstract bool IsEmpty { get; }
        public abstract IEnvelope Envelope { get; }
        public abstract esriGeometryType GeometryType { get; }
        /// <summary>
        /// Coordinates are left unchanged, whereas ArcObjects recomputes them in the new coordinate
        /// system.
        /// </summary>
        public void Project(ISpatialReference spatialReference) { SpatialReference = spatialReference; }
    }

    public class PointClass : GeometryBase, IPoint
    {
        public double X { get; set; } = double.NaN;
        public double Y { get; set; } = double.NaN;
        public void PutCoords(double x, double y) { X = x; Y = y; }
        public override bool IsEmpty => double.IsNaN(X) || double.IsNaN(Y);
        public override esriGeometryType GeometryType => esriGeometryType.esriGeometryPoint;
        public override IEnvelope Envelope =>
            IsEmpty ? new EnvelopeClass { SpatialReference = SpatialReference }
                    : new EnvelopeClass { XMin = X, XMax = X, YMin = Y, YMax = Y, SpatialReference = SpatialReference };
    }

    public class EnvelopeClass : GeometryBase, IEnvelope
    {
        public double XMin { get; set; } = double.NaN;
        public double XMax { get; set; } = double.NaN;
        public double YMin { get; set; } = double.NaN;
        public double YMax { get; set; } = double.NaN;
        public override bool IsEmpty => double.IsNaN(XMin) || double.IsNaN(XMax) || double.IsNaN(YMin) || double.IsNaN(YMax);
        public override esriGeometryType GeometryType => esriGeometryType.esriGeometryEnvelope;
        public override IEnvelope Envelope => new EnvelopeClass { XMin = XMin, XMax = XMax, YMin = YMin, YMax = YMax, SpatialReference = SpatialReference };

        /// <summary>As a ratio the size is scaled about the centre; otherwise dx and dy are added on each side.</summary>
        public void Expand(double dx, double dy, bool asRatio)
        {
            double addX = asRatio ? (XMax - XMin) * (dx - 1) / 2 : dx;
            double addY = asRatio ? (YMax - YMin) * (dy - 1) / 2 : dy;
            XMin -= addX; XMax += addX; YMin -= addY; YMax += addY;
        }

        /// <summary>Grows this envelope to hold another one.</summary>
        public void Union(IEnvelope other)
        {
            if (other == null || other.IsEmpty) return;
            if (IsEmpty) { XMin = other.XMin; XMax = other.XMax; YMin = other.YMin; YMax = other.YMax; return; }
            XMin = Math.Min(XMin, other.XMin); XMax = Math.Max(XMax, other.XMax);
            YMin = Math.Min(YMin, other.YMin); YMax = Math.Max(YMax, other.YMax);
        }
    }

    /// <summary>A polygon of one or more parts, kept as a NetTopologySuite geometry.</summary>
    public class PolygonClass : GeometryBase, IPolygon4, ITopologicalOperator2
    {
        public Nts.Geometry Shape { get; private set; } = Nts.Polygon.Empty;

        public PolygonClass() { }
        internal PolygonClass(Nts.Geometry shape) { Shape = shape; }

        public override bool IsEmpty => Shape.IsEmpty;
        public override esriGeometryType GeometryType => esriGeometryType.esriGeometryPolygon;

        public override IEnvelope Envelope
        {
            get
            {
                var envelope = new EnvelopeClass { SpatialReference = SpatialReference };
                if (!Shape.IsEmpty)
                {
                    var e = Shape.EnvelopeInternal;
                    envelope.XMin = e.MinX; envelope.XMax = e.MaxX; envelope.YMin = e.MinY; envelope.YMax = e.MaxY;
                }
                return envelope;
            }
        }

        public void ReverseOrientation() { Shape = Shape.Reverse(); }

        /// <summary>Valid, with every outer ring clockwise, as ArcMap keeps its polygons.</summary>
        public bool IsSimple
        {
            get
            {
                if (!Shape.IsValid) return false;
                for (int i = 0; i < Shape.NumGeometries; i++)
                    if (Shape.GetGeometryN(i) is Nts.Polygon part && Orientation.IsCCW(part.Shell.CoordinateSequence))
                        return false;
                return true;
            }
        }
    }

    public class GeometryEnvironmentClass : IGeometryFactory3
    {
        public void CreateGeometryFromWkbVariant(object wkb, out IGeometry outGeometry, out int numBytesRead)
        {
            byte[] bytes = (byte[])wkb;
            Nts.Geometry shape = new WKBReader().Read(bytes);
            // This gives the whole array length, while ArcObjects reports the bytes actually read;
            // also, only points, polygons and multipolygons are read here, though ArcObjects also
            // builds lines and multipoints from WKB.
            numBytesRead = bytes.Length;
            if (shape is Nts.Point point)
                outGeometry = new PointClass { X = point.X, Y = point.Y };
            else if (shape is Nts.Polygon || shape is Nts.MultiPolygon)
                outGeometry = new PolygonClass(shape);
            else
                throw new ArgumentException("Unsupported geometry type: " + shape.GeometryType);
        }
    }
}
