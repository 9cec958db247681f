// Stand-in for the Dymola server: Dymola cannot run here. It serves http://127.0.0.1:PORT/ and
// answers each JSON command {"id", "method", "params"} with {"id", "result", "error"}: true for the
// few commands it accepts, false with an error text for any other; after "exit" it stops.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DymolaServer
{
    public static class Program
    {
        static readonly HashSet<string> Accepted = new HashSet<string>
        {
            "ping", "openModel", "checkModel", "translateModel", "simulateModel", "clear", "savelog", "exit"
        };

        /// <summary>
        /// Serves on the port given as the first argument, 8082 when none is given.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8082;
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Dymola server stand-in listening on port {0}", port);

            bool running = true;
            while (running)
            {
                HttpListenerContext context = listener.GetContext();
                string method = null;
                object id = null;
                try
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    JObject request = JObject.Parse(body);
                    id = request["id"]?.ToObject<object>();
                    method = (string)request["method"];
                }
                catch (JsonException)
                {
                }

                bool accepted = method != null && Accepted.Contains(method);
                string answer = JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    { "id", id },
                    { "result", accepted },
                    { "error", accepted ? null : "Unknown command: " + method }
                });
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json";
                // The reply to exit closes its connection: Mono's HttpListener.Stop would otherwise
                // write an empty reply of its own on the kept-alive connection, right behind this one.
                context.Response.KeepAlive = method != "exit";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                running = method != "exit";
            }
            listener.Stop();
        }
    }
}
