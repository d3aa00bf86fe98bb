// Does ArcMap's part with the stand-in in stubs/ArcObjects: registers the add-in's classes, starts
// its extension, creates its toolbar, waits for the extension to dock it, then opens the panel.
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using MilaTro.Engine.PrileNor.Services.GetCoordTool;
using PrileNor.Services;
using PrileNor.Services.Views;
using PrileNor.Services.Views.MainToolbar;

static class Program
{
    static void Main()
    {
        // What registering the library does: each class's COM register function records it in its category.
        foreach (Type type in new[] { typeof(PrileNorServicesExtension), typeof(PrileNorServicesToolbar), typeof(MainToolbar), typeof(SelectorTool), typeof(PrileNorServicesDockableWindow) })
            type.GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
                .First(m => m.IsDefined(typeof(ComRegisterFunctionAttribute))).Invoke(null, new object[] { type });

        var application = new MxApplicationClass();
        object hook = application;
        new PrileNorServicesExtension().Startup(ref hook);

        var toolbar = (CommandBarClass)Find(application, typeof(PrileNorServicesToolbar));
        Console.WriteLine("Pasek narzędzi: " + toolbar.Caption + " [" + string.Join(", ", toolbar.Items.Select(i => i.Caption)) + "]");

        ICommandItem command = Find(application, typeof(MainToolbar));
        var clock = Stopwatch.StartNew();
        while (command.Style != esriCommandStyles.esriCommandStyleIconAndText && clock.Elapsed < TimeSpan.FromSeconds(30))
            Thread.Sleep(200);
        Console.WriteLine("Zadokowany: " + toolbar.DockState + ", widoczny: " + toolbar.IsVisible());
        Console.WriteLine("Styl polecenia " + command.Caption + ": " + command.Style);

        try
        {
            command.Execute();
            Console.WriteLine("Panel otwarty.");
        }
        catch (Exception e)
        {
            // Under Mono the WPF panel can't load.
            while (e.InnerException != null) e = e.InnerException;
            Console.WriteLine("Panel nie może się otworzyć: " + e.Message);
        }
        Environment.Exit(0);
    }

    static ICommandItem Find(IApplication application, Type type) =>
        application.Document.CommandBars.Find(new UIDClass { Value = type.GUID.ToString("B") }, false, false);
}
