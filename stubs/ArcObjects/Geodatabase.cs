// Stand-in for ArcMap's ArcObjects API (ESRI.ArcGIS.Geodatabase and .DataSourcesGDB): only what the
// add-in calls, over an in-memory workspace.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public enum esriFieldType
    {
        esriFieldTypeSmallInteger = 0,
        esriFieldTypeInteger = 1,
        esriFieldTypeSingle = 2,
        esriFieldTypeDouble = 3,
        esriFieldTypeString = 4,
        esriFieldTypeDate = 5,
        esriFieldTypeOID = 6,
        esriFieldTypeGeometry = 7
    }

    public enum esriFeatureType { esriFTSimple = 1 }

    public interface IWorkspace { }

    public interface IWorkspaceName { string BrowseName { get; set; } }

    public interface IWorkspaceFactory
    {
        IWorkspaceName Create(string parentDirectory, string name, IPropertySet connectionProperties, int hWnd);
    }

    public interface IFeatureWorkspace
    {
        IFeatureClass OpenFeatureClass(string name);
        IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extClsid, esriFeatureType featureType, string shapeFieldName, string configKeyword);
    }

    public interface IDataset
    {
        string Name { get; }
        void Delete();
    }

    public interface IGeometryDef
    {
        esriGeometryType GeometryType { get; }
        ISpatialReference SpatialReference { get; }
    }

    public interface IGeometryDefEdit
    {
        esriGeometryType GeometryType { get; set; }
        ISpatialReference SpatialReference { get; set; }
    }

    public class GeometryDefClass : IGeometryDef, IGeometryDefEdit
    {
        esriGeometryType geometryType;
        public ISpatialReference SpatialReference { get; set; }

        public esriGeometryType GeometryType
        {
            get { return geometryType; }
            set
            {
                // A feature class stores points, multipoints, polylines or polygons only.
                if (value < esriGeometryType.esriGeometryPoint || value > esriGeometryType.esriGeometryPolygon)
                    throw new ArgumentException("Invalid geometry type for a feature class: " + value);
                geometryType = value;
            }
        }
    }

    public interface IField
    {
        string Name { get; }
        string AliasName { get; }
        esriFieldType Type { get; }
        int Length { get; }
        IGeometryDef GeometryDef { get; }
    }

    public interface IFieldEdit
    {
        string Name { get; set; }
        string AliasName { get; set; }
        esriFieldType Type { get; set; }
        int Length { get; set; }
        IGeometryDef GeometryDef { get; set; }
    }

    public class FieldClass : IField, IFieldEdit
    {
        public string Name { get; set; }
        public string AliasName { get; set; }
        public esriFieldType Type { get; set; }
        public int Length { get; set; }
        public IGeometryDef GeometryDef { get; set; }
    }

    public interface IFields
    {
        int FieldCount { get; }
        IField get_Field(int index);
        int FindField(string name);
    }

    public interface IFieldsEdit { void AddField(IField field); }

    public class FieldsClass : IFields, IFieldsEdit
    {
        readonly List<IField> fields = new List<IField>();
        public int FieldCount => fields.Count;
        public IField get_Field(int index) => fields[index];
        public int FindField(string name) => fields.FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        public void AddField(IField field) { fields.Add(field); }
    }

    public interface IFeatureBuffer
    {
        object get_Value(int index);
        void set_Value(int index, object value);
        IGeometry Shape { get; set; }
    }

    public interface IFeature : IFeatureBuffer { int OID { get; } }

    public interface IFeatureCursor
    {
        object InsertFeature(IFeatureBuffer buffer);
        void Flush();
    }

    public interface IFeatureClass
    {
        IFields Fields { get; }
        esriGeometryType ShapeType { get; }
        int FindField(string name);
        IFeatureBuffer CreateFeatureBuffer();
        IFeatureCursor Insert(bool useBuffering);
        int FeatureCount(object queryFilter);
        IFeature GetFeature(int oid);
    }

    /// <summary>A row of values by field index, the shape kept apart.</summary>
    public class Feature : IFeature
    {
        readonly FeatureClass owner;
        internal readonly object[] values;

        internal Feature(FeatureClass owner, object[] values, IGeometry shape, int oid)
        {
            this.owner = owner;
            this.values = values;
            Shape = shape;
            OID = oid;
        }

        public int OID { get; }
        public IGeometry Shape { get; set; }
        public object get_Value(int index) => values[index];

        public void set_Value(int index, object value)
        {
            IField field = owner.Fields.get_Field(index);
            if (field.Type == esriFieldType.esriFieldTypeOID || field.Type == esriFieldType.esriFieldTypeGeometry)
                throw new COMException("The field is not editable: " + field.Name);
            if (field.Type == esriFieldType.esriFieldTypeString && value != null)
            {
                string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                if (field.Length > 0 && text.Length > field.Length)
                    throw new COMException("The value is longer than the field " + field.Name);
                value = text;
            }
            values[index] = value;
        }
    }

    public class FeatureClass : IFeatureClass, IDataset
    {
        readonly InMemoryWorkspace workspace;
        readonly List<Feature> features = new List<Feature>();
        int nextOid = 1;

        internal FeatureClass(InMemoryWorkspace workspace, string name, IFields fields, string shapeFieldName)
        {
            this.workspace = workspace;
            Name = name;
            Fields = fields;
            IField shapeField = fields.get_Field(fields.FindField(shapeFieldName));
            ShapeType = shapeField.GeometryDef.GeometryType;
        }

        public string Name { get; }
        public IFields Fields { get; }
        public esriGeometryType ShapeType { get; }
        public int FindField(string name) => Fields.FindField(name);
        public IFeatureBuffer CreateFeatureBuffer() => new Feature(this, new object[Fields.FieldCount], null, 0);
        public IFeatureCursor Insert(bool useBuffering) => new InsertCursor(this, useBuffering);
        /// <summary>
        /// The query filter is ignored, so every feature is counted, whereas ArcObjects counts only
        /// the features that match a given filter.
        /// </summary>
        public int FeatureCount(object queryFilter) => features.Count;
        public IFeature GetFeature(int oid) => features.FirstOrDefault(f => f.OID == oid) ?? throw new COMException("No feature with OID " + oid);
        public void Delete() { workspace.classes.Remove(Name); features.Clear(); }

        /// <summary>All features' shapes together, or an empty envelope.</summary>
        public IEnvelope Extent
        {
            get
            {
                var envelope = new EnvelopeClass();
                foreach (var feature in features)
                    if (feature.Shape != null) envelope.Union(feature.Shape.Envelope);
                return envelope;
            }
        }

        internal void Add(Feature buffer)
        {
            if (buffer.Shape != null && !buffer.Shape.IsEmpty && buffer.Shape.GeometryType != ShapeType)
                throw new COMException("The geometry type does not match the feature class.");
            int oidIndex = Enumerable.Range(0, Fields.FieldCount).FirstOrDefault(i => Fields.get_Field(i).Type == esriFieldType.esriFieldTypeOID);
            var values = (object[])buffer.values.Clone();
            int oid = nextOid++;
            values[oidIndex] = oid;
            features.Add(new Feature(this, values, buffer.Shape, oid));
        }

        class InsertCursor : IFeatureCursor
        {
            readonly FeatureClass featureClass;
            readonly bool buffering;
            readonly List<Feature> pending = new List<Feature>();

            public InsertCursor(FeatureClass featureClass, bool buffering)
            {
                this.featureClass = featureClass;
                this.buffering = buffering;
            }

            public object InsertFeature(IFeatureBuffer buffer)
            {
                var feature = (Feature)buffer;
                var copy = new Feature(featureClass, (object[])feature.values.Clone(), feature.Shape, 0);
                if (buffering) pending.Add(copy);
                else featureClass.Add(copy);
                // This stub always returns null, whereas ArcObjects returns the object ID of the
                // inserted feature.
                return null;
            }

            public void Flush()
            {
                // Buffered features reach the class only through this call, even when the cursor
                // is dropped, whereas ArcObjects also writes the buffer when the cursor is
                // released.
                foreach (var feature in pending) featureClass.Add(feature);
                pending.Clear();
            }
        }
    }

    public class InMemoryWorkspace : IWorkspace, IFeatureWorkspace
    {
        internal readonly Dictionary<string, FeatureClass> classes = new Dictionary<string, FeatureClass>(StringComparer.OrdinalIgnoreCase);

        public IFeatureClass OpenFeatureClass(string name)
        {
            if (!classes.TryGetValue(name, out FeatureClass featureClass))
                throw new COMException("The feature class does not exist: " + name);
            return featureClass;
        }

        /// <summary>A class of the same name is replaced.</summary>
        public IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extClsid, esriFeatureType featureType, string shapeFieldName, string configKeyword)
        {
            var featureClass = new FeatureClass(this, name, fields, shapeFieldName);
            // ArcObjects raises an error when the name already exists instead of replacing the
            // class.
            classes[name] = featureClass;
            return featureClass;
        }
    }
}

namespace ESRI.ArcGIS.DataSourcesGDB
{
    using ESRI.ArcGIS.Geodatabase;

    public class InMemoryWorkspaceFactoryClass : IWorkspaceFactory
    {
        public IWorkspaceName Create(string parentDirectory, string name, IPropertySet connectionProperties, int hWnd) => new WorkspaceName { BrowseName = name };

        class WorkspaceName : IWorkspaceName, IName
        {
            public string BrowseName { get; set; }
            public object Open() => new InMemoryWorkspace();
        }
    }
}
