// Stand-in for ArcMap's ArcObjects API (ESRI.ArcGIS.ADF): the base classes the add-in derives from,
// and the component categories its classes register into (the registry keys are recorded here).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.ADF.BaseClasses
{
    public abstract class BaseCommand : ICommand
    {
        protected string m_category;
        protected string m_caption;
        protected string m_message;
        protected string m_toolTip;
        protected string m_name;
        protected Bitmap m_bitmap;
        protected bool m_enabled = true;
        protected bool m_checked;

        public virtual string Caption => m_caption;
        public virtual bool Enabled => m_enabled;
        public virtual bool Checked => m_checked;
        public abstract void OnCreate(object hook);
        public abstract void OnClick();
    }

    public abstract class BaseTool : BaseCommand, ITool
    {
        protected Cursor m_cursor;

        public virtual void OnMouseDown(int Button, int Shift, int X, int Y) { }
        public virtual void OnMouseMove(int Button, int Shift, int X, int Y) { }
        public virtual void OnMouseUp(int Button, int Shift, int X, int Y) { }
        public virtual bool Deactivate() => true;
    }

    public abstract class BaseToolbar
    {
        internal readonly List<Type> Items = new List<Type>();

        public abstract string Caption { get; }
        public abstract string Name { get; }

        protected void AddItem(Type itemType) { Items.Add(itemType); }
    }
}

namespace ESRI.ArcGIS.ADF.CATIDs
{
    /// <summary>The registry keys of the classes registered into each component category.</summary>
    public static class ComponentCategory
    {
        public const string Extensions = "MxExtension", Commands = "MxCommands", CommandBars = "MxCommandBars", DockableWindows = "MxDockableWindows";
        static readonly Dictionary<string, List<string>> keys = new Dictionary<string, List<string>>();

        public static IReadOnlyList<string> Keys(string category) =>
            keys.TryGetValue(category, out List<string> list) ? list : new List<string>();

        /// <summary>
        /// ArcObjects writes an Implemented Categories subkey under the class's registry key. Here
        /// the key is only kept in a static in-memory list for this process, and a key registered
        /// twice is stored once.
        /// </summary>
        internal static void Register(string category, string regKey)
        {
            if (!keys.ContainsKey(category)) keys[category] = new List<string>();
            if (!keys[category].Contains(regKey)) keys[category].Add(regKey);
        }

        internal static void Unregister(string category, string regKey)
        {
            if (keys.ContainsKey(category)) keys[category].Remove(regKey);
        }

        /// <summary>The loaded classes whose GUID ends a key of the category, as COM finds a CLSID.</summary>
        public static IEnumerable<Type> Classes(string category)
        {
            // Unlike COM, which creates a class from its CLSID registration, this finds only
            // classes in assemblies already loaded, matched by the GUID after the key's last
            // opening brace.
            var guids = Keys(category).Select(k => Guid.Parse(k.Substring(k.LastIndexOf('{')))).ToList();
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes)
                .Where(t => t.IsClass && !t.IsAbstract && guids.Contains(t.GUID));
        }

        static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }
    }

    public static class MxExtension
    {
        public static void Register(string regKey) { ComponentCategory.Register(ComponentCategory.Extensions, regKey); }
        public static void Unregister(string regKey) { ComponentCategory.Unregister(ComponentCategory.Extensions, regKey); }
    }

    public static class MxCommands
    {
        public static void Register(string regKey) { ComponentCategory.Register(ComponentCategory.Commands, regKey); }
        public static void Unregister(string regKey) { ComponentCategory.Unregister(ComponentCategory.Commands, regKey); }
    }

    public static class MxCommandBars
    {
        public static void Register(string regKey) { ComponentCategory.Register(ComponentCategory.CommandBars, regKey); }
        public static void Unregister(string regKey) { ComponentCategory.Unregister(ComponentCategory.CommandBars, regKey); }
    }

    public static class MxDockableWindows
    {
        public static void Register(string regKey) { ComponentCategory.Register(ComponentCategory.DockableWindows, regKey); }
        public static void Unregister(string regKey) { ComponentCategory.Unregister(ComponentCategory.DockableWindows, regKey); }
    }
}
