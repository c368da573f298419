// Stand-in for the tracking proxy server (php_client1.php), which can't be had here: it serves
// the shipments of shipments.json to the one account there. Not the real server.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace TrackingProxy
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            start(args.Length > 0 ? args[0] : "http://127.0.0.1:8080/");
            Console.WriteLine("Tracking proxy stand-in is listening; Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts listening on the prefix and answers each request in the background.
        /// </summary>
        public static HttpListener start(string prefix)
        {
            JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "shipments.json")));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext c;
                    try { c = listener.GetContext(); }
                    catch (Exception) { return; }
                    answer(c, data);
                }
            });
            return listener;
        }

        static void answer(HttpListenerContext c, JObject data)
        {
            NameValueCollection q = c.Request.QueryString;
            JToken account = data["account"];
            JToken shipment = data["shipments"][q["code"] ?? ""];
            string body = "";
            if (q["login"] != (string)account["login"] || q["passw"] != (string)account["password"] || q["token"] != (string)account["token"])
                c.Response.StatusCode = 403;
            else if (shipment == null || !c.Request.Url.AbsolutePath.EndsWith("/php_client1.php"))
                c.Response.StatusCode = 404;
            else
            {
                shipment["barcode"] = q["code"];
                body = shipment.ToString();
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            c.Response.ContentType = "application/json; charset=utf-8";
            c.Response.OutputStream.Write(bytes, 0, bytes.Length);
            c.Response.Close();
        }
    }
}
