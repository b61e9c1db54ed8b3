/*
 * Runs the Browser and BROWSER_GF windows on one shared STA thread with its own message loop,
 * which the test thread drives through Invoke. RunWindow opens a form and then polls it every 50
 * ms on that thread. Each poll closes and records any message box and then tests the caller's
 * condition. That is how the tests wait for a finished redirect, a close by the user, a shown url
 * or a missing-runtime message. LocalServer supplies the pages. An empty folder, given through
 * WEBVIEW2_BROWSER_EXECUTABLE_FOLDER or as an argument, makes the runtime lookup fail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Xunit;

namespace Teltano.Utils.Tests
{
    /// <summary>
    /// One UI thread for all windows, as Mono's Windows Forms keeps to the first one. Its message
    /// loop ends with the tests.
    /// </summary>
    public sealed class UiThread : IDisposable
    {
        /// <summary>
        /// Background, so a message loop that does not end cannot keep the test process alive.
        /// </summary>
        readonly Thread thread;

        internal Control Invoker { get; private set; }

        public UiThread()
        {
            // The constructor blocks on this until Invoker exists with a handle, so no test calls
            // Invoke before the control can marshal calls.
            var ready = new ManualResetEvent(false);
            thread = new Thread(() =>
            {
                Invoker = new Control();
                // CreateControl makes the window handle on this thread; Invoke and BeginInvoke
                // need a handle and run calls on the thread that created it.
                Invoker.CreateControl();
                ready.Set();
                // With no form, Run loops until the ExitThread that Dispose posts.
                Application.Run();
                Invoker.Dispose();
            }) { IsBackground = true };
            // Windows Forms needs a single-threaded apartment, and it must be set before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
        }

        public void Dispose()
        {
            Invoker.Invoke((Action)Application.ExitThread);
            // Waits at most 5 s for the loop to end.
            thread.Join(5000);
        }
    }

    public class BrowserTests : IClassFixture<UiThread>
    {
        readonly Control ui;
        readonly List<string> boxes = new List<string>();

        public BrowserTests(UiThread uiThread) => ui = uiThread.Invoker;

        /// <summary>
        /// Opens and shows a window on the UI thread, closing its message boxes (their captions go to
        /// boxes), until done
        /// returns true (then true) or 20 s pass (then false).
        /// </summary>
        bool RunWindow(Func<Form> open, Func<Form, bool> done, Action<Form> tick = null)
        {
            Form form = null;
            var finished = false;
            // BeginInvoke does not wait for open. form is set only after Show, and the poll treats
            // null as not ready.
            ui.BeginInvoke((Action)(() => { var opened = open(); opened.Show(); form = opened; }));
            for (var deadline = DateTime.Now.AddSeconds(20); !finished && DateTime.Now < deadline;)
            {
                Thread.Sleep(50);
                // The check runs on the UI thread so that each form is read on the thread that
                // owns it.
                finished = (bool)ui.Invoke((Func<bool>)(() =>
                {
                    // Boxes are found by type name among the open forms. ToList copies them first
                    // because closing a box changes OpenForms. Captions are saved before done
                    // runs, so the missing-runtime tests can wait on boxes.
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                    {
                        boxes.Add(box.Text);
                        box.Close();
                    }
                    if (form == null)
                        return false;
                    // tick runs before done, so Browser_ClosedByUser closes the form and can see
                    // it disposed in that same poll.
                    tick?.Invoke(form);
                    return done(form);
                }));
            }
            // The form is disposed on the UI thread whether or not done was met; form is still
            // null if it never opened.
            ui.Invoke((Action)(() => form?.Dispose()));
            return finished;
        }

        [Fact]
        public void Browser_KeepsCodeOfRedirectToLocalhost()
        {
            // Declared before the using so that the handler can read server.Port once the listener
            // runs.
            LocalServer server = null;
            using (server = new LocalServer(c =>
            {
                if (c.Request.Url.AbsolutePath == "/signin")
                    c.Response.Redirect("http://localhost:" + server.Port + "/?code=abc123&state=xyz");
            }))
            {
                Browser browser = null;
                Assert.True(RunWindow(() =>
                {
                    browser = new Browser();
                    browser.Navigate(server.Url + "signin");
                    return browser;
                }, form => !form.Visible));

                Assert.Equal("abc123", browser.cod);
                Assert.False(browser.UserClosed);
            }
        }

        [Fact]
        public void Browser_ClosedByUser()
        {
            using (var server = new LocalServer(c => { }))
            {
                Browser browser = null;
                Assert.True(RunWindow(() =>
                {
                    browser = new Browser();
                    browser.Navigate(server.Url + "signin");
                    return browser;
                }, form => form.IsDisposed, form => form.Close()));

                Assert.True(browser.UserClosed);
                Assert.Equal("", browser.cod);
            }
        }

        [Fact]
        public void BrowserGF_ShowsUrlOnceStarted()
        {
            using (var server = new LocalServer(c => { }))
            {
                var url = server.Url + "mapa";
                Assert.True(RunWindow(() =>
                {
                    var gf = new BROWSER_GF();
                    gf.url = url;
                    return gf;
                },
                form => form.Controls.Count == 1 && ((WebView2)form.Controls[0]).Source?.ToString() == url));
                // No message box is expected on the normal path.
                Assert.Empty(boxes);
            }
        }

        [Fact]
        public void BrowserGF_ShowsMissingRuntime()
        {
            var empty = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            // This environment variable is process-wide, so the finally clears it for later tests.
            Environment.SetEnvironmentVariable("WEBVIEW2_BROWSER_EXECUTABLE_FOLDER", empty);
            try
            {
                // Waits for a message box and for a form left with no child controls; the box's
                // caption is expected to be the form's type name.
                Assert.True(RunWindow(() => new BROWSER_GF(), form => boxes.Count > 0 && form.Controls.Count == 0));
                Assert.Equal(new[] { "BROWSER_GF" }, boxes);
            }
            finally
            {
                Environment.SetEnvironmentVariable("WEBVIEW2_BROWSER_EXECUTABLE_FOLDER", null);
                Directory.Delete(empty);
            }
        }

        [Fact]
        public void Browser_ShowsMissingRuntimeInGivenFolder()
        {
            var empty = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            try
            {
                Browser browser = null;
                Assert.True(RunWindow(() =>
                {
                    // The second argument is the runtime folder, empty here, and the first is the
                    // caption the error box should carry.
                    browser = new Browser("Entrar", empty);
                    browser.Navigate("http://127.0.0.1:1/signin");
                    return browser;
                }, form => boxes.Count > 0 && form.Controls.Count == 0));
                Assert.Equal(new[] { "Entrar" }, boxes);
                Assert.Equal("", browser.cod);
            }
            finally
            {
                Directory.Delete(empty);
            }
        }
    }
}
