// Stand-in of the game's server: an HttpListener on 127.0.0.1 that answers the version check and the
// commands that WebService.send posts, from a small state that it reads at start and saves after each command
// (State.FilePath). Not the real server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using MiniJSON;

namespace GameServer
{
    public class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly int port;
        public readonly Commands commands;
        // The version check's answer; the app's version is its own and no setting changes it.
        // MinVer from the setting GAME_SERVER_MINVER (the oldest version of the app that may play).
        public double nowVer = 1.0, minVer = double.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_MINVER"), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 1.0;
        public long serverVer = 1;

        string stateFile;

        public string BaseUrl { get { return "http://127.0.0.1:" + port + "/"; } }

        // Port from the setting GAME_SERVER_PORT, else a free one.
        public Server() : this(int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int p) ? p : FreePort()) { }
        public Server(int port)
        {
            this.port = port;
            commands = new Commands(new State());
            listener.Prefixes.Add(BaseUrl);
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        public Server Start()
        {
            if (listener.IsListening) return this;
            stateFile = State.FilePath;
            commands.state = State.Load(stateFile);
            listener.Start();
            Task.Run(Loop);
            return this;
        }

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(ctx));
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            string body;
            try
            {
                Dictionary<string, string> form = ReadForm(ctx.Request);
                if (ctx.Request.Url.AbsolutePath.EndsWith("versionsCheck")) body = VersionCheck();
                else lock (commands)
                {
                    body = commands.Handle(form);
                    commands.state.Save(stateFile);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + e);
                body = "Error -4";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            var form = new Dictionary<string, string>();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                form[Uri.UnescapeDataString(kv[0].Replace('+', ' '))] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
            }
            return form;
        }

        string VersionCheck()
        {
            return Json.Serialize(new Dictionary<string, object>
            {
                ["NowVer"] = nowVer,
                ["MinVer"] = minVer,
                ["PatchURL"] = BaseUrl + "patch/",
                ["MainURL"] = BaseUrl + "main",
                ["SlotURL"] = BaseUrl + "slot",
                ["ContestURL"] = BaseUrl + "contest",
                ["ServerVer"] = serverVer,
            });
        }

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }
    }
}
