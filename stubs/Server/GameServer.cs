// Stand-in for the game's server and CDN: an HttpListener on 127.0.0.1 serving the files under files/ by path, logging each POST.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Server
{
    public static class GameServer
    {
        static HttpListener listener;
        static string baseUrl;

        public static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Server", "files"); }
        }

        public static string PostLog
        {
            get { return Path.Combine(UnityEngine.Application.DataFolder, "server-posts.log"); }
        }

        // Starts once per process on a free port and answers its base URL.
        public static string Start()
        {
            if (listener != null)
            {
                return baseUrl;
            }
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            baseUrl = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            Task.Run(Serve);
            return baseUrl;
        }

        static async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx = await listener.GetContextAsync();
                try
                {
                    Answer(ctx);
                    ctx.Response.Close();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("server: " + ex.Message);
                    ctx.Response.Abort();
                }
            }
        }

        static void Answer(HttpListenerContext ctx)
        {
            string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
            if (ctx.Request.HttpMethod == "POST")
            {
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                File.AppendAllText(PostLog, "POST /" + path + " " + body + "\n");
                Write(ctx, Encoding.UTF8.GetBytes("{\"status\":\"ok\"}"));
                return;
            }
            string file = Path.GetFullPath(Path.Combine(Root, path));
            if (!file.StartsWith(Path.GetFullPath(Root)) || !File.Exists(file))
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            Write(ctx, File.ReadAllBytes(file));
        }

        static void Write(HttpListenerContext ctx, byte[] body)
        {
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
