using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Teltano.Utils
{
    /// <summary>
    /// Classe de Browser responsável por conter métodos uteis para o WebView2
    /// </summary>
    public class Browser : Form
    {
        /// <summary>
        /// Set true only by FormClosed. Hide() after a captured code leaves it false, so callers
        /// can tell a window the user closed from a finished sign-in.
        /// </summary>
        public bool UserClosed = false;
        /// <summary>
        /// Código de autenticação
        /// </summary>
        public string cod = string.Empty;
        /// <summary>
        /// URL para download do Microsoft WebView2
        /// </summary>
        public static string WebView2_Download = @"https://www.teltano.example/agk/downloads/WebView2_light.exe";
        private IContainer components;
        /// <summary>
        /// Classe que executa o WebView2
        /// </summary>
        internal Microsoft.Web.WebView2.WinForms.WebView2 webView = new WebView2() { Dock = DockStyle.Fill };

        /// <summary>
        /// Pasta em que se encontra a instalação do WebView2
        /// </summary>
        internal string executableFolder = @"C:\Teltano\AgEngine\WebView2";
        /// <summary>
        /// Pasta no windows que fica temporariamente armazenado informações do Browser
        /// </summary>
        internal string userDataFolder = System.IO.Path.GetTempPath();
        /// <summary>
        /// URL do navegador
        /// </summary>
        public string url = string.Empty;

        string language = "en";
        /// <summary>
        /// Construtor da classe Browser
        /// </summary>
        /// <param name="title">Título que aparece na janela do Browser</param>
        /// <param name="webView2_Path">Caminho da instalação do WebView2</param>
        /// <param name="userDataFolder">Pasta no windows que fica temporariamente armazenado informações do Browser</param>
        /// <param name="language">Idioma do Browser em Inglês, Português, etc - formato en-US, pt-BR, respectivamente</param>
        public Browser(string title = "Teltano", string webView2_Path = @"C:\Teltano\AgEngine\WebView2"
            , string userDataFolder = null, string language = "en")
        {
            InitializeComponent();

            // userDataFolder, language and executableFolder are read by ForceLoadWebView2, so they
            // must be assigned before that call below.
            if (!string.IsNullOrEmpty(userDataFolder))
                this.userDataFolder = userDataFolder;
            else
                this.userDataFolder = System.IO.Path.GetTempPath();
            if (!string.IsNullOrEmpty(language))
                this.language = language;
            else
                this.language = "en";
            if (!string.IsNullOrEmpty(webView2_Path))
                this.executableFolder = webView2_Path;


            Text = title;
            try
            {
                // ForceLoadWebView2 returns at its first await and shows its own errors. Environment
                // creation completes later, so CoreWebView2 is still null when the constructor returns.
                ForceLoadWebView2();

            }
            catch (Exception)
            {

            }

            // Overrides the Font mode set in InitializeComponent, so it must stay after that call.
            AutoScaleMode = AutoScaleMode.Dpi;
            ShowIcon = false;

            Load += new EventHandler(Browser_Load);
            Shown += new EventHandler(Browser_Shown);
            FormClosed += Browser_FormClosed;
            // Must stay after ForceLoadWebView2, which replaces webView before its first await.
            // Subscribing earlier would attach to the discarded instance.
            webView.NavigationCompleted += new EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs>(webView_NavigationCompleted);
            UserClosed = false;
        }
        /// <summary>
        /// Navega em uma URL
        /// </summary>
        /// <param name="url">URL</param>
        public void Navigate(string url)
        {
            // The stored url is navigated again by Browser_Load when the form loads. A relative or
            // malformed url makes new Uri throw.
            this.url = url;
            webView.Source = new Uri(url);
        }

        /// <summary>
        /// Método que inicia o WebView2
        /// </summary>
        public async void ForceLoadWebView2()
        {
            try
            {
                webView = new WebView2() { Dock = DockStyle.Fill };
                WebView2 w2 = webView;
                // A fixed runtime folder that is not there leaves the installed runtime (null).
                CoreWebView2Environment environment = await CoreWebView2Environment.CreateAsync(Directory.Exists(executableFolder) ? executableFolder : null, userDataFolder
                , new CoreWebView2EnvironmentOptions(null, language, null, false, null));
                await w2.EnsureCoreWebView2Async(environment);

                this.Controls.Add(webView);
            }
            catch (Exception ex)
            {
                // async void: a rethrow would reach no caller and end the application.
                MessageBox.Show(ex.Message, Text);
            }
        }

        private void Browser_Shown(object sender, EventArgs e)
        {


        }

        private void Browser_Load(object sender, EventArgs e)
        {
            // url must be set through Navigate or the field before the form is shown, because new
            // Uri rejects the empty default.
            webView.Source = new Uri(url);
        }

        private void webView_NavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
        {

            // Runs after every completed navigation, including each redirect step. The code is
            // only taken once the page lands on one of these two hosts.
            if (webView.Source.Host == "www.teltano.example")
            {
                // Query starts with '?', which is also a split character. So "?code=abc&state=x"
                // yields code = "abc". Values are not URL-decoded.
                Dictionary<string, string> keyValuePairs = ParseFragment(webView.Source.Query, new char[] { '&', '?' });
                if (keyValuePairs.ContainsKey("code"))
                {
                    cod = keyValuePairs["code"];
                }

                // Hides rather than closes, so UserClosed stays false. cod stays empty if the
                // query held no code.
                Hide();
            }
            else if (webView.Source.Host == "localhost")
            {
                Dictionary<string, string> keyValuePairs = ParseFragment(webView.Source.Query, new char[] { '&', '?' });
                if (keyValuePairs.ContainsKey("code"))
                {
                    cod = keyValuePairs["code"];
                }
                // Not awaited, so clearing can still be running after Hide returns.
                ClearAutofillData();
                Hide();
            }


        }

        private Dictionary<string, string> ParseFragment(string queryString, char[] delimiters)
        {
            Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
            foreach (string item in queryString.Split(delimiters, StringSplitOptions.RemoveEmptyEntries))
            {
                // Splits only at the first '=', so "a=b=c" gives a = "b=c". Items without '=' are
                // skipped, and a repeated key makes Add throw.
                var s = item.Split(new[] { '=' }, 2);
                if (s.Length < 2)
                    continue;
                keyValuePairs.Add(s[0], s[1]);
            }
            return keyValuePairs;
        }
        /// <summary>
        /// Método para apagar informações de navegação
        /// </summary>
        public void ClearAutofillData()
        {
            // CoreWebView2 is null until initialization finishes; before that this method does
            // nothing.
            if (webView.CoreWebView2 != null)
            {
                CoreWebView2Profile profile = webView.CoreWebView2.Profile;

                CoreWebView2BrowsingDataKinds dataKinds = CoreWebView2BrowsingDataKinds.LocalStorage |
                    CoreWebView2BrowsingDataKinds.CacheStorage | CoreWebView2BrowsingDataKinds.Cookies;
                profile.ClearBrowsingDataAsync(dataKinds);
            }
        }
        internal async void ClearBrowserCache()
        {
            // Clears every data kind. This throws NullReferenceException if called before
            // CoreWebView2 exists.
            await webView.CoreWebView2.Profile.ClearBrowsingDataAsync();
        }

        private void Browser_FormClosed(object sender, FormClosedEventArgs e)
        {
            UserClosed = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            // Not in Controls when the start failed, so base.Dispose would not reach it.
            if (disposing)
                webView.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 608);
            this.Name = "Browser";
            this.ShowIcon = false;
            this.Text = "Browser";


            this.ResumeLayout(false);
        }

    }
}
