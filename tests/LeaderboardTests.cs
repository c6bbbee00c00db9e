/*
 * Runs the log-in pop-up and the leaderboard controller against an in-process leaderboard server
 * over real HTTP. PlayerPrefs is the only store the game and the tests share. Each test gets a new
 * server on a free port, with fixed accounts and a fixed clock, and the game's endpoint points at
 * it until Dispose restores it. Failure cases point the endpoint at a port with nothing listening,
 * or at a listener that gives fixed replies and records which methods were called. Replies arrive
 * on background tasks, so tests step short frames in wall-clock loops, while RunTo moves game time
 * to the controller's scheduled loads at 2, 4 and 8 seconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using Xunit;
using Board = GlobalDeclarations.LeaderboardType;

/// <summary>
/// Log-in pop-up and leaderboards against the leaderboard server stand-in, started in-process on a free port,
/// through the WWW stand-in over real HTTP.
/// </summary>
public class LeaderboardTests : IDisposable
{
	/// <summary>
	/// Each entry holds email, password, player id, token and display name, separated by
	/// semicolons.
	/// </summary>
	static readonly string[] Accounts =
	{
		"cadet@example.com;cadet123;1001;tok-1001-a7f3;Cadet",
		"ace@example.com;ace456;1002;tok-1002-5c9e;Ace Pilot",
		"nova@example.com;nova789;1003;tok-1003-e21b;Nova",
	};

	static readonly HttpClient Http = new HttpClient();
	/// <summary>
	/// A fixed clock keeps the monthly and weekly windows the same on every run.
	/// </summary>
	static readonly DateTime Now = new DateTime(2024, 5, 20, 12, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Read at construction so Dispose can restore the endpoint after tests that redirect it.
	/// </summary>
	readonly string savedEndpoint = GlobalDeclarations.ApiEndpoint;
	readonly LeaderboardServer server;
	HttpListener fixedServer;
	readonly List<string> served = new List<string>();

	public LeaderboardTests()
	{
		Host.Reset();
		// Port 0 lets the server pick a free port. Endpoint reports the address it took.
		server = LeaderboardServer.Start(0, Accounts);
		server.Clock = () => Now;
		GlobalDeclarations.ApiEndpoint = server.Endpoint;
	}

	public void Dispose()
	{
		GlobalDeclarations.ApiEndpoint = savedEndpoint;
		server.Dispose();
		// The listener exists only in tests that called FixedReplies.
		fixedServer?.Close();
		Host.Reset();
	}

	// ---- helpers ----

	static string FreeEndpoint()
	{
		// Binding to port 0 makes the OS assign a free port. The probe is stopped at once, leaving
		// the port unbound.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return "http://127.0.0.1:" + port + "/";
	}

	/// <summary>Points the game at a port with nothing listening.</summary>
	static void ServerDown() => GlobalDeclarations.ApiEndpoint = FreeEndpoint();

	/// <summary>Points the game at a server answering each method with a fixed body (default: no values).</summary>
	void FixedReplies(Dictionary<string, string> replies)
	{
		string endpoint = FreeEndpoint();
		fixedServer = new HttpListener();
		fixedServer.Prefixes.Add(endpoint);
		fixedServer.Start();
		HttpListener listener = fixedServer;
		// The loop ends when Dispose closes the listener, because GetContext then throws.
		Task.Run(() =>
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); } catch (Exception) { return; }
				// The method is the path without slashes, so a request to /rank is answered from
				// the "rank" entry.
				string method = context.Request.Url.AbsolutePath.Trim('/');
				byte[] bytes = Encoding.UTF8.GetBytes(replies.TryGetValue(method, out string body) ? body : "{\"values\": []}");
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
				// Recorded under the lock, because tests read the list from the test thread while
				// this task adds to it.
				lock (served) served.Add(method);
			}
		});
		GlobalDeclarations.ApiEndpoint = endpoint;
	}

	/// <summary>A score posted to the stand-in at the given time, as another device would.</summary>
	void Post(string playerId, string token, int score, DateTime at)
	{
		// Dates the score at the given time. The fixed clock is restored once the post is
		// accepted.
		server.Clock = () => at;
		var form = new FormUrlEncodedContent(new Dictionary<string, string>
		{
			{ "username", playerId }, { "password", token }, { "platform", "mobile" }, { "leaderboard", "highscores" }, { "score", score.ToString() },
		});
		Assert.Equal("result: VALID", Http.PostAsync(server.Endpoint + "postscore", form).Result.Content.ReadAsStringAsync().Result);
		server.Clock = () => Now;
	}

	/// <summary>Short frames while a WWW request runs on its background task, until the condition holds (at most 5 s).</summary>
	static void StepUntil(Func<bool> condition)
	{
		var watch = Stopwatch.StartNew();
		while (!condition())
		{
			Assert.True(watch.ElapsedMilliseconds < 5000, "timed out waiting for the game");
			// Frames of 2 ms keep game time almost still while waiting on the network. The 1 ms
			// sleep gives the request's task time to finish.
			Host.Step(0.002f);
			Thread.Sleep(1);
		}
	}

	/// <summary>Frames for a while of wall time, for checks that nothing (more) happens.</summary>
	static void Settle(int milliseconds = 300)
	{
		var watch = Stopwatch.StartNew();
		while (watch.ElapsedMilliseconds < milliseconds)
		{
			Host.Step(0.002f);
			Thread.Sleep(1);
		}
	}

	/// <summary>
	/// Takes an absolute game time, so tests can land just before or just after a scheduled load.
	/// </summary>
	static void RunTo(float time) => Host.Run(time - Time.time);

	static void LogInAs(string playerId, string token)
	{
		PlayerPrefs.SetString(GlobalDeclarations.PlayerIdKey, playerId);
		PlayerPrefs.SetString(GlobalDeclarations.PlayerTokenKey, token);
	}

	/// <summary>A local best without continues that is already synced.</summary>
	static void LocalBest(int score)
	{
		PlayerPrefs.SetInt(GlobalDeclarations.MaxScoreWithoutContinues, score);
		// Marked synced, so the controller has no pending score to post.
		PinballCadetMissionManager.SetHighScoreSynced();
	}

	static LeaderboardsController Controller()
	{
		var go = SceneKit.Make("Leaderboards");
		var controller = SceneKit.Add<LeaderboardsController>(go);
		go.SetActive(true);
		return controller;
	}

	/// <summary>The main menu with its log-in pop-up, opened as the menu's button does.</summary>
	static LogInPopUp OpenLogInPopUp(string email, string password)
	{
		SceneKit.Make("Music").AddComponent<MusicManager>().gameObject.SetActive(true);
		var popUpObject = SceneKit.Make("LogInPopUp");
		var animator = SceneKit.Animator(popUpObject, "LogInOpen", "LogInClose");
		SceneKit.Add<LevelPanelManager>(popUpObject, p => p.animator = animator);
		var popUp = SceneKit.Add<LogInPopUp>(popUpObject, p =>
		{
			p.UsernameInput = SceneKit.Make("Email", popUpObject).AddComponent<TMP_InputField>();
			p.PasswordInput = SceneKit.Make("Password", popUpObject).AddComponent<TMP_InputField>();
			p.LoadingIndicator = SceneKit.Make("Loading", popUpObject);
			p.LogInFailed = SceneKit.Make("Failed", popUpObject);
			p.ErrorMessage = SceneKit.Label("Error", popUpObject);
		});
		var menu = SceneKit.Make("MainMenu");
		var manager = SceneKit.Add<PinballCadetMainMenuManager>(menu, m => { m.LogInPopUp = popUpObject; m.NextSceneName = "Board"; });
		menu.SetActive(true);

		// Opened through the menu manager, so the pop-up runs its open animation as it does from
		// the menu.
		manager.OpenLogInPopUp();
		popUp.UsernameInput.text = email;
		popUp.PasswordInput.text = password;
		return popUp;
	}

	/// <summary>
	/// Turns rows into "name score" strings so a board compares as one array.
	/// </summary>
	static string[] Rows(List<LeaderBoardEntry> board) => board.Select(e => e.UserName + " " + e.Score).ToArray();

	// ---- log in ----

	[Fact]
	public void LogInWithRightCredentialsStoresThePlayerAndClosesThePopUp()
	{
		var controller = Controller();
		var popUp = OpenLogInPopUp("cadet@example.com", "cadet123");

		popUp.OnPressLoginButton();
		// The loading indicator shows as soon as the button is pressed, before any reply.
		Assert.True(popUp.LoadingIndicator.activeSelf);
		// A successful log-in closes the pop-up, so the loop waits for it to go inactive.
		StepUntil(() => !popUp.gameObject.activeSelf);

		Assert.Equal("1001", PlayerPrefs.GetString(GlobalDeclarations.PlayerIdKey));
		Assert.Equal("tok-1001-a7f3", PlayerPrefs.GetString(GlobalDeclarations.PlayerTokenKey));
		// The controller reads the display name the log-in stored.
		Assert.Equal("Cadet", controller.GetPlayerName());
		Assert.True(controller.IsPlayerLoggedIn());
		Assert.Equal("LogInClose", popUp.GetComponent<Animator>().CurrentState);
		Assert.Equal("", popUp.ErrorMessage.text);
		Assert.False(popUp.LogInFailed.activeSelf);
	}

	[Theory]
	[InlineData("wrong password", "EMAIL OR PASSWORD INCORRECT")]
	[InlineData("server down", "LOG IN FAILED")]
	[InlineData("short reply", "LOG IN FAILED")]
	[InlineData("not json", "LOG IN FAILED")]
	public void LogInFailureShowsTheMessageAndStoresNothing(string kind, string message)
	{
		// Only wrong credentials give the specific message. No listener, a reply with too few
		// values, or a body that is not JSON all give the generic failure.
		if (kind == "server down") ServerDown();
		if (kind == "short reply") FixedReplies(new Dictionary<string, string> { { "login", "{\"values\": [\"1001\"]}" } });
		if (kind == "not json") FixedReplies(new Dictionary<string, string> { { "login", "Service unavailable" } });
		var controller = Controller();
		var popUp = OpenLogInPopUp("cadet@example.com", kind == "wrong password" ? "cadet124" : "cadet123");

		popUp.OnPressLoginButton();
		StepUntil(() => popUp.LogInFailed.activeSelf);

		Assert.Equal(message, popUp.ErrorMessage.text);
		Assert.False(popUp.LoadingIndicator.activeSelf);
		Assert.True(popUp.gameObject.activeSelf);
		Assert.False(controller.IsPlayerLoggedIn());
		Assert.False(PlayerPrefs.HasKey(GlobalDeclarations.PlayerTokenKey));
	}

	[Fact]
	public void CancelStopsTheLogInWithoutCallback()
	{
		var controller = Controller();
		var popUp = OpenLogInPopUp("cadet@example.com", "cadet123");

		popUp.OnPressLoginButton();
		Host.Step();
		// Cancelled one frame after pressing, while the request is still in flight. The
		// half-second of settling gives a late reply the chance to change anything.
		popUp.OnPressCancelButton();
		Settle(500);

		Assert.False(popUp.LoadingIndicator.activeSelf);
		Assert.False(popUp.LogInFailed.activeSelf);
		Assert.Equal("", popUp.ErrorMessage.text);
		Assert.True(popUp.gameObject.activeSelf);
		Assert.False(controller.IsPlayerLoggedIn());
	}

	// ---- boards ----

	[Fact]
	public void LoadLeaderboardsFillsTheBoardsAtTwoFourAndEightSeconds()
	{
		// One score is two months old, so it counts only all-time. One is a day old, so it counts
		// everywhere. One is from earlier this month but over a week back, so it counts in
		// all-time and monthly.
		Post("1003", "tok-1003-e21b", 300, Now.AddMonths(-2));
		Post("1001", "tok-1001-a7f3", 500, Now.AddDays(-1));
		Post("1002", "tok-1002-5c9e", 900, new DateTime(2024, 5, 2, 0, 0, 0, DateTimeKind.Utc));
		var controller = Controller();

		// Nothing is requested before 2 s, and the monthly board waits for 4 s.
		RunTo(1.9f);
		Assert.False(controller.IsLeaderboardReady(Board.Alltime));
		RunTo(2.05f);
		StepUntil(() => controller.IsLeaderboardReady(Board.Alltime));
		Assert.False(controller.IsLeaderboardReady(Board.Monthly));
		Assert.Equal(new[] { "Ace Pilot 900", "Cadet 500", "Nova 300" }, Rows(controller.GetDataForLeaderBoard(Board.Alltime)));
		// The score text is also parsed to an int, and the row keeps the platform it was posted
		// from.
		Assert.Equal(900, controller.AllTimeScores[0].IntScore);
		Assert.Equal("mobile", controller.AllTimeScores[0].Platform);

		RunTo(3.9f);
		Assert.False(controller.IsLeaderboardReady(Board.Monthly));
		RunTo(4.05f);
		StepUntil(() => controller.IsLeaderboardReady(Board.Monthly));
		Assert.Equal(new[] { "Ace Pilot 900", "Cadet 500" }, Rows(controller.MonthlyScores));

		RunTo(7.9f);
		Assert.False(controller.IsLeaderboardReady(Board.Weekly));
		RunTo(8.05f);
		StepUntil(() => controller.IsLeaderboardReady(Board.Weekly));
		Assert.Equal(new[] { "Cadet 500" }, Rows(controller.WeeklyScores));
		Assert.False(controller.IsLeaderboardError(Board.Weekly));
	}

	[Theory]
	[InlineData("server down")]
	[InlineData("not json")]
	public void BoardsThatFailToLoadAreMarkedError(string kind)
	{
		if (kind == "server down") ServerDown();
		if (kind == "not json") FixedReplies(new Dictionary<string, string> { { "scores", "<html>oops</html>" } });
		var controller = Controller();

		var boards = new[] { Board.Alltime, Board.Monthly, Board.Weekly };
		// By 8.05 s all three loads have been attempted.
		RunTo(8.05f);
		StepUntil(() => boards.All(controller.IsLeaderboardError));

		foreach (Board board in boards)
		{
			Assert.False(controller.IsLeaderboardReady(board));
			// A board that failed to load gives null data.
			Assert.Null(controller.GetDataForLeaderBoard(board));
		}
	}

	[Fact]
	public void RowsAreSortedByScoreWithUnparsableAndShortRowsCountingZero()
	{
		// Values come in triples of name, score and platform. Bob's score does not parse, and
		// Dee's row is cut short.
		FixedReplies(new Dictionary<string, string>
		{
			{ "scores", "{\"values\": [\"Ann\", \"100\", \"mobile\", \"Bob\", \"lots\", \"web\", \"Cy\", \"300\", \"mobile\", \"Dee\"]}" },
		});
		var controller = Controller();

		RunTo(2.05f);
		StepUntil(() => controller.IsLeaderboardReady(Board.Alltime));

		var rows = controller.AllTimeScores;
		Assert.Equal(new[] { "Cy 300", "Ann 100" }, Rows(rows.Take(2).ToList()));
		// The order among zero-score rows is not fixed, so they are compared sorted by name.
		Assert.Equal(new[] { "Bob", "Dee" }, rows.Skip(2).Select(e => e.UserName).OrderBy(n => n));
		Assert.All(rows.Skip(2), e => Assert.Equal(0, e.IntScore));
		Assert.Equal("lots", rows.Single(e => e.UserName == "Bob").Score);
		// A short row keeps a null score text, while an unparsable one keeps its text.
		Assert.Null(rows.Single(e => e.UserName == "Dee").Score);
	}

	// ---- posting ----

	[Theory]
	[InlineData("valid")]
	[InlineData("wrong token")]
	[InlineData("server down")]
	public void PendingHighScoreIsPostedAndOnlyAValidReplyMarksItSynced(string kind)
	{
		if (kind == "server down") ServerDown();
		LogInAs("1001", kind == "wrong token" ? "tok-stale" : "tok-1001-a7f3");
		// Saving a score without continues marks it as pending for posting.
		PinballCadetMissionManager.SaveNewScoreWithoutContinues(1500);
		var controller = Controller();

		RunTo(2.05f);
		StepUntil(() => controller.IsLeaderboardReady(Board.Alltime) || controller.IsLeaderboardError(Board.Alltime));
		// The pending score is posted after the 2 s all-time load, at the 3 s mark.
		RunTo(3.05f);
		StepUntil(() => !controller.IsPostingHighScore());

		if (kind != "valid")
		{
			Assert.True(PinballCadetMissionManager.MustSyncHighScore());
			Assert.Equal(1500, PinballCadetMissionManager.GetPendingScore());
			// A wrong token still reaches the server, so the all-time board loads. With no
			// listener it fails.
			Assert.Equal(kind == "wrong token", controller.IsLeaderboardReady(Board.Alltime));
			return;
		}

		Assert.False(PinballCadetMissionManager.MustSyncHighScore());
		Assert.Equal(0, PinballCadetMissionManager.GetPendingScore());
		// An accepted post restarts the all-time load, so the board is not ready right after.
		Assert.False(controller.IsLeaderboardReady(Board.Alltime)); // reloading
		Host.Run(2.05f);
		StepUntil(() => controller.IsLeaderboardReady(Board.Alltime));
		Assert.Equal(new[] { "Cadet 1500" }, Rows(controller.AllTimeScores));
	}

	// ---- ranks ----

	[Fact]
	public void RanksAreStoredAfterEachBoardLoadsAndShownByGetPlayerRank()
	{
		// On the server, Ace leads with 900 and Cadet, the logged-in player, has 500. The local
		// best is only 300.
		Post("1002", "tok-1002-5c9e", 900, Now);
		Post("1001", "tok-1001-a7f3", 500, Now);
		LogInAs("1001", "tok-1001-a7f3");
		LocalBest(300);
		var controller = Controller();

		// Before any load the rank is unknown and the local best is shown.
		Assert.Equal(("?", "300"), Shown(controller, Board.Alltime));
		RunTo(2.05f);
		StepUntil(() => controller.GetPlayerRank(Board.Alltime).Rank != "?");
		Assert.Equal(("2", "500"), Shown(controller, Board.Alltime));
		Assert.Equal("2", PlayerPrefs.GetString(GlobalDeclarations.AllTimeRankKey));
		Assert.Equal("500", PlayerPrefs.GetString(GlobalDeclarations.AllTimeScoreKey));
		Assert.Equal(500, controller.GetPlayerHighScore()); // the server's higher score becomes the local best
		// The monthly rank has not loaded yet, but it already shows the updated best.
		Assert.Equal(("?", "500"), Shown(controller, Board.Monthly));

		RunTo(4.05f);
		StepUntil(() => controller.GetPlayerRank(Board.Monthly).Rank != "?");
		RunTo(8.05f);
		StepUntil(() => controller.GetPlayerRank(Board.Weekly).Rank != "?");
		Assert.Equal(("2", "500"), Shown(controller, Board.Monthly));
		Assert.Equal(("2", "500"), Shown(controller, Board.Weekly));
		Assert.False(controller.IsPostingHighScore());

		// A new controller reads the ranks stored in PlayerPrefs before any load.
		Assert.Equal(("2", "500"), Shown(Controller(), Board.Weekly)); // a later controller restores them
	}

	[Fact]
	public void ServerScoreBelowTheLocalBestPostsTheLocalOne()
	{
		Post("1002", "tok-1002-5c9e", 900, Now);
		Post("1001", "tok-1001-a7f3", 500, Now);
		LogInAs("1001", "tok-1001-a7f3");
		// The local best of 1500 beats the server's 500, so the controller is expected to make it
		// pending and post it.
		LocalBest(1500);
		var controller = Controller();

		RunTo(2.05f);
		StepUntil(() => PinballCadetMissionManager.GetPendingScore() == 1500);
		Assert.Equal(("2", "500"), Shown(controller, Board.Alltime));
		StepUntil(() => !PinballCadetMissionManager.MustSyncHighScore());

		Host.Run(2.05f);
		// After the post and a reload, Cadet leads the board.
		StepUntil(() => controller.GetPlayerRank(Board.Alltime).Rank == "1");
		Assert.Equal("1500", controller.GetPlayerRank(Board.Alltime).Score);
		Assert.Equal(new[] { "Cadet 1500", "Ace Pilot 900" }, Rows(controller.AllTimeScores));
	}

	[Theory]
	[InlineData("{\"values\": []}", "?", "300")]
	[InlineData("{\"values\": [\"Cadet\", \"500\", \"2\"]}", "?", "300")]
	[InlineData("{\"values\": [\"Cadet\", \"n/a\", \"3\", \"mobile\"]}", "3", "n/a")]
	public void RankRepliesThatAreShortOrUnparsableChangeNoLocalScore(string reply, string rank, string score)
	{
		// An empty reply or a three-value reply is ignored. A four-value reply sets the rank and
		// shown score from its second and third values, but an unparsable score leaves the local
		// best alone.
		FixedReplies(new Dictionary<string, string> { { "rank", reply } });
		LogInAs("1001", "tok-1001-a7f3");
		LocalBest(300);
		var controller = Controller();

		RunTo(2.05f);
		// Waits until the rank was actually requested, so the later checks cannot pass before any
		// reply.
		StepUntil(() => { lock (served) return served.Contains("rank"); });
		StepUntil(() => Shown(controller, Board.Alltime) == (rank, score));
		// Extra frames catch any late change to the shown rank or any follow-up post.
		Settle(200);

		Assert.Equal((rank, score), Shown(controller, Board.Alltime));
		Assert.Equal(300, controller.GetPlayerHighScore());
		Assert.False(PinballCadetMissionManager.MustSyncHighScore());
		lock (served) Assert.DoesNotContain("postscore", served);
	}

	static (string, string) Shown(LeaderboardsController controller, Board board)
	{
		PlayerRank rank = controller.GetPlayerRank(board);
		return (rank.Rank, rank.Score);
	}

	// ---- log out, guest name ----

	[Fact]
	public void LogOutClearsTheStoredRanksAndGuestNameIsKept()
	{
		Post("1001", "tok-1001-a7f3", 500, Now);
		LogInAs("1001", "tok-1001-a7f3");
		LocalBest(200);
		var controller = Controller();
		RunTo(2.05f);
		StepUntil(() => controller.GetPlayerRank(Board.Alltime).Rank == "1");

		// Logging out clears the stored ranks but keeps the local best score.
		controller.Logout();

		Assert.Equal(("?", "500"), Shown(controller, Board.Alltime));
		Assert.Equal("", PlayerPrefs.GetString(GlobalDeclarations.AllTimeRankKey));
		Assert.Equal("", PlayerPrefs.GetString(GlobalDeclarations.AllTimeScoreKey));
		Assert.Equal(("?", "500"), Shown(Controller(), Board.Alltime));

		string guest = controller.GetPlayerName();
		// The guest name is Guest followed by 1 to 5 digits with no leading zero. Later calls
		// return the same name, which is stored in PlayerPrefs.
		Assert.Matches("^Guest[1-9][0-9]{0,4}$", guest);
		Assert.Equal(guest, controller.GetPlayerName());
		Assert.Equal(guest, PlayerPrefs.GetString(GlobalDeclarations.PlayerNameKey));
	}
}
