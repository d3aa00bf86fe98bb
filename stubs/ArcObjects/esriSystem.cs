// Stand-in for ArcMap's ArcObjects API (ESRI.ArcGIS.esriSystem): only what the add-in calls.
using System.Collections.Generic;

namespace ESRI.ArcGIS.esriSystem
{
    public interface UID { object Value { get; set; } }

    public class UIDClass : UID
    {
        public object Value { get; set; }
    }

    public interface IPropertySet
    {
        void SetProperty(string name, object value);
        object GetProperty(string name);
    }

    public class PropertySetClass : IPropertySet
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);
        public void SetProperty(string name, object value) { properties[name] = value; }
        /// <summary>
        /// A name that was never set gives null here, whereas ArcObjects raises an error for it.
        /// </summary>
        public object GetProperty(string name) { return properties.TryGetValue(name, out object value) ? value : null; }
    }

    /// <summary>A name object that opens the thing it names.</summary>
    public interface IName { object Open(); }

    public interface IVariantStream { }

    public interface IPersistVariant
    {
        UID ID { get; }
        void Load(IVariantStream Stream);
        void Save(IVariantStream Stream);
    }

    public enum esriExtensionState
    {
        esriESEnabled = 1,
        esriESDisabled = 2,
        esriESUnavailable = 4
    }

    public interface IExtension
    {
        string Name { get; }
        void Startup(ref object initializationData);
        void Shutdown();
    }

    public interface IExtensionConfig
    {
        string ProductName { get; }
        string Description { get; }
        esriExtensionState State { get; set; }
    }

    public interface ITrackCancel { }
}
