// Stands in for the public time server GameTool.GetSeverTime asks: answers any GET with "0=" and the machine's
// clock in milliseconds since 1970 (UTC). Usage: TimeServer [port] (default 18080), listens on 127.0.0.1.
using System;
using System.Net;
using System.Text;

class Program
{
    static void Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : "18080";
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("time server on http://127.0.0.1:" + port + "/");
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            byte[] body = Encoding.ASCII.GetBytes("0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            context.Response.ContentType = "text/plain";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
