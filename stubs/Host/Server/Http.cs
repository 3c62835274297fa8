// Stands in for the membership web server (sign-in, guest registration, the config it hands out) and the contents
// server's log endpoints: HttpListener on MembershipUrl (127.0.0.1). The client posts forms (MembershipUtil.WebRequest)
// and reads {"status","code","body":{...},"config":{...}}; it counts a reply as ok only when status is "OK".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Host.Server
{
    public class Http
    {
        /// <summary>Handlers by path below MembershipUrl ("auth_mobile/login"); a path ending in '*' takes a prefix.
        /// A handler gets the posted form and returns the reply object (serialized as JSON).</summary>
        public readonly Dictionary<string, Func<Dictionary<string, string>, object>> Routes = new Dictionary<string, Func<Dictionary<string, string>, object>>();
        HttpListener listener;

        public void Start(string prefix)
        {
            listener = new HttpListener();
            listener.Prefixes.Add(prefix.EndsWith("/") ? prefix : prefix + "/");
            listener.Start();
            string basePath = new Uri(prefix).AbsolutePath;
            new Thread(() => Serve(basePath)) { IsBackground = true, Name = "stand-in http" }.Start();
        }

        public void Stop() { try { listener?.Close(); } catch (Exception) { } }

        void Serve(string basePath)
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(ctx, basePath); }
                catch (Exception e) { GameServer.Log("http " + ctx.Request.Url + " failed: " + e.Message); }
            }
        }

        void Answer(HttpListenerContext ctx, string basePath)
        {
            string path = ctx.Request.Url.AbsolutePath;
            path = path.StartsWith(basePath) ? path.Substring(basePath.Length) : path.TrimStart('/');
            string posted;
            using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) posted = r.ReadToEnd();
            Dictionary<string, string> form = ParseForm(posted);
            foreach (string k in ctx.Request.QueryString.AllKeys) if (k != null) form[k] = ctx.Request.QueryString[k];

            Func<Dictionary<string, string>, object> route = Find(path);
            if (GameServer.Verbose) GameServer.Log("http " + path);
            object reply = route != null ? route(form) : Error("404", "not served by the stand-in: " + path);
            if (route == null) GameServer.Log("http: no handler for " + path);
            // A string reply is sent as it is (EventLog reads its log replies as Base64 text).
            // Bytes (an uploaded photo) go as a JPEG.
            byte[] body = reply as byte[] ?? Encoding.UTF8.GetBytes(reply is string raw ? raw : JsonSerializer.Serialize(reply));
            ctx.Response.ContentType = reply is byte[] ? "image/jpeg" : reply is string ? "text/plain; charset=utf-8" : "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        Func<Dictionary<string, string>, object> Find(string path)
        {
            if (Routes.TryGetValue(path, out var f)) return f;
            foreach (var r in Routes) if (r.Key.EndsWith("*") && path.StartsWith(r.Key.TrimEnd('*'))) return r.Value;
            return null;
        }

        static Dictionary<string, string> ParseForm(string text)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string k = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[k] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        public static Dictionary<string, object> Ok(object body, object config = null)
        {
            var reply = new Dictionary<string, object> { ["status"] = "OK", ["code"] = "0", ["body"] = body ?? new Dictionary<string, object>() };
            if (config != null) reply["config"] = config;
            return reply;
        }

        public static Dictionary<string, object> Error(string code, string msg) =>
            new Dictionary<string, object> { ["status"] = "ERROR", ["code"] = code, ["body"] = new Dictionary<string, object> { ["msg"] = msg } };
    }
}
