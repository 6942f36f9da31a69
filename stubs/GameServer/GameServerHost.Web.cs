// Stand-in for the game's web services (version check, notice and bundle downloads, account
// login): an HTTP listener on 127.0.0.1 beside the game server, sharing its state. Each route
// answers a GET or a url-encoded form POST.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public partial class GameServerHost
    {
        public delegate byte[] WebHandler(Dictionary<string, string> form, string path);

        readonly Dictionary<string, WebHandler> _webRoutes = new Dictionary<string, WebHandler>();
        HttpListener _web;

        public int WebPort { get; private set; }

        /// <summary>The base url of the web stand-in, ending without a slash.</summary>
        public string WebUrl { get { return "http://127.0.0.1:" + WebPort; } }

        public void StartWeb(int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                int tryPort = port != 0 ? port : FreePort();
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + tryPort + "/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException) when (port == 0 && attempt < 5)
                {
                    continue;
                }
                _web = listener;
                WebPort = tryPort;
                break;
            }
            new Thread(WebLoop) { IsBackground = true, Name = "GameServer.Web" }.Start();
        }

        static int FreePort()
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void StopWeb()
        {
            if (_web == null) return;
            _web.Close();
            _web = null;
        }

        /// <summary>Answers the exact path, or every path under it when the route ends with "/".</summary>
        void OnWeb(string route, WebHandler handler) { _webRoutes[route] = handler; }

        void WebLoop()
        {
            HttpListener listener = _web;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        void Serve(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            var form = new Dictionary<string, string>();
            foreach (string key in context.Request.QueryString.AllKeys)
                if (key != null) form[key] = context.Request.QueryString[key];
            if (context.Request.HasEntityBody)
            {
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    foreach (string pair in reader.ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries))
                    {
                        int eq = pair.IndexOf('=');
                        string key = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
                        form[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                    }
            }
            byte[] body = null;
            WebHandler handler = FindRoute(path);
            if (handler != null)
            {
                lock (_gate) body = handler(form, path);
            }
            context.Response.StatusCode = body == null ? 404 : 200;
            body = body ?? Encoding.UTF8.GetBytes("not found");
            context.Response.ContentLength64 = body.Length;
            try
            {
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is IOException)
            {
            }
        }

        WebHandler FindRoute(string path)
        {
            if (_webRoutes.TryGetValue(path, out WebHandler exact)) return exact;
            WebHandler best = null;
            int bestLength = -1;
            foreach (var route in _webRoutes)
            {
                if (route.Key.EndsWith("/") && path.StartsWith(route.Key) && route.Key.Length > bestLength)
                {
                    best = route.Value;
                    bestLength = route.Key.Length;
                }
            }
            return best;
        }
    }
}
