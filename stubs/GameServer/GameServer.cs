// Stand-in for the game's web server: keeps each player's data by player id and key (in memory, and in a
// JSON file when given one) and resets a player. Requests are POSTs of url-encoded form fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public class GameServer
{
	// The sync paths of the plugin library's storage manager, and the reset path of the game's console.
	const string PullPath = "/GetPlayerData.php", PushPath = "/SetPlayerData.php", ResetPath = "/games/Gladiabots/ResetPlayer.php";
	readonly string filePath;
	readonly Dictionary<string, Dictionary<string, string>> players = new Dictionary<string, Dictionary<string, string>>();
	HttpListener listener;

	public GameServer(string filePath = null)
	{
		this.filePath = filePath;
		if (filePath != null && File.Exists(filePath))
			players = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(filePath));
	}

	// Port 0 = any free port. Returns the URL the game's GAME_SERVER_URL takes.
	public string Start(int port = 0)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		string url = "http://127.0.0.1:" + port;
		listener = new HttpListener();
		listener.Prefixes.Add(url + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		return url;
	}

	public void Stop()
	{
		listener.Close();
	}

	public string GetPlayerData(string id, string key)
	{
		lock (players)
			return players.TryGetValue(id, out Dictionary<string, string> data) && data.TryGetValue(key, out string value) ? value : null;
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; } // stopped
			try { Handle(context); }
			catch (Exception e) { Console.Error.WriteLine(e.Message); }
		}
	}

	void Handle(HttpListenerContext context)
	{
		string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
		var form = HttpUtility.ParseQueryString(body);
		string path = context.Request.Url.AbsolutePath, id = form["id"], key = form["key"], data = form["data"];
		string answer = "OK";
		int status = 200;
		Console.WriteLine("{0} {1} id={2} key={3}", context.Request.HttpMethod, path, id, key);
		lock (players)
		{
			if (id == null)
				(status, answer) = (400, "Missing id");
			else if (path == ResetPath)
				Save(players.Remove(id));
			else if (key == null)
				(status, answer) = (400, "Missing key");
			else if (path == PullPath)
				answer = GetPlayerData(id, key) ?? "";
			else if (path == PushPath && data != null)
			{
				if (!players.ContainsKey(id))
					players[id] = new Dictionary<string, string>();
				players[id][key] = data;
				Save(true);
			}
			else
				(status, answer) = (404, "Not found");
		}
		byte[] bytes = Encoding.UTF8.GetBytes(answer);
		context.Response.StatusCode = status;
		context.Response.ContentType = "text/plain; charset=utf-8";
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	void Save(bool changed)
	{
		if (changed && filePath != null)
			File.WriteAllText(filePath, JsonSerializer.Serialize(players));
	}
}
