/*
 * Serves HTTP on a free loopback port for tests. The constructor picks the port, starts an
 * HttpListener on it and runs a serve loop on the thread pool. The loop reads each request body,
 * records it in Bodies, passes the path and body to the handler, and writes the handler's status
 * and bytes back with a JSON content type. Requests are handled one after another in arrival
 * order, and Dispose closes the listener, which ends the loop.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Program.Tests.ApplicationService
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1 for the tests: each request goes to the handler, which gets
    /// the path and body and gives the status and the answer bytes.
    /// </summary>
    internal sealed class LocalHttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Takes the request path first and the body text second, and returns the status code and
        /// the raw response bytes.
        /// </summary>
        private readonly Func<string, string, (int Status, byte[] Body)> _handler;

        public LocalHttpServer(Func<string, string, (int Status, byte[] Body)> handler)
        {
            _handler = handler;
            // Binding to port 0 makes the OS assign a free port. The port is read and released so
            // that HttpListener can listen on it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUri = new Uri($"http://127.0.0.1:{port}/");
            _listener.Prefixes.Add(BaseUri.ToString());
            _listener.Start();
            // Not awaited: the constructor returns once the listener has started, and requests are
            // served in the background.
            Task.Run(ServeAsync);
        }

        public Uri BaseUri { get; }

        /// <summary>
        /// Holds every request body in arrival order, even empty ones, so a test can check what its
        /// client sent.
        /// </summary>
        public ConcurrentQueue<string> Bodies { get; } = new ConcurrentQueue<string>();

        /// <summary>
        /// Lets tests write JSON with single quotes. For example, {'a':1} becomes {"a":1}, and
        /// every apostrophe, including one inside a value, becomes a double quote.
        /// </summary>
        public static byte[] Json(string json) => Encoding.UTF8.GetBytes(json.Replace('\'', '"'));

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Once Dispose closes the listener, this call throws, and the catch ends the
                    // loop.
                    context = await _listener.GetContextAsync();
                }
                catch
                {
                    return;
                }

                using var reader = new StreamReader(context.Request.InputStream);
                var request = await reader.ReadToEndAsync();
                Bodies.Enqueue(request);
                // Only the absolute path reaches the handler, so the query string is not passed
                // on.
                var (status, body) = _handler(context.Request.Url.AbsolutePath, request);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(body);
                // Closing the response sends it to the client and frees the context before the
                // next request is accepted.
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }
}
