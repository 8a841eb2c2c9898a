// Stands in for the game's web services (player ID, leaderboard, save sync, news, movie URLs) and
// for the ad service (/mobileServe): an in-memory HTTP server on 127.0.0.1 answering in the
// formats the scripts parse, computed from what they sent.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

public class StubServer
{
	class Player
	{
		public string Name = "";
		public int Score, Cups, Order;
		public Dictionary<int, int> Worlds = new Dictionary<int, int>(), WorldCups = new Dictionary<int, int>();
		public Dictionary<string, int> Levels = new Dictionary<string, int>();
	}

	const int c_pageSize = 10;
	const int c_adWidth = 320, c_adHeight = 50;

	HttpListener m_listener = new HttpListener();
	Dictionary<string, string> m_deviceCodes = new Dictionary<string, string>();
	Dictionary<string, string> m_accountCodes = new Dictionary<string, string>();
	HashSet<string> m_codes = new HashSet<string>();
	Dictionary<string, Player> m_players = new Dictionary<string, Player>();
	Dictionary<string, NameValueCollection> m_prefs = new Dictionary<string, NameValueCollection>();

	public static StubServer Start(int port)
	{
		StubServer server = new StubServer();
		server.m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.m_listener.Start();
		new Thread(server.Serve) { IsBackground = true }.Start();
		return server;
	}

	public void Stop()
	{
		m_listener.Close();
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = m_listener.GetContext(); }
			catch (Exception) { return; }
			int status = 200;
			string type = "text/xml";
			byte[] body;
			try { body = Answer(context.Request, ref status, ref type); }
			catch (Exception e) { status = 500; body = Encoding.UTF8.GetBytes(e.Message); }
			try
			{
				context.Response.StatusCode = status;
				context.Response.ContentType = type;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception) { }
		}
	}

	byte[] Answer(HttpListenerRequest request, ref int status, ref string type)
	{
		string[] segments = request.Url.AbsolutePath.Trim('/').Split('/');
		string last = segments[segments.Length - 1];
		NameValueCollection q = HttpUtility.ParseQueryString(request.Url.Query);
		string site = "http://" + request.Url.Authority;
		string text;
		Match banner = Regex.Match(last, @"^banner_(\d+)x(\d+)\.png$");
		if (banner.Success)
		{
			type = "image/png";
			return Png(int.Parse(banner.Groups[1].Value), int.Parse(banner.Groups[2].Value));
		}
		if (last == "playerid.php")
			text = PlayerId(q);
		else if (last == "sendplayer.php")
			text = SendPlayer(q);
		else if (last == "leaderboard.php")
			text = LeaderBoard(q);
		else if (last == "bestscores.php")
			text = BestScores();
		else if (last == "playerprefs.php" && request.HttpMethod == "POST")
		{
			NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
			string id = form["Player_Id"];
			form.Remove("Security");
			if (!string.IsNullOrEmpty(id))
				m_prefs[segments[segments.Length - 2] + "/" + id] = form;
			text = "<status>" + (string.IsNullOrEmpty(id) ? 402 : 200) + "</status>";
		}
		else if (segments.Length >= 3 && segments[segments.Length - 2] == "playerPrefs" && last.EndsWith(".xml"))
		{
			NameValueCollection prefs;
			if (!m_prefs.TryGetValue(segments[segments.Length - 3] + "/" + last.Substring(0, last.Length - 4), out prefs))
			{
				status = 404;
				text = "unknown player";
			}
			else
				text = "<playerPrefs>" + string.Concat(prefs.AllKeys.Select(k => Tag(k.Replace(' ', '_'), SecurityElement.Escape(prefs[k])))) + "</playerPrefs>";
		}
		else if (last == "news.php")
			text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "news.xml"));
		else if (last == "movie.php")
			text = "<video>" + Tag("url", site + "/movies/" + (q["name"] ?? "movie") + ".mp4") + "</video>";
		else if (last == "mobileServe")
		{
			type = "application/json";
			text = Ad(q, site);
		}
		else
		{
			status = 404;
			text = "not found";
		}
		return Encoding.UTF8.GetBytes(text);
	}

	static string Tag(string name, object value)
	{
		return "<" + name + ">" + value + "</" + name + ">";
	}

	static bool Has(NameValueCollection q, params string[] names)
	{
		return names.All(n => !string.IsNullOrEmpty(q[n]));
	}

	// action=get (by device, or linking/finding a Facebook account), confirm, transfer, logout.
	string PlayerId(NameValueCollection q)
	{
		string code = null;
		switch (q["action"])
		{
		case "get":
			if (q["facebook"] != null)
			{
				if (Has(q, "facebook", "code") && !m_accountCodes.TryGetValue(q["facebook"], out code))
					m_accountCodes[q["facebook"]] = code = q["code"];
			}
			else if (Has(q, "device") && !m_deviceCodes.TryGetValue(q["device"], out code))
			{
				code = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(q["device"]))).Substring(0, 8);
				m_deviceCodes[q["device"]] = code;
				m_codes.Add(code);
			}
			break;
		case "confirm":
			if (Has(q, "code") && m_codes.Contains(q["code"]))
				code = q["code"];
			break;
		case "transfer":
			if (Has(q, "facebook", "device"))
			{
				if (q["from"] == "facebook" && m_accountCodes.TryGetValue(q["facebook"], out code))
					m_deviceCodes[q["device"]] = code;
				else if (q["from"] == "phone" && m_deviceCodes.TryGetValue(q["device"], out code))
					m_accountCodes[q["facebook"]] = code;
			}
			break;
		case "logout":
			// The device leaves the account with a new code of its own; the account keeps its code.
			if (Has(q, "facebook", "device"))
			{
				do
					code = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
				while (!m_codes.Add(code));
				m_deviceCodes[q["device"]] = code;
				return "<player>" + Tag("status", 200) + "</player>";
			}
			break;
		}
		return "<player>" + (code == null ? Tag("status", 402) : Tag("code", code) + Tag("status", 200)) + "</player>";
	}

	List<KeyValuePair<string, Player>> Ranked(bool world1)
	{
		return m_players.OrderByDescending(p => world1 ? WorldScore(p.Value) : p.Value.Score).ThenBy(p => p.Value.Order).ToList();
	}

	static int WorldScore(Player p)
	{
		int score;
		p.Worlds.TryGetValue(1, out score);
		return score;
	}

	int Rank(string code)
	{
		int i = Ranked(false).FindIndex(p => p.Key == code);
		return i < 0 ? m_players.Count + 1 : i + 1;
	}

	// Stores name, score, cups, w1../wc1.. and cl=world,level,score; answers the ranks gained.
	string SendPlayer(NameValueCollection q)
	{
		if (!Has(q, "code"))
			return "<interface>" + Tag("status", 402) + "</interface>";
		string code = q["code"];
		int before = Rank(code);
		Player p;
		if (!m_players.TryGetValue(code, out p))
			m_players[code] = p = new Player { Order = m_players.Count };
		p.Name = q["name"] ?? "";
		int.TryParse(q["score"], out p.Score);
		int.TryParse(q["cups"], out p.Cups);
		foreach (string key in q.AllKeys)
		{
			Match m = Regex.Match(key ?? "", @"^w(c?)(\d+)$");
			int value;
			if (m.Success && int.TryParse(q[key], out value))
				(m.Groups[1].Value == "c" ? p.WorldCups : p.Worlds)[int.Parse(m.Groups[2].Value)] = value;
		}
		string[] cl = (q["cl"] ?? "").Split(',');
		int levelScore;
		if (cl.Length == 3 && int.TryParse(cl[2], out levelScore))
			p.Levels[cl[0] + "," + cl[1]] = levelScore;
		return "<interface>" + Tag("increase", before - Rank(code)) + Tag("status", 200) + "</interface>";
	}

	static string Entry(int rank, Player p, bool world1)
	{
		int cups;
		p.WorldCups.TryGetValue(1, out cups);
		return "<entry>" + Tag("rank", rank) + Tag("name", p.Name) + Tag("score", world1 ? WorldScore(p) : p.Score) + Tag("cups", world1 ? cups : p.Cups) + "</entry>";
	}

	// mode=info&code= gives the player's own entry; start=N a page ranked by score (world=1: by world 1).
	string LeaderBoard(NameValueCollection q)
	{
		bool world1 = q["world"] == "1";
		List<KeyValuePair<string, Player>> ranked = Ranked(world1);
		StringBuilder s = new StringBuilder("<leaderboard>");
		if (q["mode"] == "info")
		{
			int i = ranked.FindIndex(p => p.Key == q["code"]);
			if (i >= 0)
				s.Append(Entry(i + 1, ranked[i].Value, world1));
		}
		else
		{
			int start;
			int.TryParse(q["start"], out start);
			s.Append(Tag("pages", (ranked.Count + c_pageSize - 1) / c_pageSize));
			for (int i = Math.Max(start, 0); i < ranked.Count && i < start + c_pageSize; i++)
				s.Append(Entry(i + 1, ranked[i].Value, world1));
		}
		return s.Append("</leaderboard>").ToString();
	}

	// Each level's best score and its holder (the first to reach it).
	string BestScores()
	{
		StringBuilder s = new StringBuilder("<levels>");
		foreach (string level in m_players.Values.SelectMany(p => p.Levels.Keys).Distinct().OrderBy(l => l))
		{
			Player best = m_players.Values.Where(p => p.Levels.ContainsKey(level)).OrderByDescending(p => p.Levels[level]).ThenBy(p => p.Order).First();
			string[] wl = level.Split(',');
			s.Append("<world-level>" + Tag("world", wl[0]) + Tag("level", wl[1]) + Tag("name", best.Name) + Tag("score", best.Levels[level]) + "</world-level>");
		}
		return s.Append("</levels>").ToString();
	}

	// One fixed-size image ad, its image served by this server.
	static string Ad(NameValueCollection q, string site)
	{
		string slot = q["slot_uid"] ?? "";
		return "{\"slot\":{\"position\":\"top\",\"activity_percent\":100,\"width\":\"" + c_adWidth + "\",\"activity_refresh\":0," +
			"\"click_notification_url\":\"" + site + "/mobileServe/click?slot_uid=" + slot + "\",\"resizable\":\"no\",\"height\":\"" + c_adHeight + "\"," +
			"\"offset_x\":0,\"offset_y\":0,\"type\":\"fixed\"}," +
			"\"results\":[{\"ad_contextual_content\":\"\",\"ad_type\":\"banner\",\"ad_destination_url\":\"http://ads.example/offer?slot_uid=" + slot + "\"," +
			"\"ad_object_url_alt\":\"ad\",\"ad_html\":\"\",\"ad_object_type\":\"image\",\"ad_format\":\"" + c_adWidth + "x" + c_adHeight + "\"," +
			"\"open_url_detector\":\"\",\"open_alert_message\":\"\",\"overlay_countdown\":0,\"open_alert_title\":\"\"," +
			"\"ad_object_url\":\"" + site + "/mobileServe/banner_" + c_adWidth + "x" + c_adHeight + ".png\",\"open_alert_cancel\":\"\",\"id_adcreate_ad\":1,\"open_alert_ok\":\"\"}]," +
			"\"caps\":{\"id\":\"" + (q["client_uid"] ?? "") + "\",\"model_name\":\"android\",\"max_image_height\":" + c_adHeight + ",\"resolution_height\":960," +
			"\"max_image_width\":" + c_adWidth + ",\"preferred_markup\":\"xml\",\"brand_name\":\"generic\",\"resolution_width\":640}," +
			"\"nb_ads\":1,\"method\":\"put\"}";
	}

	// A blank (transparent) PNG of the given size.
	static byte[] Png(int width, int height)
	{
		MemoryStream pixels = new MemoryStream();
		using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
			z.Write(new byte[(width * 4 + 1) * height]);
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		byte[] header = new byte[13];
		BigEndian(header, 0, (uint)width);
		BigEndian(header, 4, (uint)height);
		header[8] = 8;
		header[9] = 6;
		Chunk(png, "IHDR", header);
		Chunk(png, "IDAT", pixels.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void Chunk(MemoryStream png, string name, byte[] data)
	{
		byte[] chunk = new byte[data.Length + 12];
		BigEndian(chunk, 0, (uint)data.Length);
		Encoding.ASCII.GetBytes(name).CopyTo(chunk, 4);
		data.CopyTo(chunk, 8);
		uint crc = 0xFFFFFFFF;
		for (int i = 4; i < data.Length + 8; i++)
		{
			crc ^= chunk[i];
			for (int k = 0; k < 8; k++)
				crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		BigEndian(chunk, data.Length + 8, ~crc);
		png.Write(chunk);
	}

	static void BigEndian(byte[] b, int at, uint v)
	{
		b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
	}
}
