// Stand-in for the game's leaderboard web service, which can't be had. An HTTP server on 127.0.0.1
// that answers the four POSTs LeaderboardsController makes to {GlobalDeclarations.ApiEndpoint}{method},
// with the application/x-www-form-urlencoded fields it sends and the replies it parses:
//   login      username (email), password
//              -> {"values": ["<playerId>", "<token>", "<nickname>"]}
//                 wrong email/password -> {"values": ["0", "0", ""]} (the game shows EMAIL OR PASSWORD INCORRECT)
//   scores     leaderboard (alltime|monthly|weekly), offset, count
//              -> {"values": ["<nickname>", "<score>", "<platform>", ...]} three per row, highest first
//   postscore  username (playerId), password (token), platform, leaderboard (highscores), score
//              -> "result: VALID", or "result: INVALID" for an unknown account, board or a non-integer score
//   rank       username (playerId), password (token), leaderboard (alltime|monthly|weekly)
//              -> {"values": ["<nickname>", "<score>", "<rank>", "<platform>"]} (rank 1-based),
//                 or {"values": []} for an unknown account or a player without a score on that board
// An unknown board name in scores/rank answers 400, an unknown method 404 (the game's WWW then has an error).
// How far it goes: accounts are fixed at start (lines "email;password;playerId;token;nickname", '#' and
// blank lines skipped); posts are kept in memory only. Every post counts for all three boards: all-time
// always, monthly when posted in the current calendar month (UTC), weekly when posted in the last 7 days
// (rolling, not the ISO week). A board holds each player's best post (ties: the earlier post first).
// Requests are answered one at a time. No HTTPS, no sign-up, no token expiry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class LeaderboardServer : IDisposable
{
	private sealed class Account
	{
		public string Email, Password, PlayerId, Token, Nickname;
	}

	private sealed class Post
	{
		public Account Player;
		public string Platform;
		public int Score;
		public DateTime Time;
	}

	private readonly HttpListener _listener = new HttpListener();
	private readonly List<Account> _accounts = new List<Account>();
	private readonly List<Post> _posts = new List<Post>();
	private readonly object _lock = new object();
	private Thread _thread;

	public int Port { get; private set; }

	/// <summary>"http://127.0.0.1:{Port}/", the value for GlobalDeclarations.ApiEndpoint.</summary>
	public string Endpoint { get { return "http://127.0.0.1:" + Port + "/"; } }

	/// <summary>Time of new posts and "now" for the monthly and weekly boards (UTC). Tests may replace it.</summary>
	public Func<DateTime> Clock = () => DateTime.UtcNow;

	/// <summary>Starts listening on 127.0.0.1:port (port 0 picks a free one).</summary>
	public static LeaderboardServer Start(int port, IEnumerable<string> accountLines)
	{
		LeaderboardServer server = new LeaderboardServer();
		foreach (string line in accountLines)
		{
			string trimmed = line.Trim();
			if (trimmed.Length == 0 || trimmed.StartsWith("#"))
			{
				continue;
			}

			string[] f = trimmed.Split(';');
			if (f.Length < 5)
			{
				throw new FormatException("Account line needs email;password;playerId;token;nickname: " + line);
			}

			server._accounts.Add(new Account { Email = f[0].Trim(), Password = f[1].Trim(), PlayerId = f[2].Trim(), Token = f[3].Trim(), Nickname = f[4].Trim() });
		}

		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}

		server.Port = port;
		server._listener.Prefixes.Add(server.Endpoint);
		server._listener.Start();
		server._thread = new Thread(server.Loop) { IsBackground = true, Name = "LeaderboardServer" };
		server._thread.Start();
		return server;
	}

	public void Dispose()
	{
		try
		{
			_listener.Close();
		}
		catch (ObjectDisposedException)
		{
		}

		if (_thread != null && _thread != Thread.CurrentThread)
		{
			_thread.Join(2000);
		}
	}

	private void Loop()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = _listener.GetContext();
			}
			catch (Exception)
			{
				return; // stopped
			}

			try
			{
				Handle(context);
			}
			catch (Exception)
			{
				// the client went away; keep serving
			}
		}
	}

	private void Handle(HttpListenerContext context)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		string body;
		using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
		{
			body = reader.ReadToEnd();
		}

		foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
			form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
		}

		int status = 200;
		string reply;
		lock (_lock)
		{
			switch (context.Request.Url.AbsolutePath.Trim('/'))
			{
				case "login": reply = Login(Field(form, "username"), Field(form, "password")); break;
				case "scores": reply = Scores(Field(form, "leaderboard"), Field(form, "offset"), Field(form, "count")); break;
				case "postscore": reply = PostScore(Field(form, "username"), Field(form, "password"), Field(form, "platform"), Field(form, "leaderboard"), Field(form, "score")); break;
				case "rank": reply = Rank(Field(form, "username"), Field(form, "password"), Field(form, "leaderboard")); break;
				default: reply = null; status = 404; break;
			}
		}

		if (reply == null && status == 200)
		{
			status = 400;
		}

		byte[] bytes = Encoding.UTF8.GetBytes(reply ?? (status == 404 ? "unknown method" : "unknown leaderboard"));
		context.Response.StatusCode = status;
		context.Response.ContentType = reply != null && reply.StartsWith("{") ? "application/json" : "text/plain";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	private static string Field(Dictionary<string, string> form, string name)
	{
		string value;
		return form.TryGetValue(name, out value) ? value : string.Empty;
	}

	private string Login(string email, string password)
	{
		Account a = _accounts.FirstOrDefault(x => x.Email.Equals(email, StringComparison.OrdinalIgnoreCase) && x.Password == password);
		return a == null ? Values("0", "0", "") : Values(a.PlayerId, a.Token, a.Nickname);
	}

	private string Scores(string leaderboard, string offsetText, string countText)
	{
		List<Post> board = Board(leaderboard);
		if (board == null)
		{
			return null;
		}

		int offset, count;
		if (!int.TryParse(offsetText, out offset) || offset < 0)
		{
			offset = 0;
		}

		if (!int.TryParse(countText, out count) || count < 0)
		{
			count = board.Count;
		}

		List<string> values = new List<string>();
		foreach (Post p in board.Skip(offset).Take(count))
		{
			values.Add(p.Player.Nickname);
			values.Add(p.Score.ToString());
			values.Add(p.Platform);
		}

		return Values(values.ToArray());
	}

	private string PostScore(string playerId, string token, string platform, string leaderboard, string scoreText)
	{
		Account a = Find(playerId, token);
		int score;
		if (a == null || leaderboard != "highscores" || !int.TryParse(scoreText, out score))
		{
			return "result: INVALID";
		}

		_posts.Add(new Post { Player = a, Platform = platform, Score = score, Time = Clock() });
		return "result: VALID";
	}

	private string Rank(string playerId, string token, string leaderboard)
	{
		List<Post> board = Board(leaderboard);
		if (board == null)
		{
			return null;
		}

		Account a = Find(playerId, token);
		int index = a == null ? -1 : board.FindIndex(p => p.Player == a);
		if (index < 0)
		{
			return Values();
		}

		Post best = board[index];
		return Values(a.Nickname, best.Score.ToString(), (index + 1).ToString(), best.Platform);
	}

	private Account Find(string playerId, string token)
	{
		return _accounts.FirstOrDefault(x => x.PlayerId == playerId && x.Token == token);
	}

	/// <summary>Each player's best post on the named board, highest first; null for an unknown name.</summary>
	private List<Post> Board(string leaderboard)
	{
		DateTime now = Clock();
		Func<Post, bool> counts;
		switch (leaderboard)
		{
			case "alltime": counts = p => true; break;
			case "monthly": counts = p => p.Time.Year == now.Year && p.Time.Month == now.Month; break;
			case "weekly": counts = p => p.Time > now.AddDays(-7); break;
			default: return null;
		}

		return _posts.Where(counts)
			.OrderByDescending(p => p.Score).ThenBy(p => p.Time)
			.GroupBy(p => p.Player).Select(g => g.First())
			.ToList();
	}

	private static string Values(params string[] values)
	{
		StringBuilder sb = new StringBuilder("{\"values\": [");
		for (int i = 0; i < values.Length; i++)
		{
			sb.Append(i == 0 ? "\"" : ", \"");
			foreach (char c in values[i])
			{
				if (c == '"' || c == '\\') sb.Append('\\').Append(c);
				else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
				else sb.Append(c);
			}
			sb.Append('"');
		}
		return sb.Append("]}").ToString();
	}
}
