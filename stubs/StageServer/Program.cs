/*
 * Stand-in for the game's stage server, http://stages.example/ in StageSelect: a small static file
 * server for one folder (a maplist.json and the stage files it lists), on 127.0.0.1 only. The
 * example reaches it through http_proxy, so requests arrive with the whole address in their
 * request line. Missing files answer 404, paths that leave the folder 403.
 * Usage: dotnet run --project stubs/StageServer -- FOLDER PORT
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class StageServer : IDisposable
{
	readonly string root;
	readonly TcpListener listener;

	/// <summary>Starts serving at once; port 0 takes a free one.</summary>
	public StageServer(string folder, int port)
	{
		root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

	public void Dispose() { listener.Stop(); }

	public static void Main(string[] args)
	{
		var server = new StageServer(args[0], int.Parse(args[1]));
		Console.WriteLine("serving " + server.root + " at http://127.0.0.1:" + server.Port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	void Serve()
	{
		try
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				ThreadPool.QueueUserWorkItem(_ => Answer(client));
			}
		}
		catch (SocketException) {}
		catch (ObjectDisposedException) {}
	}

	void Answer(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			var reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine())) {}
			string path = request.Length > 1 ? request[1] : "/";
			if (path.StartsWith("http://", StringComparison.OrdinalIgnoreCase)) path = new Uri(path).AbsolutePath;
			path = Uri.UnescapeDataString(path.Split('?')[0]).TrimStart('/');
			string file = Path.GetFullPath(Path.Combine(root, path));
			string status = !file.StartsWith(root, StringComparison.Ordinal) ? "403 Forbidden" : File.Exists(file) ? "200 OK" : "404 Not Found";
			byte[] body = status == "200 OK" ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes(status);
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(body, 0, body.Length);
		}
	}
}
