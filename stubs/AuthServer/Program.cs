// Stand-in for the sign-in server and the address server that MyIP talks to, which can't be had
// here. It listens on 127.0.0.1 only:  mono AuthServer.exe PORT USER PASS
//   POST /auth                            form fields user and pass; answers {"result":1} for the
//                                         pair given on the command line, else result 0 and a message
//   GET  /support/vpn/cgi-bin/remote.cgi  answers REMOTE_ADDR:<the caller's address>
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;

namespace AuthServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: AuthServer.exe PORT USER PASS");
                Environment.Exit(2);
            }

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("listening on http://127.0.0.1:" + args[0] + "/");

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                string path = request.Url.AbsolutePath;
                string answer;
                string type = "text/plain";
                if (request.HttpMethod == "POST" && path == "/auth")
                {
                    NameValueCollection form;
                    using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    {
                        form = HttpUtility.ParseQueryString(reader.ReadToEnd());
                    }
                    bool accepted = (form["user"] == args[1] && form["pass"] == args[2]);
                    JObject jo = new JObject();
                    jo["result"] = accepted ? 1 : 0;
                    jo["message"] = accepted ? "" : "ユーザー名またはパスワードが正しくありません。";
                    answer = jo.ToString();
                    type = "application/json";
                }
                else if (request.HttpMethod == "GET" && path == "/support/vpn/cgi-bin/remote.cgi")
                {
                    answer = "REMOTE_ADDR:" + request.RemoteEndPoint.Address;
                }
                else
                {
                    context.Response.StatusCode = 404;
                    answer = "not found";
                }
                Console.WriteLine(request.HttpMethod + " " + path + " -> " + context.Response.StatusCode);

                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = type + "; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
