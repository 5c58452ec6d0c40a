// Stand-in for the time service that ConnectionChecker names: answers GET /timestamp.php with the
// Unix time in seconds, on 127.0.0.1. The game reaches it through the http_proxy setting, so the
// request line carries the service's full URL, as a proxy receives it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class TimeService
{
	/// <summary>
	/// Listens on 127.0.0.1 at port (0 picks a free one) until the listener is stopped.
	/// </summary>
	public static TcpListener Start(int port)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(() => Serve(listener)) { IsBackground = true }.Start();
		return listener;
	}

	private static void Serve(TcpListener listener)
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = listener.AcceptTcpClient();
			}
			catch (Exception)
			{
				return;
			}
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				StreamReader reader = new StreamReader(stream);
				string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
				while (!string.IsNullOrEmpty(reader.ReadLine()))
				{
				}
				bool found = request.Length == 3 && request[0] == "GET" && new Uri(new Uri("http://localhost"), request[1]).AbsolutePath == "/timestamp.php";
				string body = found ? DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString() : "not found";
				byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\nContent-Type: text/plain\r\nContent-Length: "
					+ body.Length + "\r\nConnection: close\r\n\r\n" + body);
				stream.Write(reply, 0, reply.Length);
			}
		}
	}
}
