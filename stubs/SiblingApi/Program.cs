/*
 * Stand-in for a sibling datacenter's web API, another datacenter's server that can't be had here.
 * GET {path} answers the JSON file {dataFolder}/{path}.json to a caller whose X-Auth-Token header is
 * the token given at start: 401 for any other token, 404 when there is no such file.
 * Args: prefix (such as http://127.0.0.1:5081/), token, data folder.
 */
using System.IO;
using System.Net;
using System.Threading;

namespace SiblingApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Start(args[0], args[1], args[2]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string prefix, string token, string dataFolder)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string file = Path.Combine(dataFolder, context.Request.Url.AbsolutePath.Trim('/') + ".json");
                    if (context.Request.Headers["X-Auth-Token"] != token)
                        context.Response.StatusCode = 401;
                    else if (!File.Exists(file))
                        context.Response.StatusCode = 404;
                    else
                        context.Response.OutputStream.Write(File.ReadAllBytes(file));
                    context.Response.Close();
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }
    }
}
