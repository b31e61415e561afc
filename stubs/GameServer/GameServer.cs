// Stand-in for the game's web server (the "coming soon" panel's records). A plain loopback HTTP
// server, not the real service: it answers GET /ServerCom/TestApplication/GameDetailFetch.php with
// the records of a data file (games.txt by default), joined by ';' as src/ComingSoonFeature.cs splits
// them. The client picks record game_id itself, so the "?id=" query is accepted and ignored.
// Every other path answers 404, every other method 405. The class is in the global namespace.
//
// games.txt: one record a line, "ID:…|NAME:…|VersionNumber:…|Feature:…|ExpectedReleaseDate:…|CurrentlyWorkingOn:…";
// blank lines and lines starting with '#' are skipped. The file is read on each request.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class GameServer : IDisposable
{
	public const string DetailPath = "/ServerCom/TestApplication/GameDetailFetch.php";

	readonly HttpListener listener;
	readonly Thread thread;
	readonly string dataFile;
	volatile bool stopped;

	/// <summary>The loopback port the server listens on.</summary>
	public int Port { get; private set; }

	/// <summary>"127.0.0.1:PORT", the form WWW_HOSTS takes after "name=".</summary>
	public string Address { get { return "127.0.0.1:" + Port; } }

	/// <summary>The data file the records are read from.</summary>
	public string DataFile { get { return dataFile; } }

	GameServer(string dataFile)
	{
		this.dataFile = dataFile;
		// A port that is free now; retry a few times in case another process takes it in between.
		for (int attempt = 0; ; attempt++)
		{
			int port = FreePort();
			var l = new HttpListener();
			l.Prefixes.Add("http://127.0.0.1:" + port + "/");
			try
			{
				l.Start();
				listener = l;
				Port = port;
				break;
			}
			catch (HttpListenerException)
			{
				l.Close();
				if (attempt >= 4) throw;
			}
		}
		thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
		thread.Start();
	}

	/// <summary>Starts a server on a free loopback port. dataFile null: games.txt beside this assembly.</summary>
	public static GameServer Start(string dataFile = null)
	{
		if (dataFile == null)
			dataFile = Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), "games.txt");
		if (!File.Exists(dataFile))
			throw new FileNotFoundException("game server data file not found", dataFile);
		return new GameServer(Path.GetFullPath(dataFile));
	}

	static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>The reply body: the data file's records joined by ';'.</summary>
	public string Records()
	{
		var sb = new StringBuilder();
		foreach (string raw in File.ReadAllLines(dataFile))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (sb.Length > 0) sb.Append(';');
			sb.Append(line);
		}
		return sb.ToString();
	}

	void Serve()
	{
		while (!stopped)
		{
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); }
			catch (Exception) { break; } // listener stopped
			try { Answer(ctx); }
			catch (Exception) { } // a client that went away
		}
	}

	void Answer(HttpListenerContext ctx)
	{
		int status;
		string body;
		if (ctx.Request.HttpMethod != "GET" && ctx.Request.HttpMethod != "HEAD")
		{
			status = 405; body = "method not allowed";
		}
		else if (ctx.Request.Url.AbsolutePath == DetailPath)
		{
			try { status = 200; body = Records(); }
			catch (IOException e) { status = 500; body = e.Message; }
		}
		else
		{
			status = 404; body = "not found";
		}
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = "text/plain; charset=utf-8";
		ctx.Response.ContentLength64 = bytes.Length;
		if (ctx.Request.HttpMethod != "HEAD")
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		ctx.Response.Close();
	}

	/// <summary>Stops listening; safe to call more than once.</summary>
	public void Stop()
	{
		if (stopped) return;
		stopped = true;
		try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
		thread.Join(2000);
	}

	public void Dispose() { Stop(); }
}
