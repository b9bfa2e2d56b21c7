// Stand-in for the game's servers (not their code): one small HTTP server on 127.0.0.1 that the game
// reaches through the http_proxy setting. It serves files by host and path from its www folder and
// logs the POSTed order reports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
	public class Server
	{
		readonly TcpListener listener;
		readonly string root;
		public readonly List<string> posts = new List<string>();
		public int port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public Server(string root, int port = 0)
		{
			this.root = root;
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public static string defaultRoot
		{
			get { return Path.Combine(AppContext.BaseDirectory, "www"); }
		}

		public Server start()
		{
			listener.Start();
			Task.Run(accept);
			return this;
		}

		public void stop() { listener.Stop(); }

		async Task accept()
		{
			while (true)
			{
				TcpClient client;
				try { client = await listener.AcceptTcpClientAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => serve(client));
			}
		}

		// A proxy request names the whole URL: "GET http://host/path HTTP/1.1".
		void serve(TcpClient client)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				StreamReader reader = new StreamReader(stream, Encoding.UTF8);
				string[] request = (reader.ReadLine() ?? "").Split(' ');
				if (request.Length < 2) return;
				string line, host = "";
				int length = 0;
				while (!string.IsNullOrEmpty(line = reader.ReadLine()))
				{
					int colon = line.IndexOf(':');
					if (colon < 0) continue;
					string name = line.Substring(0, colon).Trim().ToLowerInvariant(), value = line.Substring(colon + 1).Trim();
					if (name == "host") host = value;
					if (name == "content-length") length = int.Parse(value);
				}
				Uri uri = Uri.TryCreate(request[1], UriKind.Absolute, out Uri abs) ? abs : new Uri("http://" + host + request[1]);
				if (request[0] == "POST")
				{
					char[] body = new char[length];
					int read = 0;
					while (read < length)
					{
						int n = reader.Read(body, read, length - read);
						if (n <= 0) break;
						read += n;
					}
					string entry = uri + " " + new string(body, 0, read);
					lock (posts) posts.Add(entry);
					Console.Error.WriteLine("server: POST " + entry);
					reply(stream, 200, Encoding.UTF8.GetBytes("{\"code\":0}"));
					return;
				}
				string file = Path.GetFullPath(Path.Combine(root, uri.Host, uri.AbsolutePath.TrimStart('/')));
				if (file.StartsWith(Path.GetFullPath(root)) && File.Exists(file)) reply(stream, 200, File.ReadAllBytes(file));
				else reply(stream, 404, Encoding.UTF8.GetBytes("not found"));
			}
		}

		static void reply(Stream stream, int status, byte[] body)
		{
			string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
			byte[] h = Encoding.ASCII.GetBytes(head);
			stream.Write(h, 0, h.Length);
			stream.Write(body, 0, body.Length);
		}

		// Runs until killed; the port comes from the first argument (default 8086).
		public static void Main(string[] args)
		{
			Server server = new Server(defaultRoot, args.Length > 0 ? int.Parse(args[0]) : 8086).start();
			Console.Error.WriteLine("server: listening on 127.0.0.1:" + server.port);
			Task.Delay(-1).Wait();
		}
	}
}
