/*
 * Shows a remote web page inside a singleton WinForms user control, and falls back to an embedded
 * offline HTML template whose resource paths are filled in from the assembly folder. The first
 * read of Instance creates the control and starts two things: a background task that waits until
 * the host application has a document, and a UI timer that reloads the page every 30 minutes.
 * LogIn and Logout set or clear the user whose UUID goes into the request JSON, then reload. Both
 * loading paths set the page text on the UI thread through Invoke. Navigation is limited to an
 * allowed list of prefixes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using MilaTro.Engine.PrileNor.Services.Search.Request;
using System.Text;
using MilaTro.Engine.PrileNor.Services.Authentication.Application;
using MilaTro.Engine.PrileNor.Services.Properties;
using System.Threading.Tasks;
using System.Threading;

namespace MilaTro.Engine.PrileNor.Services.Search
{
    public class WebBrowserControl : UserControl
    {
        /// <summary>
        /// Lazily created single instance; static methods such as the timer handler reach the
        /// browser through it.
        /// </summary>
        private static WebBrowserControl webSite;
        /// <summary>
        /// Prefixes matched with StartsWith in webBrowser1_Navigating; setting DocumentText
        /// navigates through about:blank, so that entry lets page loads pass.
        /// </summary>
        private readonly List<string> allowedUrls = new List<string>() {
                "https://googleads.g.doubleclick.net",
                "about:blank"
            };
        /// <summary>
        /// Set by setApplication; timerMethod keeps polling until its document can be read.
        /// </summary>
        public static IApplication application;
        private ApplicationPrileNorUser prileNorUser;
        private static System.Windows.Forms.Timer timer;
        /// <summary>
        /// Shared by getWebsite and the offline path, so the 30 s startup wait happens once.
        /// </summary>
        private static bool firstLoad = true;
        private IContainer components = null;
        private WebBrowser webBrowser1;

        private WebBrowserControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The first read builds the control, runs timerMethod on a thread-pool task and starts the
        /// refresh timer; later reads only return the instance.
        /// </summary>
        public static WebBrowserControl Instance
        {
            get
            {
                if (webSite == null)
                {
                    webSite = new WebBrowserControl();
                    Task.Factory.StartNew(() => timerMethod());
                    timer = new System.Windows.Forms.Timer();
                    timer.Tick += new EventHandler(GetWebsite);
                    // 1,800,000 ms is 30 minutes. WinForms timer ticks arrive on the UI thread,
                    // where InvokeRequired is false, so those reloads skip the startup wait.
                    timer.Interval = 1800000;
                    timer.Start();
                }
                return webSite;
            }
        }

        private static void timerMethod()
        {
            try
            {
                // This read throws until setApplication has run and a document exists. The catch
                // then retries every second, in a new task so the stack does not grow, until it
                // succeeds.
                ICommandBars commandBars = application.Document.CommandBars;
                // Once the document is reachable, waits 5 s before the first load.
                Thread.Sleep(5000);
                getWebsiteOnError();
            }
            catch
            {
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(1000);
                    timerMethod();
                });
            }
        }

        /// <summary>
        /// Tries the online page, and on any exception builds the offline page from
        /// Resources.offline instead.
        /// </summary>
        private static void getWebsiteOnError()
        {
            try
            {
                webSite.getWebsite();
            }
            catch
            {
                string codeBaseFolder = Assembly.GetExecutingAssembly().GetName().CodeBase;
                codeBaseFolder = Path.GetDirectoryName(codeBaseFolder);
                string assemblyFolder = codeBaseFolder;
                if (assemblyFolder.StartsWith("file:\\"))
                {
                    assemblyFolder = assemblyFolder.Replace("file:\\", "");
                }
                string resourcesApplicationFolder = Path.Combine(assemblyFolder, "offline");
                string backgroundFolder = Path.Combine(codeBaseFolder, "offline");
                string html = Resources.offline;
                html = html.Replace("${resurcesPath}", resourcesApplicationFolder);
                // Turns every backslash in the whole HTML into a slash, so "file:\C:\App\offline"
                // becomes "file:/C:/App/offline".
                html = html.Replace("${backgroundUrl}", backgroundFolder).Replace(@"\", "/");
                // firstLoad is shared with getWebsite, so only the first page that the start loads
                // off the UI thread, online or offline, waits 30 seconds; the page is set on the UI
                // thread.
                if (firstLoad && webSite.InvokeRequired)
                {
                    Thread.Sleep(30000);
                    firstLoad = false;
                }
                // Invoke is synchronous, so the calling thread waits until the UI thread has set
                // the text.
                webSite.Invoke(new Action(() => webSite.webBrowser1.DocumentText = html));
            }
        }

        /// <summary>
        /// timerMethod cannot get past its first check until this has run.
        /// </summary>
        public void setApplication(IApplication Application)
        {
            application = Application;
        }

        /// <summary>
        /// Tick handler that swallows any exception, for example from the offline fallback, so a
        /// failed reload does not escape the timer event.
        /// </summary>
        public static void GetWebsite(object myObject, EventArgs myEventArgs)
        {
            try
            {
                getWebsiteOnError();
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Reloads only for a non-null user; passing null just clears the stored user.
        /// </summary>
        public void LogIn(ApplicationPrileNorUser user)
        {
            prileNorUser = user;
            if (prileNorUser != null)
            {
                try
                {
                    getWebsiteOnError();
                }
                catch
                {
                    return;
                }
            }

        }

        /// <summary>
        /// With no user, the next request sends "userUUID":"", because a null concatenates as
        /// empty.
        /// </summary>
        public void Logout()
        {
            prileNorUser = null;
            try
            {
                getWebsiteOnError();
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Sends buildJson through GetWebsiteRequest and shows the data only when result is true. A
        /// false result keeps the current page. An exception is rethrown so getWebsiteOnError
        /// switches to the offline page.
        /// </summary>
        private void getWebsite()
        {
            try
            {
                GetWebsiteRequest websiteRequest = new GetWebsiteRequest();
                websiteRequest.Request(buildJson());
                WebsiteResult<string> websiteResult = websiteRequest.getResult();
                if (websiteResult.result)
                {
                    if (firstLoad && webSite.InvokeRequired)
                    {
                        Thread.Sleep(30000);
                        firstLoad = false;
                    }
                    webSite.Invoke(new Action(() => webSite.webBrowser1.DocumentText = websiteResult.data));
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Allowed prefixes load in place. Anything else is cancelled, and only http or https URLs
        /// go to Process.Start to open outside the control; other schemes are just blocked.
        /// </summary>
        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            try
            {
                foreach (var item in allowedUrls)
                {
                    if (e.Url.AbsoluteUri.StartsWith(item))
                    {
                        e.Cancel = false;
                        return;
                    }
                }
                e.Cancel = true;
                if (e.Url.Scheme == Uri.UriSchemeHttp || e.Url.Scheme == Uri.UriSchemeHttps)
                {
                    Process.Start(e.Url.ToString());
                }
            }
            catch
            {
                // Shows a warning box if reading the URL or Process.Start throws.
                MessageBox.Show("Nie udało się przekierować na inną stronę", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Builds the JSON by concatenation; for example, with no user and app values X and Y it
        /// returns {"userUUID":"","appName":"X","version":"Y"}.
        /// </summary>
        private string buildJson()
        {
            string uuid = null;
            string appVersion = null;
            string appName = null;
            if (prileNorUser != null)
            {               
                uuid = prileNorUser.userUUID;                                
            }
            appName = AppConfig.ServicessAppName;
            appVersion = AppConfig.ServicessAppVersion;
            StringBuilder json = new StringBuilder("{");
            json.Append("\"userUUID\":\"" + uuid + "\"");          
            json.Append(",");
            json.Append("\"appName\":\"" + appName + "\"");        
            json.Append(",");
            json.Append("\"version\":\"" + appVersion + "\"");
            json.Append("}");
            return json.ToString();
        }


        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires Navigating here, so every navigation, including DocumentText loads, passes through
        /// the allowed list.
        /// </summary>
        private void InitializeComponent()
        {
            this.webBrowser1 = new WebBrowser();
            this.SuspendLayout();
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.Location = new Point(0, 0);
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new Size(401, 275);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.Url = new Uri("", UriKind.Relative);
            this.webBrowser1.Navigating += new WebBrowserNavigatingEventHandler(this.webBrowser1_Navigating);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser1);
            this.Name = "WebBrowserControl";
            this.Size = new Size(401, 275);
            this.ResumeLayout(false);
        }
    }
}
