/*
 * Small HTTP server for the browser tests, listening on a free loopback port. Pages are registered
 * per absolute path as functions of the request input, which is the query without '?' for GET and
 * the body for POST. A background thread handles one request at a time. For each request it logs
 * "METHOD path input" to Requests and then looks the page up, and unregistered paths get 404.
 * Dispose closes the listener, which makes GetContext throw and ends the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace EldeTor.Tests
{
    /// <summary>
    /// Serves the tests' pages on 127.0.0.1. A page is a function of the request's query or body,
    /// and every request is kept in Requests.
    /// </summary>
    public class PageServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, Func<string, byte[]>> _pages = new Dictionary<string, Func<string, byte[]>>();
        public List<string> Requests { get; } = new List<string>();
        public string Root { get; }

        public PageServer()
        {
            // Port 0 lets the system pick a free port; the socket is closed again so HttpListener
            // can bind that port.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            Root = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Root);
            _listener.Start();
            // A background thread does not keep the test process alive once the tests end.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Html(string path, Func<string, string> page)
        {
            // Encoded as UTF-8 to match the charset sent in the Content-Type header.
            _pages[path] = input => Encoding.UTF8.GetBytes(page(input));
        }

        public void Bytes(string path, byte[] bytes)
        {
            _pages[path] = input => bytes;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // GetContext throws once the listener is closed, and that ends the loop.
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string input = context.Request.Url.Query.TrimStart('?');
                if (context.Request.HttpMethod == "POST")
                {
                    // For POST, the body replaces the query as the page input and in the log.
                    input = new StreamReader(context.Request.InputStream).ReadToEnd();
                }
                // Requests is appended under a lock on the list itself.
                lock (Requests)
                {
                    Requests.Add(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + input);
                }
                Func<string, byte[]> page;
                if (_pages.TryGetValue(context.Request.Url.AbsolutePath, out page))
                {
                    // The page function runs on every request, so one path can answer differently
                    // for each input.
                    byte[] body = page(input);
                    context.Response.ContentType = "text/html; charset=utf-8";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                // Close sends the response, including a 404 that has no body.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
