// Stand-in for the studio's web server (www.studio.example): a small HTTP server on loopback. It
// serves every banner path /static/banners/<X>.png with a blank PNG and keeps each POST to
// /api/feedback. Start maps the server's host name onto it through the GAME_HOSTS setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class StudioServer
{
    public const string HostName = "www.studio.example";

    // The bodies of the feedback posts, in order.
    public static readonly List<string> Feedback = new List<string>();

    // A 1x1 transparent PNG.
    static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=");

    static HttpListener listener;

    public static int Port { get; private set; }

    /// <summary>Starts the server when the setting STUDIO_SERVER asks for it (its value is the port; 0 takes a free one).</summary>
    public static void StartIfAsked()
    {
        string setting = Environment.GetEnvironmentVariable("STUDIO_SERVER");
        if (!string.IsNullOrEmpty(setting)) Start(int.Parse(setting));
    }

    /// <summary>Starts the server once, on the given port or a free one, and points the host name at it.</summary>
    public static int Start(int port = 0)
    {
        if (listener != null) return Port;
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Port = port;
        string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS");
        Environment.SetEnvironmentVariable("GAME_HOSTS", HostName + "=127.0.0.1:" + port + (string.IsNullOrEmpty(hosts) ? "" : "," + hosts));
        new Thread(Serve) { IsBackground = true }.Start();
        return port;
    }

    static void Serve()
    {
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            byte[] body = new byte[0];
            string path = request.Url.AbsolutePath;
            if (request.HttpMethod == "GET" && path.StartsWith("/static/banners/") && path.EndsWith(".png"))
            {
                response.ContentType = "image/png";
                body = BlankPng;
            }
            else if (request.HttpMethod == "POST" && path == "/api/feedback")
            {
                string text = new StreamReader(request.InputStream).ReadToEnd();
                lock (Feedback) Feedback.Add(text);
                Console.WriteLine("StudioServer: feedback " + text);
                body = System.Text.Encoding.UTF8.GetBytes("OK");
            }
            else response.StatusCode = 404;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
