/*
 * Starts an HttpListener on a free loopback port and answers requests one at a time on a pool
 * thread, closing each response after the handler.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Teltano.Utils.Tests
{
    /// <summary>
    /// An HttpListener on 127.0.0.1 that answers each request with the given handler.
    /// </summary>
    sealed class LocalServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        public int Port { get; }
        public string Url => "http://127.0.0.1:" + Port + "/";

        public LocalServer(Action<HttpListenerContext> handle)
        {
            // Port 0 lets the system choose a free port; the probe stops so that HttpListener can
            // bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once Dispose closes the listener, which ends the loop.
                    try { context = listener.GetContext(); }
                    catch { return; }
                    handle(context);
                    // Close sends the response, so a handler that sets nothing yields an empty
                    // 200.
                    context.Response.Close();
                }
            });
        }

        public void Dispose() => listener.Close();
    }
}
