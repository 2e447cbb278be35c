// Stand-in for the update web site http://updates.example/files/..., which can't be had here.
// A small HTTP server on 127.0.0.1 that clients reach as their HTTP proxy (http_proxy=http://127.0.0.1:PORT/),
// so each request line carries the absolute URL; it answers by the URL's host and path.
// http://updates.example/files/NAME is served from the files folder it is given; other hosts join through Hosts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StubUpdateSite
{
	public class SiteRequest
	{
		public string Method;
		public Uri Url;
		public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public byte[] Body;
	}

	public class SiteResponse
	{
		public int Status = 200;
		public string ContentType = "application/octet-stream";
		public byte[] Body = new byte[0];
	}

	public class UpdateSiteServer : IDisposable
	{
		public const string UpdateHost = "updates.example";
		private readonly TcpListener _listener;

		public UpdateSiteServer(string filesFolder, int port)
		{
			FilesFolder = filesFolder;
			Hosts[UpdateHost] = ServeFile;
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			new Thread(AcceptLoop) { IsBackground = true }.Start();
		}

		public string FilesFolder { get; }

		// Handler of each stood-in host by host name; a handler returns null for "not found".
		public Dictionary<string, Func<SiteRequest, SiteResponse>> Hosts { get; } = new Dictionary<string, Func<SiteRequest, SiteResponse>>(StringComparer.OrdinalIgnoreCase);

		public int Port
		{
			get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
		}

		public string ProxyUrl
		{
			get { return "http://127.0.0.1:" + Port + "/"; }
		}

		private SiteResponse ServeFile(SiteRequest request)
		{
			string path = request.Url.AbsolutePath;
			if (!path.StartsWith("/files/"))
			{
				return null;
			}
			string file = Path.Combine(FilesFolder, Uri.UnescapeDataString(path.Substring("/files/".Length)));
			return File.Exists(file) ? new SiteResponse { Body = File.ReadAllBytes(file) } : null;
		}

		private void AcceptLoop()
		{
			try
			{
				while (true)
				{
					TcpClient client = _listener.AcceptTcpClient();
					ThreadPool.QueueUserWorkItem(state => Serve(client));
				}
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		private void Serve(TcpClient client)
		{
			using (client)
			{
				NetworkStream stream = client.GetStream();
				string[] requestLine = ReadLine(stream).Split(' ');
				SiteRequest request = new SiteRequest { Method = requestLine[0] };
				for (string line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
				{
					int colon = line.IndexOf(':');
					request.Headers[line.Substring(0, colon)] = line.Substring(colon + 1).Trim();
				}
				request.Url = requestLine[1].StartsWith("/") ? new Uri("http://" + request.Headers["Host"] + requestLine[1]) : new Uri(requestLine[1]);
				string length;
				request.Body = new byte[request.Headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
				for (int read = 0; read < request.Body.Length; )
				{
					read += stream.Read(request.Body, read, request.Body.Length - read);
				}
				Func<SiteRequest, SiteResponse> handler;
				SiteResponse response = (Hosts.TryGetValue(request.Url.Host, out handler) ? handler(request) : null) ?? new SiteResponse { Status = 404 };
				Console.WriteLine("{0} {1} {2}", request.Method, request.Url, response.Status);
				byte[] head = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: {2}\r\nContent-Length: {3}\r\nConnection: close\r\n\r\n",
					response.Status, (HttpStatusCode)response.Status, response.ContentType, response.Body.Length));
				stream.Write(head, 0, head.Length);
				stream.Write(response.Body, 0, response.Body.Length);
			}
		}

		private static string ReadLine(Stream stream)
		{
			StringBuilder line = new StringBuilder();
			for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
			{
				if (b != '\r')
				{
					line.Append((char)b);
				}
			}
			return line.ToString();
		}

		public void Dispose()
		{
			_listener.Stop();
		}
	}
}
