using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace Teltano.Utils
{
    public class BROWSER_GF : Form
    {
        private IContainer components;
        /// <summary>
        /// Classe de exibição HTML WebView2
        /// </summary>
        private WebView2 webView2;
        /// <summary>
        /// Url inicial que aparece na tela do BROWSER
        /// </summary>
        public string url = "https://www.teltano.example";
        /// <summary>
        /// Caminho da instalação do Microsoft Web WebView2
        /// </summary>
        internal string executableFolder = @"C:\Teltano\AgEngine\WebView2";
        /// <summary>
        /// Caminho onde ficará mantido informações temporária no computador como cache e cookies
        /// </summary>
        internal string userDataFolder = System.IO.Path.GetTempPath();


        /// <summary>
        /// Construtor da classe BROWSER
        /// </summary>
        public BROWSER_GF()
        {
            InitializeComponent();
            // The control is kept out of Controls until initialization succeeds in
            // InitializeBrowserControl.
            webView2 = new WebView2() { Dock = DockStyle.Fill };

            InitializeBrowserControl();

        }

        private async void InitializeBrowserControl()
        {
            bool webview2installed = false;
            try
            {
                // Throws when no runtime is found. The catch then shows the error and leaves the form
                // without a browser control.
                string currentVersion = CoreWebView2Environment.GetAvailableBrowserVersionString(null);
                string minimalRequiredVersion = "86.0.616.0";
                // A comparison result of 0 or more means the installed runtime is at least the
                // minimum version.
                if (!string.IsNullOrEmpty(currentVersion) && CoreWebView2Environment.CompareBrowserVersions(currentVersion, minimalRequiredVersion) >= 0)
                {
                    webview2installed = true;
                }
                if (webview2installed)
                {
                    // Subscribed before EnsureCoreWebView2Async so the completion event is not
                    // missed. The handler performs the first navigation.
                    webView2.CoreWebView2InitializationCompleted += WebView_CoreWebView2InitializationCompleted;
                    CoreWebView2Environment environment
                        = await CoreWebView2Environment.CreateAsync(null, System.IO.Path.GetTempPath(), new CoreWebView2EnvironmentOptions(null, "en", null, false, null));
                    await webView2.EnsureCoreWebView2Async(environment);
                    // Added only after initialization, so a failed start leaves the form empty.
                    this.Controls.Add(webView2);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text);
            }
        }

        private void WebView_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            // On failure, settings are left unchanged and no navigation happens.
            if (!e.IsSuccess)
            {
                return;
            }
            webView2.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            webView2.CoreWebView2.Settings.IsStatusBarEnabled = false;
            // Dev tools are enabled only if a debugger is attached at initialization time.
            webView2.CoreWebView2.Settings.AreDevToolsEnabled
                    = System.Diagnostics.Debugger.IsAttached;
            // Not awaited, so clearing may overlap the navigation below.
            webView2.CoreWebView2.Profile.ClearBrowsingDataAsync();
            webView2.Show();
            webView2.BringToFront();
            // url is read when initialization completes, not in the constructor.
            webView2.CoreWebView2.Navigate(url);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            // Not in Controls when the start failed, so base.Dispose would not reach it.
            if (disposing)
                webView2.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(8f, 16f);
            this.AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 608);
            this.Name = "BROWSER_GF";
            this.ShowIcon = false;
            this.Text = "BROWSER_GF";
            this.ResumeLayout(false);

        }
    }

}
