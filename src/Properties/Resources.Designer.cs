using System.Runtime.CompilerServices;
namespace MilaTro.Engine.PrileNor.Services.Properties {
    using System;
    
    
    /// <summary>
    ///   Klasa zasobu wyszukiwania lokacji, szablon ten został wygenerowany automatycznie przez narzędzie StronglyTypedResourceBuilder
    ///   klasy za pomocą narzędzia takiego jak ResGen lub Visual Studio.
    ///   Aby dodać lub usunąć składową, edytuj plik ResX, a następnie ponownie uruchom narzędzie ResGen
    ///   z opcją /str lub ponownie uruchom narzędzie Visual Studio.
    /// </summary>
    // Ta klasa została automatycznie wygenerowana za pomocą klasy StronglyTypedResourceBuilder
    // za pomocą narzędzia takiego jak narzędzie ResGen lub program Visual Studio.
    // Aby dodać lub usunąć członka, edytuj plik .ResX, a następnie ponownie uruchom narzędzie ResGen
    // z opcją /str lub ponownie uruchom program VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Resources() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie ResourceManager używane przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MilaTro.Engine.PrileNor.Services.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Nadpisuje bieżącą właściwość CurrentUICulture wątku bieżącego dla wszystkich
        ///   przypadków wyszukiwania zasobów za pomocą ustawionej jawnie klasy zasobu.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return resourceCulture;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany zasób typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap hand {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                object obj = ResourceManager.GetObject("hand", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany zasób typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap hand_ed {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                object obj = ResourceManager.GetObject("hand_ed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do &lt;!DOCTYPE HTML PUBLIC &quot;-//W3C//DTD HTML 4.01 Transitional//EN&quot;
        ///&quot;http://www.w3.org/TR/html4/loose.dtd&quot; .
        ///&lt;HTML&gt;
        ///&lt;HEAD&gt;
        /// &lt;TITLE&gt;Bad Request&lt;/TITLE&gt;
        /// &lt;META HTTP-EQUIV=&quot;Content-Type&quot; Content=&quot;text/html; charset=us-ascii&quot;&gt;
        /// &lt;STYLE type=&quot;text/css&quot;&gt;
        /// div {line-height:1.5em;}
        /// h4 {margin-bottom:.1em;}
        /// &lt;/STYLE&gt;
        ///&lt;/HEAD&gt;
        ///&lt;BODY&gt;
        ///&lt;div id=&quot;content&quot; style=&quot;margin:0 10%;&quot;&gt;
        /// &lt;header&gt;&lt;H5&gt;Service Unavailable&lt;/H5&gt;
        /// &lt;H3&gt;The service you requested is not available right now.&lt;/H3&gt;
        /// &lt;P&gt;The desired service may have moved, is undergoing mainte [rest of string was truncated]&quot;;.
        /// </summary>
        internal static string offline {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("offline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany zasób typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap prilenor_uslugi {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                object obj = ResourceManager.GetObject("prilenor_uslugi", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
