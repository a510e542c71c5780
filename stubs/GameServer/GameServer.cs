// Stand-in for the game's server (namespace GameServerStub): an HttpListener on 127.0.0.1.
//   POST /ACTION  form fields (application/x-www-form-urlencoded, query fields too) -> the
//                 handler registered for ACTION (the path's last segment), reply XML text;
//                 unknown action -> 404.
//   GET /PATH     a file from the data folder (res packs ms2/NAME.ab, images, ...), else 404;
//                 a res pack ms2/NAME.ab kept as the folder ms2/NAME is zipped on the fly.
// Data folder: the constructor's argument, else the setting SLOTS_SERVER_DATA (environment
// variable), else ServerData/ beside the program (stubs/ServerData is copied there).
// Actions: a method anywhere in this partial class marked [ServerAction("name")] with the shape
// `string Name(Dictionary<string, string> fields)` is registered when the server is made; more
// can be added or replaced through the Actions dictionary before or after Start.
// Each request is logged to the console, prefixed "[server]". Requests are served one at a time
// on the listener's own thread.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;

namespace GameServerStub
{
    /// <summary>Marks a GameServer method as the handler of a POST action.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ServerActionAttribute : Attribute
    {
        public ServerActionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public partial class GameServer
    {
        private HttpListener m_Listener;
        private Thread m_Thread;

        public GameServer(string dataFolder = null)
        {
            if (string.IsNullOrEmpty(dataFolder))
            {
                dataFolder = Environment.GetEnvironmentVariable("SLOTS_SERVER_DATA");
            }
            if (string.IsNullOrEmpty(dataFolder))
            {
                dataFolder = Path.Combine(AppContext.BaseDirectory, "ServerData");
            }
            DataFolder = Path.GetFullPath(dataFolder);
            Actions = new Dictionary<string, Func<Dictionary<string, string>, string>>();
            foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (ServerActionAttribute action in method.GetCustomAttributes<ServerActionAttribute>())
                {
                    Actions[action.Name] = method.IsStatic
                        ? (Func<Dictionary<string, string>, string>)method.CreateDelegate(typeof(Func<Dictionary<string, string>, string>))
                        : (Func<Dictionary<string, string>, string>)method.CreateDelegate(typeof(Func<Dictionary<string, string>, string>), this);
                }
            }
        }

        /// <summary>Where the server's files and player data live.</summary>
        public string DataFolder { get; private set; }

        /// <summary>Action name -> handler (form fields -> reply XML).</summary>
        public Dictionary<string, Func<Dictionary<string, string>, string>> Actions { get; private set; }

        /// <summary>"http://127.0.0.1:PORT/" while running, else null.</summary>
        public string BaseUrl { get; private set; }

        /// <summary>Listens on 127.0.0.1:port (0 picks a free port) and returns the base URL,
        /// ending in '/'.</summary>
        public string Start(int port)
        {
            if (m_Listener != null)
            {
                throw new InvalidOperationException("the server is already running at " + BaseUrl);
            }
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            string url = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            m_Listener = listener;
            BaseUrl = url;
            m_Thread = new Thread(() => Serve(listener));
            m_Thread.IsBackground = true;
            m_Thread.Name = "GameServer";
            m_Thread.Start();
            Console.WriteLine("[server] listening at " + url + ", data in " + DataFolder);
            return url;
        }

        public void Stop()
        {
            HttpListener listener = m_Listener;
            if (listener == null)
            {
                return;
            }
            m_Listener = null;
            BaseUrl = null;
            listener.Close();
            if (m_Thread != null && m_Thread != Thread.CurrentThread)
            {
                m_Thread.Join(2000);
            }
            m_Thread = null;
            Console.WriteLine("[server] stopped");
        }

        /// <summary>The full path of a file in the data folder.</summary>
        public string DataPath(string relativePath)
        {
            return Path.Combine(DataFolder, relativePath);
        }

        /// <summary>A field's value, or the fallback when it is missing.</summary>
        public static string Field(Dictionary<string, string> fields, string name, string fallback = "")
        {
            string value;
            return fields != null && fields.TryGetValue(name, out value) && value != null ? value : fallback;
        }

        private void Serve(HttpListener listener)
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
                    return; // closed by Stop
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine("[server] error: " + e.Message);
                    try
                    {
                        Reply(context, 500, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(e.Message));
                    }
                    catch (Exception)
                    {
                        // the client has gone
                    }
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            if (request.HttpMethod == "POST")
            {
                Dictionary<string, string> fields = new Dictionary<string, string>();
                AddFields(fields, request.QueryString);
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    AddFields(fields, HttpUtility.ParseQueryString(reader.ReadToEnd()));
                }
                string[] segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
                string action = segments.Length > 0 ? segments[segments.Length - 1] : string.Empty;
                StringBuilder line = new StringBuilder("[server] POST " + action);
                foreach (KeyValuePair<string, string> field in fields)
                {
                    line.Append(' ').Append(field.Key).Append('=').Append(field.Value);
                }
                Func<Dictionary<string, string>, string> handler;
                if (!Actions.TryGetValue(action, out handler))
                {
                    Console.WriteLine(line + " -> 404 unknown action");
                    Reply(context, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("unknown action " + action));
                    return;
                }
                Console.WriteLine(line);
                string xml = handler(fields) ?? string.Empty;
                Reply(context, 200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(xml));
            }
            else if (request.HttpMethod == "GET")
            {
                string file = Path.GetFullPath(Path.Combine(DataFolder, path.TrimStart('/')));
                bool inside = file.StartsWith(DataFolder + Path.DirectorySeparatorChar, StringComparison.Ordinal);
                string packFolder = Path.ChangeExtension(file, null);
                if (inside && !File.Exists(file) && file.EndsWith(".ab") && Directory.Exists(packFolder))
                {
                    // A res pack is kept as a folder of its entries and zipped when asked for.
                    Console.WriteLine("[server] GET " + path);
                    using (MemoryStream zip = new MemoryStream())
                    {
                        ZipFile.CreateFromDirectory(packFolder, zip);
                        Reply(context, 200, "application/octet-stream", zip.ToArray());
                    }
                    return;
                }
                if (!inside || !File.Exists(file))
                {
                    Console.WriteLine("[server] GET " + path + " -> 404");
                    Reply(context, 404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("no file " + path));
                    return;
                }
                Console.WriteLine("[server] GET " + path);
                Reply(context, 200, ContentType(file), File.ReadAllBytes(file));
            }
            else
            {
                Console.WriteLine("[server] " + request.HttpMethod + " " + path + " -> 405");
                Reply(context, 405, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("method not allowed"));
            }
        }

        private static void AddFields(Dictionary<string, string> fields, NameValueCollection values)
        {
            foreach (string key in values.AllKeys)
            {
                if (key != null)
                {
                    fields[key] = values[key];
                }
            }
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, byte[] body)
        {
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        private static string ContentType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".xml": return "text/xml; charset=utf-8";
                case ".txt": return "text/plain; charset=utf-8";
                case ".json": return "application/json";
                case ".png": return "image/png";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                default: return "application/octet-stream";
            }
        }
    }
}
