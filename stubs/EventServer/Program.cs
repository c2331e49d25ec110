// Stand-in for the game's event server: GET /giftcode/event answers the event named on the command line (halloween, veteran or None).
using System;
using System.Net;
using System.Text;
using System.Threading;

public static class EventServer {
	public static HttpListener Start(string prefix, string reply) {
		var listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		new Thread(() => {
			while (true) {
				HttpListenerContext c;
				try { c = listener.GetContext(); } catch (Exception) { return; }
				bool ok = c.Request.HttpMethod == "GET" && c.Request.Url.AbsolutePath == "/giftcode/event";
				var body = Encoding.UTF8.GetBytes(ok ? reply : "Not Found");
				c.Response.StatusCode = ok ? 200 : 404;
				c.Response.ContentType = "text/plain";
				c.Response.OutputStream.Write(body);
				c.Response.Close();
			}
		}) { IsBackground = true }.Start();
		return listener;
	}

	// Usage: EventServer <halloween|veteran|None> [--port N]; runs until killed.
	public static void Main(string[] args) {
		int i = Array.IndexOf(args, "--port");
		string prefix = "http://127.0.0.1:" + (i >= 0 ? args[i + 1] : "5080") + "/";
		Start(prefix, args.Length > 0 && i != 0 ? args[0] : "None");
		Console.WriteLine("event server on " + prefix);
		Thread.Sleep(Timeout.Infinite);
	}
}
