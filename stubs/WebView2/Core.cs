// Stand-in for the WebView2 runtime (the Edge browser, which exists only on Windows) and the
// package's namespace Microsoft.Web.WebView2.Core, with only what Teltano.Utils calls.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2Environment
    {
        /// <summary>
        /// The version this stand-in answers as its browser's.
        /// </summary>
        const string BrowserVersion = "100.0.0.0";

        public static string GetAvailableBrowserVersionString(string browserExecutableFolder = null)
        {
            FindRuntime(browserExecutableFolder);
            return BrowserVersion;
        }

        /// <summary>
        /// Throws when the runtime is missing. The installed runtime (no folder) is there, unless
        /// WEBVIEW2_BROWSER_EXECUTABLE_FOLDER names a folder in its place; a fixed runtime is a
        /// folder holding msedgewebview2.exe.
        /// </summary>
        static void FindRuntime(string browserExecutableFolder)
        {
            var folder = Environment.GetEnvironmentVariable("WEBVIEW2_BROWSER_EXECUTABLE_FOLDER") ?? browserExecutableFolder;
            if (folder != null && !File.Exists(Path.Combine(folder, "msedgewebview2.exe")))
                throw new FileNotFoundException("No WebView2 runtime in " + folder, folder);
        }

        /// <summary>
        /// Compares two dotted versions part by part: below zero when version1 is older, zero when equal.
        /// </summary>
        public static int CompareBrowserVersions(string version1, string version2)
        {
            var parts1 = version1.Split('.').Select(int.Parse).ToArray();
            var parts2 = version2.Split('.').Select(int.Parse).ToArray();
            for (int i = 0; i < Math.Max(parts1.Length, parts2.Length); i++)
            {
                int compared = (i < parts1.Length ? parts1[i] : 0).CompareTo(i < parts2.Length ? parts2[i] : 0);
                if (compared != 0)
                    return compared;
            }
            return 0;
        }

        /// <summary>
        /// Completes after yielding to the UI thread's message loop, as the runtime's start does.
        /// </summary>
        public static async Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder = null,
            string userDataFolder = null, CoreWebView2EnvironmentOptions options = null)
        {
            await Task.Yield();
            FindRuntime(browserExecutableFolder);
            return new CoreWebView2Environment();
        }
    }

    public class CoreWebView2EnvironmentOptions
    {
        public CoreWebView2EnvironmentOptions(string additionalBrowserArguments = null, string language = null,
            string targetCompatibleBrowserVersion = null, bool allowSingleSignOnUsingOSPrimaryAccount = false,
            object customSchemeRegistrations = null)
        {
        }
    }

    public class CoreWebView2
    {
        readonly WinForms.WebView2 view;

        internal CoreWebView2(WinForms.WebView2 view) => this.view = view;

        public CoreWebView2Settings Settings { get; } = new CoreWebView2Settings();

        public CoreWebView2Profile Profile { get; } = new CoreWebView2Profile();

        public void Navigate(string uri) => view.Navigate(new Uri(uri));
    }

    public class CoreWebView2Settings
    {
        public bool AreDefaultContextMenusEnabled { get; set; } = true;
        public bool IsStatusBarEnabled { get; set; } = true;
        public bool AreDevToolsEnabled { get; set; } = true;
    }

    /// <summary>
    /// The stand-in keeps no browsing data, so clearing it completes at once.
    /// </summary>
    public class CoreWebView2Profile
    {
        public Task ClearBrowsingDataAsync() => Task.CompletedTask;

        public Task ClearBrowsingDataAsync(CoreWebView2BrowsingDataKinds dataKinds) => Task.CompletedTask;
    }

    [Flags]
    public enum CoreWebView2BrowsingDataKinds
    {
        LocalStorage = 1 << 0,
        CacheStorage = 1 << 1,
        Cookies = 1 << 2,
    }

    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
        internal CoreWebView2InitializationCompletedEventArgs(bool isSuccess) => IsSuccess = isSuccess;

        public bool IsSuccess { get; }
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
    }
}
