// Stand-in for the WebView2 runtime (the Edge browser, which exists only on Windows) and the
// package's namespace Microsoft.Web.WebView2.WinForms. It renders no page: it requests the url as
// a browser would, follows its redirects and paints the address it ends on.
using System;
using System.Drawing;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        Uri source;

        public CoreWebView2 CoreWebView2 { get; private set; }

        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        /// <summary>
        /// The address shown. Setting it navigates, or waits for the start when CoreWebView2 is not there yet.
        /// </summary>
        public Uri Source
        {
            get => source;
            set
            {
                source = value;
                if (CoreWebView2 != null)
                    Navigate(value);
            }
        }

        public async Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            await Task.Yield();
            if (CoreWebView2 != null)
                return;
            CoreWebView2 = new CoreWebView2(this);
            CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs(true));
            if (source != null)
                Navigate(source);
        }

        /// <summary>
        /// Requests the url off the UI thread, one redirect at a time, then shows where it ended.
        /// </summary>
        internal async void Navigate(Uri uri)
        {
            source = await Task.Run(() => FollowRedirects(uri));
            Invalidate();
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs());
        }

        /// <summary>
        /// The last address reached; a hop that cannot be reached ends there, as a browser shows its
        /// error page at that address.
        /// </summary>
        static Uri FollowRedirects(Uri uri)
        {
            for (int hop = 0; hop < 20; hop++)
            {
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(uri);
                    request.AllowAutoRedirect = false;
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        var location = response.Headers[HttpResponseHeader.Location];
                        if ((int)response.StatusCode / 100 != 3 || string.IsNullOrEmpty(location))
                            return uri;
                        uri = new Uri(uri, location);
                    }
                }
                catch (Exception)
                {
                    return uri;
                }
            }
            return uri;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawString(source?.ToString() ?? "", Font, Brushes.Black, 4, 4);
        }
    }
}
