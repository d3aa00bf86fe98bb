// Stand-in for ArcMap's ArcObjects API (ESRI.ArcGIS.Framework, .ArcMapUI and .SystemUI): the
// application, its document, command bars and dockable windows, built from the classes registered
// in the component categories (ESRI.ArcGIS.ADF.CATIDs), as ArcMap builds them.
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.SystemUI
{
    public enum esriCommandStyles
    {
        esriCommandStyleTextOnly = 1,
        esriCommandStyleIconOnly = 2,
        esriCommandStyleIconAndText = 3
    }

    public interface ICommand
    {
        string Caption { get; }
        bool Enabled { get; }
        bool Checked { get; }
        void OnCreate(object hook);
        void OnClick();
    }

    public interface ITool
    {
        void OnMouseDown(int button, int shift, int x, int y);
        void OnMouseMove(int button, int shift, int x, int y);
        void OnMouseUp(int button, int shift, int x, int y);
        bool Deactivate();
    }
}

namespace ESRI.ArcGIS.Framework
{
    public enum esriDockFlags
    {
        esriDockShow = 1,
        esriDockHide = 2,
        esriDockLeft = 4,
        esriDockRight = 8,
        esriDockTop = 16,
        esriDockBottom = 32,
        esriDockFloat = 64
    }

    public interface IApplication
    {
        IDocument Document { get; }
        int hWnd { get; }
        ICommandItem CurrentTool { get; set; }
    }

    public interface IDocument { ICommandBars CommandBars { get; } }

    public interface ICommandItem
    {
        string Caption { get; }
        esriCommandStyles Style { get; set; }
        void Refresh();
        void Execute();
    }

    public interface ICommandBar
    {
        void Dock(esriDockFlags flags, ICommandItem referenceBar);
        bool IsVisible();
    }

    public interface ICommandBars
    {
        /// <summary>Finds a toolbar or a command by its class GUID; unless noRecurse, looks into the toolbars too.</summary>
        ICommandItem Find(object identifier, bool noRecurse, bool noCreate);
    }

    public interface IDockableWindowDef
    {
        string Caption { get; }
        string Name { get; }
        int ChildHWND { get; }
        object UserData { get; }
        void OnCreate(object hook);
        void OnDestroy();
    }

    public interface IDockableWindow
    {
        void Show(bool show);
        bool IsVisible();
    }

    public interface IDockableWindowManager { IDockableWindow GetDockableWindow(UID id); }

    public class CommandItemClass : ICommandItem
    {
        public CommandItemClass(Guid id, ICommand command) { Id = id; Command = command; }

        public Guid Id { get; }
        public ICommand Command { get; }
        public string Caption => Command.Caption;
        public esriCommandStyles Style { get; set; } = esriCommandStyles.esriCommandStyleIconOnly;
        public void Refresh() { }
        public void Execute() { if (Command.Enabled) Command.OnClick(); }
    }

    /// <summary>A toolbar: its items are created, with OnCreate, when the toolbar is.</summary>
    public class CommandBarClass : ICommandItem, ICommandBar
    {
        public CommandBarClass(Guid id, BaseToolbar toolbar, IApplication application)
        {
            Id = id;
            Caption = toolbar.Caption;
            Items = toolbar.Items.Select(type =>
            {
                var command = (ICommand)Activator.CreateInstance(type);
                command.OnCreate(application);
                return new CommandItemClass(type.GUID, command);
            }).ToList();
        }

        public Guid Id { get; }
        public List<CommandItemClass> Items { get; }
        public string Caption { get; }
        public esriCommandStyles Style { get; set; }
        public esriDockFlags DockState { get; private set; }
        bool visible;

        public void Dock(esriDockFlags flags, ICommandItem referenceBar)
        {
            // referenceBar is ignored, so the bar is not placed beside another as in ArcMap; any
            // flag value but esriDockHide counts as visible.
            DockState = flags;
            visible = flags != esriDockFlags.esriDockHide;
        }

        public bool IsVisible() => visible;
        public void Refresh() { }
        public void Execute() { }
    }

    public class CommandBarsClass : ICommandBars
    {
        readonly IApplication application;
        List<CommandBarClass> bars;

        public CommandBarsClass(IApplication application) { this.application = application; }

        /// <summary>
        /// noCreate is ignored: a GUID not on any bar gives null here, where ArcMap with noCreate
        /// false creates the command.
        /// </summary>
        public ICommandItem Find(object identifier, bool noRecurse, bool noCreate)
        {
            if (bars == null)
                bars = ComponentCategory.Classes(ComponentCategory.CommandBars)
                    .Select(type => new CommandBarClass(type.GUID, (BaseToolbar)Activator.CreateInstance(type), application)).ToList();
            Guid id = Guid.Parse((string)((identifier as UID)?.Value ?? identifier));
            ICommandItem found = bars.FirstOrDefault(bar => bar.Id == id);
            if (found == null && !noRecurse)
                found = bars.SelectMany(bar => bar.Items).FirstOrDefault(item => item.Id == id);
            return found;
        }
    }
}

namespace ESRI.ArcGIS.ArcMapUI
{
    public interface IMxApplication { }

    public interface IMxDocument
    {
        IMap FocusMap { get; }
        IActiveView ActiveView { get; }
    }

    public class MxDocumentClass : IDocument, IMxDocument
    {
        readonly MapClass map = new MapClass();

        public MxDocumentClass(IApplication application) { CommandBars = new CommandBarsClass(application); }

        public ICommandBars CommandBars { get; }
        public IMap FocusMap => map;
        public IActiveView ActiveView => map;
    }

    /// <summary>ArcMap itself: a document with one data view, command bars and dockable windows.</summary>
    public class MxApplicationClass : IApplication, IMxApplication, IDockableWindowManager
    {
        readonly Dictionary<Guid, DockableWindow> windows = new Dictionary<Guid, DockableWindow>();

        public MxApplicationClass() { Document = new MxDocumentClass(this); }

        public IDocument Document { get; }
        /// <summary>
        /// This is always 0 here, where ArcMap gives its main window's handle.
        /// </summary>
        public int hWnd => 0;
        public ICommandItem CurrentTool { get; set; }

        /// <summary>Creates the registered window once, calling its OnCreate with the application.</summary>
        public IDockableWindow GetDockableWindow(UID id)
        {
            Guid guid = Guid.Parse((string)id.Value);
            if (!windows.TryGetValue(guid, out DockableWindow window))
            {
                Type type = ComponentCategory.Classes(ComponentCategory.DockableWindows).FirstOrDefault(t => t.GUID == guid);
                if (type == null) return null;
                var definition = (IDockableWindowDef)Activator.CreateInstance(type);
                // The definition object is not kept, so its OnDestroy is never called and its
                // ChildHWND never read; the window only stores a visible flag.
                definition.OnCreate(this);
                windows[guid] = window = new DockableWindow();
            }
            return window;
        }

        public class DockableWindow : IDockableWindow
        {
            bool visible;
            public void Show(bool show) { visible = show; }
            public bool IsVisible() => visible;
        }
    }
}
