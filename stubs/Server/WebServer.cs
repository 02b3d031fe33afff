// Part of the game server stand-in: its web side on 127.0.0.1, serving what the server's answers
// point at (asset bundles, captcha images, avatars) and taking uploads. Paths are routed by their
// first segment.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace Server
{
    public class WebServer
    {
        /// <summary>A 1x1 transparent PNG: the blank art the stand-in serves for images.</summary>
        public static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Func<HttpListenerRequest, byte[]>> routes = new Dictionary<string, Func<HttpListenerRequest, byte[]>>();

        public WebServer(int port)
        {
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
        }

        public string Url { get; private set; }

        /// <summary>Answers the paths under /segment/ with what serve returns; null is 404.</summary>
        public void Route(string segment, Func<HttpListenerRequest, byte[]> serve)
        {
            lock (routes)
            {
                routes[segment] = serve;
            }
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                Func<HttpListenerRequest, byte[]> serve;
                byte[] body = null;
                lock (routes)
                {
                    routes.TryGetValue(path[0], out serve);
                }
                if (serve != null)
                {
                    body = serve(context.Request);
                }
                context.Response.StatusCode = body == null ? 404 : 200;
                if (body != null)
                {
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                context.Response.Close();
            }
        }
    }
}
