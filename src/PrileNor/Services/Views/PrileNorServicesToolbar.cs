/*
 * Defines the toolbar holding the panel's command followed by SelectorTool. The registration
 * functions record it in the command-bars category. The host then builds the toolbar and creates
 * each listed item from its type.
 */
namespace PrileNor.Services.Views {
    using System;
    using System.Runtime.InteropServices;

    using ESRI.ArcGIS.ADF.BaseClasses;
    using ESRI.ArcGIS.ADF.CATIDs;

    using MilaTro.Engine.PrileNor.Services.GetCoordTool;
    using Properties;

    /// <summary>
    /// The toolbar that the extension docks: the panel's command and the plot selector.
    /// </summary>
    [Guid("93c2c16a-7a78-47e1-b4f5-9dc9a37a98b0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("PrileNor.Services.Views.PrileNorServicesToolbar")]
    public sealed class PrileNorServicesToolbar : BaseToolbar {
        #region Class Factory Component Category Registration function

        [ComRegisterFunction]
        [ComVisible(false)]
        static void Reg(Type registerType) {
            MxCommandBars.Register(String.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID));
        }
        [ComUnregisterFunction]
        [ComVisible(false)]
        static void Unreg(Type registerType) {
            MxCommandBars.Unregister(String.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID));
        }

        #endregion

        public PrileNorServicesToolbar() {
            // Items are given as types, so each must be a registered command class the host can
            // create; they appear in the order added.
            AddItem(typeof(MainToolbar.MainToolbar));
            AddItem(typeof(SelectorTool));
        }

        public override string Caption => Settings.Default.AppName;

        public override string Name => "PrileNor.Services.Views.PrileNorServicesToolbar";
    }
}
