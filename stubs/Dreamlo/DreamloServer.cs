// Stand-in for dreamlo (http://dreamlo.com/lb/), the game's leaderboard web server; not dreamlo's code.
// It listens on 127.0.0.1 only and answers requests sent to it as an HTTP proxy, so the scripts' URL stays
// as it is: start it with `dotnet run --project stubs/Dreamlo -- PORT PRIVATE=PUBLIC ...` and point a run at
// it with http_proxy=http://127.0.0.1:PORT. One board for each code pair, kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class DreamloServer {
	readonly Dictionary<string, Dictionary<string, double>> boards = new Dictionary<string, Dictionary<string, double>>();
	readonly Dictionary<string, string> privateCodes = new Dictionary<string, string>();
	TcpListener listener;
	public int Requests;

	public DreamloServer(IEnumerable<string> codePairs) {
		foreach (string pair in codePairs) {
			string[] codes = pair.Split('=');
			boards[codes[0]] = new Dictionary<string, double>();
			privateCodes[codes[1]] = codes[0];
		}
	}

	// Port 0 takes a free port; the port listened on is returned.
	public int Start(int port) {
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	public void Stop() {
		listener.Stop();
	}

	void Serve() {
		while (true) {
			TcpClient client;
			try {
				client = listener.AcceptTcpClient();
			} catch (Exception) {
				return;
			}
			using (client)
			using (NetworkStream stream = client.GetStream()) {
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				int status = Answer(requestLine.Length > 1 ? requestLine[1] : "", out string body);
				byte[] content = Encoding.UTF8.GetBytes(body);
				stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") +
					"\r\nContent-Type: text/plain\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n"));
				stream.Write(content);
			}
		}
	}

	// /lb/PRIVATE/add/NAME/SCORE, /lb/PRIVATE/delete/NAME, /lb/PUBLIC/pipe/ (highest score first).
	int Answer(string target, out string body) {
		int at = target.IndexOf("/lb/", StringComparison.Ordinal);
		string[] parts = at < 0 ? new string[0] : target.Substring(at + 4).Split('/');
		string verb = parts.Length > 1 ? parts[1] : "", name = parts.Length > 2 ? WebUtility.UrlDecode(parts[2]) : "";
		lock (boards) {
			Requests++;
			if (parts.Length > 1 && boards.TryGetValue(parts[0], out Dictionary<string, double> board)) {
				if (verb == "add" && parts.Length > 3 && double.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out double score)) {
					board[name] = score;
					body = "OK";
					return 200;
				}
				if (verb == "delete") {
					board.Remove(name);
					body = "OK";
					return 200;
				}
			}
			if (verb == "pipe" && privateCodes.TryGetValue(parts[0], out string privateCode)) {
				body = string.Concat(boards[privateCode].OrderByDescending(e => e.Value)
					.Select(e => e.Key + "|" + e.Value.ToString(CultureInfo.InvariantCulture) + "\n"));
				return 200;
			}
		}
		body = "ERROR: unknown code or request";
		return 404;
	}

	static void Main(string[] args) {
		int port = new DreamloServer(args.Skip(1)).Start(int.Parse(args[0]));
		Console.WriteLine("dreamlo stand-in on http://127.0.0.1:" + port + "/ (use it as http_proxy)");
		Thread.Sleep(Timeout.Infinite);
	}
}
