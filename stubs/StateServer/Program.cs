// Stand-in for the game's state service, which is not here: serves http://127.0.0.1:PORT/state/
// with gettoken, isuserloggedin, savestate and getstate, replying <response .../> markup.
// Usage: StateServer PORT [USER]; with USER, that user is signed in. Saves are kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml.Linq;

class Program
{
    static void Main(string[] args)
    {
        string user = args.Length > 1 ? args[1] : string.Empty;
        var tokens = new Dictionary<string, string>();
        var saves = new Dictionary<string, string>();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/state/");
        listener.Start();
        Console.WriteLine("State service listening on http://127.0.0.1:" + args[0] + "/state/");

        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            HttpListenerRequest request = context.Request;
            string body = new StreamReader(request.InputStream).ReadToEnd();
            string token = request.Headers["token"], username;
            bool tokenValid = token != null && tokens.TryGetValue(token, out username) && username == request.Headers["username"];
            string key = request.Headers["username"] + "/" + request.Headers["stage"] + "/" + request.Headers["difficulty"];
            string method = request.Url.Segments[^1];
            var reply = new XElement("response");
            int status = 200;

            switch (method)
            {
                case "gettoken":
                    token = user.Length > 0 ? Guid.NewGuid().ToString("N") : string.Empty;
                    if (token.Length > 0)
                    {
                        tokens[token] = user;
                    }
                    reply.Add(new XAttribute("token", token), new XAttribute("username", user));
                    break;
                case "isuserloggedin":
                    if (user.Length > 0)
                    {
                        reply.Add(new XAttribute("username", user));
                    }
                    else
                    {
                        status = 401;
                        reply.Add(new XAttribute("error", "not signed in"));
                    }
                    break;
                case "savestate":
                case "getstate":
                    if (!tokenValid)
                    {
                        status = 401;
                        reply.Add(new XAttribute("error", "invalid token"));
                    }
                    else if (method == "savestate")
                    {
                        saves[key] = body;
                    }
                    else
                    {
                        string data;
                        reply.Add(new XAttribute("data", saves.TryGetValue(key, out data) ? data : string.Empty));
                    }
                    break;
                default:
                    status = 404;
                    reply.Add(new XAttribute("error", "unknown method"));
                    break;
            }

            Console.WriteLine(request.Url.AbsolutePath + " -> " + status);
            context.Response.StatusCode = status;
            using (var writer = new StreamWriter(context.Response.OutputStream))
            {
                writer.Write(reply.ToString(SaveOptions.DisableFormatting));
            }
        }
    }
}
