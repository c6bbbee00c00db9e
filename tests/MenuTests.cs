/*
 * Drives the main menu, level map, credit labels, rewarded-video buttons, power panel and
 * mission-select text through the simulated Host, checking the scenes requested, the animator
 * states pop-ups reach and the PlayerPrefs written. Each test builds its objects with SceneKit
 * helpers, then advances time only with Host.Step or Host.Run, so Start, Update and coroutines are
 * checked at exact moments. Buttons are pressed only through Press, so a disabled button behaves
 * as it would in the UI. Menu and MapScene build whole scene graphs in which every pop-up carries
 * a LevelPanelManager whose Open and Close states are named after the pop-up.
 */
using System;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using ControllerManagement;
using GoogleMobileAds.Api;
using Stores;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using PR = GlobalDeclarations.PurchaseResult;

/// <summary>Main menu, level map, credits, rewarded videos, power panel and mission text.</summary>
public class MenuTests : IDisposable
{
	/// <summary>
	/// Calling Dispose from the constructor runs the same reset before each test as after it, so a
	/// test never depends on what ran before it.
	/// </summary>
	public MenuTests() => Dispose();

	public void Dispose()
	{
		// These statics are set and asserted by tests below, so they are put back here explicitly
		// as well as resetting the Host.
		Host.Reset();
		VideoReward.WatchedExtraBallVideo = false;
		LevelsMap.IsLevelPanelOpen = false;
		MapHudController.TimeToNextCredit = string.Empty;
	}

	// A click as the UI delivers it: a button that is off takes none.
	static void Press(Button b) { if (b.interactable) b.onClick.Invoke(); }

	/// <summary>
	/// The Animator's CurrentState shows which Open or Close clip a panel was last told to play.
	/// </summary>
	static string State(GameObject go) => go.GetComponent<Animator>().CurrentState;

	/// <summary>
	/// T is added before the object is activated, so T's enable-time code finds itself already
	/// attached.
	/// </summary>
	static T Active<T>(string name) where T : Component
	{
		var go = SceneKit.Make(name);
		var c = go.AddComponent<T>();
		go.SetActive(true);
		return c;
	}

	static GameObject PopUp(string name, GameObject parent)
	{
		var go = SceneKit.Make(name, parent);
		// The panel's animator gets the states name+"Open" and name+"Close", which State(popUp)
		// compares against in the tests.
		SceneKit.Add<LevelPanelManager>(go, p => p.animator = SceneKit.Animator(go, name + "Open", name + "Close"));
		return go;
	}

	static GameObject StatusPopUp(GameObject parent)
	{
		var go = PopUp("Status", parent);
		// Title and description labels are attached here so tests can read what
		// OpenPurchaseStatusPopUp writes into them.
		SceneKit.Add<PurchaseResultDialog>(go, d => { d.TitleLabel = SceneKit.Label("Title", go); d.DescriptionLabel = SceneKit.Label("Text", go); });
		return go;
	}

	static string Title(GameObject status) => status.GetComponent<PurchaseResultDialog>().TitleLabel.text;

	static PinballCadetMainMenuManager Menu()
	{
		// The music manager exists before the menu, and the credits-refill test checks
		// MusicManager.Instance after a video.
		Active<MusicManager>("Music");
		var root = SceneKit.Make("Menu");
		var menu = SceneKit.Add<PinballCadetMainMenuManager>(root, m =>
		{
			m.NextSceneName = "Map";
			m.OutOfCreditsPopUp = PopUp("OutOfCredits", root);
			m.StatsPopUp = PopUp("Stats", root);
			m.MiniShopPopUp = PopUp("MiniShop", root);
			m.MissionsPopUp = PopUp("Missions", root);
			m.LeaderBoardsPopUp = PopUp("Leaderboards", root);
			m.CreditsPopUp = PopUp("Credits", root);
			var login = m.LogInPopUp = PopUp("LogIn", root);
			SceneKit.Add<LogInPopUp>(login, l =>
			{
				l.LoadingIndicator = SceneKit.Make("Loading", login);
				l.LogInFailed = SceneKit.Make("Failed", login);
				l.ErrorMessage = SceneKit.Label("Error", login);
			});
			m.PurchaseStatusPopUp = StatusPopUp(root);
			m.CloseScene = SceneKit.Make("CloseScene", root);
			var launch = SceneKit.Make("Launch", root);
			launch.SetActive(true);
			m.LaunchButton = launch.AddComponent<Button>();
		});
		// The launch listener is added after the builder fills every field, and the root is
		// activated last, so the manager's enable-time code sees a fully wired menu.
		menu.LaunchButton.onClick.AddListener(menu.LaunchGame);
		root.SetActive(true);
		return menu;
	}

	[Fact]
	public void MenuStoresBoardLoadsInBackgroundAndLaunchActivatesAfterDelay()
	{
		var menu = Menu();
		Host.Step();
		// One step is enough for the menu to write level 10000, chapter 1 and both board prefab
		// names, and to ask for "Map" once.
		Assert.Equal((10000, 1, "PinballCadetBoard", "PinballCadetBase"), (PlayerPrefs.GetInt("LevelNumber"),
			PlayerPrefs.GetInt("ChapterNumber"), PlayerPrefs.GetString("BoardCustomPrefab"), PlayerPrefs.GetString("BaseBoardCustomPrefab")));
		Assert.Equal(new[] { "Map" }, Host.SceneRequests);

		// Pressing launch disables the button, shows CloseScene and stores a timestamp that parses
		// as a DateTime.
		Press(menu.LaunchButton);
		Assert.False(menu.LaunchButton.interactable);
		Assert.True(menu.CloseScene.activeSelf);
		Assert.True(DateTime.TryParse(PlayerPrefs.GetString(GlobalDeclarations.LastVideoSeenTimestamp), out _));
		// The scene switch lands between 2.6 s and 2.8 s after the press, and SceneRequests still
		// holds one entry, so launch uses the load already started.
		Host.Run(2.6f);
		Assert.Null(Host.LoadedScene);
		Host.Run(0.2f);
		Assert.Equal("Map", Host.LoadedScene);
		Assert.Equal(new[] { "Map" }, Host.SceneRequests);
	}

	[Theory]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void LaunchAfterTutorialNeedsCreditsPopUpUnlessInfinite(bool infinite, bool popUp)
	{
		// With the tutorial done, launch checks credits; no credits are set here, so only the
		// infinite-credits product lets it go straight to CloseScene.
		PlayerPrefs.SetInt(GlobalDeclarations.Tutorial1_ControlsComplete, 1);
		if (infinite) Store.SetOwned(StoreCatalog.InfiniteCreditsProductId, true);
		var menu = Menu();
		Host.Step();
		Press(menu.LaunchButton);
		Press(menu.LaunchButton); // the button is off: this press reaches nothing
		Assert.Equal(popUp, menu.OutOfCreditsPopUp.activeSelf);
		Assert.Equal(!popUp, menu.CloseScene.activeSelf);
		if (popUp)
		{
			Assert.Equal("OutOfCreditsOpen", State(menu.OutOfCreditsPopUp));
			// Closing the out-of-credits pop-up turns the launch button back on.
			menu.CloseOutOfCreditsPopUp();
			Assert.True(menu.LaunchButton.interactable);
		}
		// After 3 s the pop-up path has loaded no scene, and in both cases the out-of-credits
		// pop-up is inactive.
		Host.Run(3f);
		Assert.Equal(popUp ? null : "Map", Host.LoadedScene);
		Assert.False(menu.OutOfCreditsPopUp.activeSelf);
	}

	[Fact]
	public void EveryMenuPopUpOpensAndClosesThroughItsPanel()
	{
		var menu = Menu();
		// The missions pop-up gets a score label so the test can check it shows
		// MaxScoreWithoutContinues (4200).
		var score = SceneKit.Label("Score", menu.MissionsPopUp);
		menu.MissionsPopUp.GetComponent<LevelPanelManager>().TextMeshLevelScore = score;
		PlayerPrefs.SetInt(GlobalDeclarations.MaxScoreWithoutContinues, 4200);
		var login = menu.LogInPopUp.GetComponent<LogInPopUp>();
		Host.Step();
		// A failed-login state and error text are set before the loop, so the test can check that
		// the open/close cycle clears them.
		login.LogInFailed.SetActive(true);
		login.ErrorMessage.text = "old error";

		var pairs = new (GameObject popUp, Action open, Action close)[]
		{
			(menu.StatsPopUp, menu.OpenStatsPopUp, menu.CloseStatsPopUp),
			(menu.MiniShopPopUp, menu.OpenMiniShopPopUp, menu.CloseMiniShopPopUp),
			(menu.MissionsPopUp, menu.OpenMissionsPopUp, menu.CloseMissionsPopUp),
			(menu.LeaderBoardsPopUp, menu.OpenLeaderboardsPopUp, menu.CloseLeaderboardsPopUp),
			(menu.CreditsPopUp, menu.OpenCreditsPopUp, menu.CloseCreditsPopUp),
			(menu.OutOfCreditsPopUp, menu.OpenOutOfCreditsPopUp, () => menu.CloseOutOfCreditsPopUp()),
			(menu.LogInPopUp, menu.OpenLogInPopUp, login.OnCloseLogInPopUp),
		};
		foreach (var (popUp, open, close) in pairs)
		{
			string got = null;
			// The callback records the string the panel passes on close; every pop-up here passes
			// an empty string.
			popUp.GetComponent<LevelPanelManager>().CloseDialogCallback = s => got = s;
			open();
			Assert.Equal((true, popUp.name + "Open"), (popUp.activeSelf, State(popUp)));
			close();
			Assert.Equal((popUp.name + "Close", ""), (State(popUp), got));
			// The pop-up stays active through the close animation and is deactivated between 0.2 s
			// and 0.3 s after close.
			Host.Run(0.2f);
			Assert.True(popUp.activeSelf);
			Host.Run(0.1f);
			Assert.False(popUp.activeSelf);
		}
		Assert.Equal("4200", score.text);
		Assert.False(login.LogInFailed.activeSelf);
		Assert.Equal(string.Empty, login.ErrorMessage.text);
	}

	[Fact]
	public void MenuLinksOpenTheirPagesAndEscapeQuits()
	{
		var menu = Menu();
		Host.Step();
		// Each link handler opens one address, and Host.OpenedUrls keeps them in call order; the
		// two page ids are appended to the same base address.
		menu.RedirectToRegister();
		menu.OnKickstarterButtonPressed();
		menu.OnOpenTricksFacebookPressed();
		menu.OnOpenSolbeTecsFacebookPressed();
		Assert.Equal(new[] { GlobalDeclarations.RegisterUrl, GlobalDeclarations.KickstarterURL,
			"https://www.facebook.com/" + GlobalDeclarations.TrickFacebookPageId,
			"https://www.facebook.com/" + GlobalDeclarations.SolbeTeckFacebookPageId }, Host.OpenedUrls);
		// A step with no key leaves QuitRequested false, and Escape followed by a step sets it, so
		// the key is read during an update.
		Host.Step();
		Assert.False(Host.QuitRequested);
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.True(Host.QuitRequested);
	}

	[Theory]
	[InlineData(0, "Intro", "PinballCadetBoard")]
	[InlineData(1, "Hub", "")]
	public void PressStartPicksFirstTimeOrReturningScene(int tutorial, string scene, string board)
	{
		// With tutorial 0 the button loads "Intro" and stores the board prefab; with tutorial 1 it
		// loads "Hub" and never writes the board key, so the default "" is read back.
		PlayerPrefs.SetInt(GlobalDeclarations.Tutorial1_ControlsComplete, tutorial);
		var go = SceneKit.Make("PressStart");
		var start = SceneKit.Add<PressStartButton>(go, p => { p.NextSceneName = "Hub"; p.FirstTimeNextSceneName = "Intro"; });
		var button = SceneKit.Add<Button>(go);
		button.onClick.AddListener(start.LoadNextScene);
		go.SetActive(true);
		Host.Step();
		Press(button);
		Assert.Equal(scene, Host.LoadedScene);
		Assert.Equal(board, PlayerPrefs.GetString("BoardCustomPrefab", ""));
	}

	[Fact]
	public void ScoreListShowsNamesAndSevenDigitScores()
	{
		// Each row has a Name Text and seven PointsSlot (i) children; the names and scores come
		// from ScoreList itself, since the test sets none.
		var list = SceneKit.Make("ScoreList");
		var rows = new GameObject[3];
		for (int r = 0; r < 3; r++)
		{
			rows[r] = SceneKit.Make("Row" + r, list);
			SceneKit.Make("Name", rows[r]).AddComponent<Text>();
			var slots = SceneKit.Make("Score", rows[r]);
			for (int i = 1; i <= 7; i++) SceneKit.Make("Value", SceneKit.Make($"PointsSlot ({i})", slots)).AddComponent<Text>();
		}
		SceneKit.Add<ScoreList>(list, s => { s.FirstScore = rows[0]; s.SecondScore = rows[1]; s.ThirdScore = rows[2]; });
		SceneKit.ActivateTree(list);

		string Row(GameObject row)
		{
			string text = row.transform.Find("Name").GetComponent<Text>().text + " ";
			// Slots are read from 7 down to 1, so slot 7 holds the leading digit: a score of 4500
			// reads "0004500", with slots 2 and 1 holding the zeros.
			for (int i = 7; i >= 1; i--) text += row.transform.Find($"Score/PointsSlot ({i})/Value").GetComponent<Text>().text;
			return text;
		}
		Assert.Equal(new[] { "Nova 0004500", "Orion 0004300", "Vega 0000200" }, Array.ConvertAll(rows, Row));
	}

	static MapLevelUIManager MapScene(int credits)
	{
		Active<MusicManager>("Music");
		Active<InventoryManager>("Inventory");
		PlayerPrefs.SetInt(StoreCatalog.CreditsKey, credits);
		// The camera is tagged MainCamera and has ProCamera2D, CameraZoom and MapCamera, which map
		// code may look up from the scene.
		var eye = SceneKit.Make("Main Camera", null, "MainCamera");
		var camera = SceneKit.Add<Camera>(eye);
		SceneKit.Add<ProCamera2D>(eye);
		SceneKit.Add<CameraZoom>(eye);
		// The bounds span y −10 to 70, and with orthographic size 5 the camera centre can go no
		// lower than −5, as the drag test shows.
		var map = SceneKit.Add<MapCamera>(eye, m => { m.Camera = camera; m.Bounds = new Bounds(new Vector3(0, 30, 0), new Vector3(20, 80, 0)); });
		eye.SetActive(true);
		Active<LevelsMap>("LevelsMap").MapCamera = map;

		var root = SceneKit.Make("MapUI");
		var ui = SceneKit.Add<MapLevelUIManager>(root, u =>
		{
			u.StartLevelPopUp = SceneKit.Make("StartLevel", root);
			u.LoadingPanel = SceneKit.Make("Loading", root);
			u.MapHud = SceneKit.Make("Hud", root);
			u.MapHud.AddComponent<MapHudController>();
			u.StorePopUp = PopUp("Store", root);
			u.OutOfCreditsPopUp = PopUp("OutOfCredits", root);
			u.PurchaseStatusPopUp = StatusPopUp(root);
			u.SceneMusic = SceneKit.Make("SceneMusic", root).AddComponent<AudioSource>();
			u.StoreMusic = SceneKit.Make("StoreMusic", root).AddComponent<AudioSource>();
			// Store music starts silent, and the store test checks that opening the store fades it
			// to 1 while scene music falls to 0.
			u.StoreMusic.volume = 0;
			var t = SceneKit.Make("Transition", root);
			u.SceneTransitionScreen = SceneKit.Add<SceneTransition>(t, s =>
			{
				s.TransitionCamera = SceneKit.Make("TransitionCamera", t).AddComponent<Camera>();
				// Both transition directions take 1 s, which is why the map tests wait 1.05 s
				// after opening or closing.
				s.TransitionDurationOpen = 1;
				s.TransitionDurationClose = 1;
			});
		});
		root.SetActive(true);
		return ui;
	}

	[Fact]
	public void MapOpensWithZoomThenOffersCreditsAtZero()
	{
		// The flag is cleared first so the test can show the map turns the pause menu back on when
		// the opening zoom ends.
		PauseMenuEnabled.IsPauseMenuEnabled = false;
		var ui = MapScene(0);
		var transition = ui.SceneTransitionScreen;
		// The transition camera starts at size 0.8, shrinks to about 0.01 within 1.05 s, and then
		// the transition object hides.
		Assert.Equal((true, 0.8f), (transition.gameObject.activeSelf, transition.TransitionCamera.orthographicSize));
		Host.Run(1.05f);
		Assert.True(PauseMenuEnabled.IsPauseMenuEnabled);
		Assert.Equal(0.01f, transition.TransitionCamera.orthographicSize, 3);
		Assert.False(transition.gameObject.activeSelf);
		Assert.False(ui.OutOfCreditsPopUp.activeSelf);
		// The out-of-credits pop-up opens only after the transition, by 2.55 s in this test, and
		// scrolling stays off while it is open.
		Host.Run(1.5f);
		Assert.Equal((true, "OutOfCreditsOpen"), (ui.OutOfCreditsPopUp.activeSelf, State(ui.OutOfCreditsPopUp)));
		Assert.False(MapCamera.Instance.IsScrollEnabled);
		ui.CloseOutOfCreditsPopUp();
		// Closing the pop-up turns scrolling back on by the time its 1 s transition ends.
		Host.Run(1.05f);
		Assert.Equal((false, true), (ui.OutOfCreditsPopUp.activeSelf, MapCamera.Instance.IsScrollEnabled));
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(0, true)]
	public void NoCreditsPopUpAboveZeroOrWithInfiniteCredits(int credits, bool infinite)
	{
		if (infinite) Store.SetOwned(StoreCatalog.InfiniteCreditsProductId, true);
		var ui = MapScene(credits);
		// Either one credit or the infinite product keeps the pop-up shut through 3 s, past the
		// 2.55 s at which it opens with no credits.
		Host.Run(3f);
		Assert.False(ui.OutOfCreditsPopUp.activeSelf);
	}

	[Fact]
	public void StoreCrossFadesMusicAndHoldsScrollingAndStatusShowsResult()
	{
		var ui = MapScene(5);
		Host.Run(1.05f);
		ui.OpenStore();
		// Opening the store disables the MapCamera component and turns scrolling off at once.
		Assert.Equal((false, false, "StoreOpen"), (MapCamera.Instance.enabled, MapCamera.Instance.IsScrollEnabled, State(ui.StorePopUp)));
		Host.Run(1.05f);
		Assert.Equal((0f, 1f), (ui.SceneMusic.volume, ui.StoreMusic.volume));
		ui.CloseStore();
		// Closing turns the camera component back on at once, but scrolling and the music swap
		// come back only after the 1 s fade.
		Assert.True(MapCamera.Instance.enabled);
		Host.Run(1.05f);
		Assert.Equal((1f, 0f, false, true), (ui.SceneMusic.volume, ui.StoreMusic.volume, ui.StorePopUp.activeSelf, MapCamera.Instance.IsScrollEnabled));

		string got = null;
		// The AdSkipped result fills the title and description from GlobalStrings, and ClosePanel
		// passes an empty string to the callback.
		ui.OpenPurchaseStatusPopUp(PR.AdSkipped, s => got = s);
		Assert.Equal(GlobalStrings.AdSkippedTitle, Title(ui.PurchaseStatusPopUp));
		Assert.Equal(GlobalStrings.AdSkippedDescription, ui.PurchaseStatusPopUp.GetComponent<PurchaseResultDialog>().DescriptionLabel.text);
		ui.PurchaseStatusPopUp.GetComponent<LevelPanelManager>().ClosePanel();
		Assert.Equal(string.Empty, got);
	}

	static void Touch(TouchPhase phase, float y)
	{
		// One touch at x 540 is set, and then a step lets the map read it.
		Host.SetTouches(new Touch { position = new Vector2(540, y), phase = phase });
		Host.Step();
	}

	[Fact]
	public void TouchDragsAndFlicksScrollWithinBoundsAndChapterLimit()
	{
		MapScene(5);
		var eye = MapCamera.Instance.transform;
		Host.Run(1.05f);
		float pixel = 10f / 1920; // orthographic size 5 over a 1920 px screen

		// A 100 px upward drag moves the camera 100 pixels' worth down, −100 × 10/1920 ≈ −0.521
		// units.
		Touch(TouchPhase.Began, 900);
		Touch(TouchPhase.Moved, 1000); // finger up: camera down
		Assert.Equal(-100 * pixel, eye.position.y, 3);
		Touch(TouchPhase.Ended, 1100); // last step, then a flick from the step's start to five steps past the release
		// Once the flick settles, the camera has moved 800 pixels' worth, about −4.167 units.
		Host.Run(1.05f);
		Assert.Equal(-800 * pixel, eye.position.y, 3);

		Touch(TouchPhase.Began, 900);
		// A drag far downward is clamped at −5, the lowest centre the bounds allow.
		Touch(TouchPhase.Moved, 3000);
		Assert.Equal(-5f, eye.position.y, 3); // bottom of the bounds
		Touch(TouchPhase.Moved, -6000);
		Assert.Equal(GlobalDeclarations.MaxYBounds[0], eye.position.y, 3);
		// The chapter cap is read again on each move, so raising ChapterNumber to 2 lets the same
		// drag reach MaxYBounds[1].
		PlayerPrefs.SetInt("ChapterNumber", 2);
		Touch(TouchPhase.Moved, -12000);
		Assert.Equal(GlobalDeclarations.MaxYBounds[1], eye.position.y, 3);
	}

	[Fact]
	public void PathPiecesFillUpToTheHighestUnlockedLevel()
	{
		Active<MusicManager>("Music");
		// Levels 1–3 have scores, so the highest unlocked level is 4, one past the last scored
		// level.
		for (int level = 1; level <= 3; level++) ScoreManager.SetScoreForLevel(level, 100);
		PathPiece Piece(int start, int end)
		{
			var go = SceneKit.Make("Path" + start);
			Image Part(string name) => SceneKit.Make(name, go).AddComponent<Image>();
			var piece = SceneKit.Add<PathPiece>(go, p =>
			{
				p.FullPath = Part("Full");
				p.EmptyPath = Part("Empty");
				p.PathGlow = Part("Glow");
				SceneKit.Animator(p.PathGlow.gameObject, "Glow");
				p.LevelStart = start;
				p.LevelEnd = end;
				p.FillAmountPerLevel = new[] { 0.2f, 0.5f, 0.8f };
			});
			SceneKit.ActivateTree(go);
			return piece;
		}
		// Passed, just passed (the last level's fill animates to full), current and locked pieces.
		var pieces = new[] { Piece(1, 2), Piece(2, 3), Piece(4, 6), Piece(7, 9) };
		float[] Fills() => pieces.Select(p => p.FullPath.fillAmount).ToArray();
		Host.Step();
		Assert.Equal(4, PathPiece.MaxUnlockedLevel);
		// At the first step, the passed piece (1–2) is full, the just-passed piece (2–3) shows
		// 0.5, and the current (4–6) and locked (7–9) pieces are empty.
		Assert.Equal(new[] { 1f, 0.5f, 0f, 0f }, Fills());
		Host.Run(1.6f);
		// After 1.6 s the just-passed piece has filled to 1, and the current piece shows 0.2 for
		// its first level.
		Assert.Equal(new[] { 1f, 1f, 0.2f, 0f }, Fills());
		var glow = pieces[2].PathGlow;
		// The glow copies the current piece's fill but its animator stays off, and it starts
		// playing "Glow" within another 0.5 s.
		Assert.Equal((0.2f, false), (glow.fillAmount, glow.GetComponent<Animator>().enabled));
		Host.Run(0.5f);
		Assert.Equal((true, "Glow"), (glow.GetComponent<Animator>().enabled, State(glow.gameObject)));
	}

	[Fact]
	public void ClosingTheMapZoomsBackAndLoadsTheNextSceneOnce()
	{
		var ui = MapScene(5);
		Host.Run(1.05f);
		ui.CloseScene("Level1");
		// The map ignores the repeated close, so only one "Level1" request is recorded.
		ui.CloseScene("Level1"); // a second press while closing is ignored
		var size = ui.SceneTransitionScreen.TransitionCamera;
		Host.Run(0.45f);
		// The zoom-in reaches about 0.01 within 0.45 s, and the scene loads only after the 1 s
		// close time plus the wait, between 1.45 s and 1.5 s.
		Assert.Equal(0.01f, size.orthographicSize, 3);
		Host.Run(1f);
		Assert.Null(Host.LoadedScene);
		Host.Run(0.05f);
		Assert.Equal(0.8f, size.orthographicSize, 3);
		Assert.Equal(new[] { "Level1" }, Host.SceneRequests);
	}

	[Fact]
	public void CreditLabelsShowCreditsAndTimeToNextCredit()
	{
		// The credit timer started 25 minutes ago, and three credits are stored.
		PlayerPrefs.SetString(StoreCatalog.CreditTimerStartKey, DateTime.Now.AddMinutes(-25).Ticks.ToString());
		var credits = SceneKit.Label("Credits");
		credits.gameObject.AddComponent<UpdateCreditsLabel>();
		var go = SceneKit.Make("NextCredit");
		var time = go.AddComponent<Text>();
		SceneKit.Add<UpdateTimeToNextCreditLabel>(go, l => l.NextCreditLabel = time);
		go.SetActive(true);
		MapScene(3);
		Host.Step();
		Host.Step();
		// Two steps are needed before the labels show the result: one credit was earned, so 3
		// became 4, and 14–15 minutes remain.
		Assert.Equal("4", credits.text);
		Assert.Matches("^1[45]:[0-5][0-9]$", time.text);
		Assert.False(InventoryManager.IsInfiniteCredits());

		// Two hours elapsed would add more than one credit, but the count stops at 5, the timer
		// key is deleted and the next-credit label goes blank.
		PlayerPrefs.SetString(StoreCatalog.CreditTimerStartKey, DateTime.Now.AddHours(-2).Ticks.ToString());
		Host.Step();
		Host.Step();
		Assert.Equal(("5", ""), (credits.text, time.text));
		Assert.False(PlayerPrefs.HasKey(StoreCatalog.CreditTimerStartKey));
	}

	static VideoReward Video(PR type, GameObject parent = null)
	{
		// One AdManager is made per test and then reused, because a second video button finds
		// AdManager.Instance already set.
		if (AdManager.Instance == null) Active<AdManager>("Ads");
		return SceneKit.VideoButton(type, parent);
	}

	static string Label(VideoReward v) => v.transform.Find("Label").GetComponent<TextMeshProUGUI>().text;

	[Fact]
	public void CreditsRefillVideoFailsWithoutVideoThenRefillsAndLaunches()
	{
		PlayerPrefs.SetInt(GlobalDeclarations.Tutorial1_ControlsComplete, 1);
		var menu = Menu();
		var video = Video(PR.CreditsRefillVideo, menu.OutOfCreditsPopUp);
		var button = video.GetComponent<Button>();
		Host.Step();
		Press(menu.LaunchButton);
		Host.Step();
		// With no video loaded and no last-video timestamp, the refill button is on and shows
		// FreeGame.
		Assert.Equal((true, GlobalStrings.FreeGame), (button.interactable, Label(video)));

		// The press fails without showing the foreground or a status pop-up, and a step later the
		// button is back on.
		Press(button); // no video loaded: it fails and the button comes back
		Assert.Equal((false, false), (video.Foreground.activeSelf, menu.PurchaseStatusPopUp.activeSelf));
		Host.Step();
		Assert.True(button.interactable);

		RewardBasedVideoAd.LoadTestVideo(true);
		Host.Step();
		// After a test video loads, the label becomes WatchToPlay and its icon is shown.
		Assert.Equal((GlobalStrings.WatchToPlay, true), (Label(video), video.transform.Find("Icon").gameObject.activeSelf));
		Press(button);
		Assert.Equal(GlobalStrings.CreditsRefillTitle, Title(menu.PurchaseStatusPopUp));
		// A completed refill shows its status, closes the out-of-credits pop-up, turns off both
		// buttons and goes on to load "Map" within 2.8 s.
		Assert.Equal("OutOfCreditsClose", State(menu.OutOfCreditsPopUp));
		Assert.Equal((false, false), (menu.LaunchButton.interactable, button.interactable));
		Assert.True(MusicManager.Instance.IsPlaying()); // the sounds paused for the video come back
		Host.Run(2.8f);
		Assert.Equal("Map", Host.LoadedScene);
	}

	[Fact]
	public void CooldownRefillIsGrantedAtOnceWithoutAVideo()
	{
		PlayerPrefs.SetInt(GlobalDeclarations.Tutorial1_ControlsComplete, 1);
		var menu = Menu();
		var video = Video(PR.CreditsRefillVideo, menu.OutOfCreditsPopUp);
		Host.Step();
		Press(menu.LaunchButton);
		// With the last video 10 minutes ago, the button shows FreeGame even though a video is
		// loaded.
		PlayerPrefs.SetString(GlobalDeclarations.LastVideoSeenTimestamp, DateTime.Now.AddMinutes(-10).ToString());
		RewardBasedVideoAd.LoadTestVideo(true);
		Host.Step();
		Assert.Equal(GlobalStrings.FreeGame, Label(video));
		Press(video.GetComponent<Button>());
		// The refill is granted without playing anything, the video is still loaded, and
		// CloseScene starts the launch.
		Assert.True(RewardBasedVideoAd.Instance.IsLoaded()); // no video was shown
		Assert.Equal((GlobalStrings.CreditsRefillTitle, true), (Title(menu.PurchaseStatusPopUp), menu.CloseScene.activeSelf));
	}

	[Theory]
	[InlineData(PR.ExtraBallAwarded, false, -1, false, "NoVideoAvailable")]
	[InlineData(PR.ExtraBallAwarded, true, -1, true, "ExtraBall")]
	[InlineData(PR.CreditsRefillVideo, true, 60, true, "WatchToPlay")]
	[InlineData(PR.CreditsRefillVideo, true, 3000, true, "FreeGame")]
	public void ButtonFollowsAdAvailabilityAndTimeSinceLastVideo(PR type, bool loaded, int minutesAgo, bool on, string label)
	{
		// A negative minutesAgo leaves the timestamp unset; the rows show that the extra-ball
		// button follows only video availability, while the refill label depends on how long ago
		// the last video was.
		if (minutesAgo >= 0) PlayerPrefs.SetString(GlobalDeclarations.LastVideoSeenTimestamp, DateTime.Now.AddMinutes(-minutesAgo).ToString());
		if (loaded) RewardBasedVideoAd.LoadTestVideo(true);
		var video = Video(type);
		Host.Step();
		// The expected label is looked up by field name on GlobalStrings through reflection, so
		// each row's name must match a public static field.
		Assert.Equal((on, typeof(GlobalStrings).GetField(label).GetValue(null)), (video.GetComponent<Button>().interactable, (object)Label(video)));
	}

	static LevelPanelManager InGame()
	{
		// The in-game managers come first; the won panel starts at "+ 150" coins so the tests can
		// watch that doubled to "+ 300".
		SceneKit.Managers();
		var won = Active<LevelPanelManager>("LevelWon");
		won.TextMeshLevelCoins = SceneKit.Label("Coins", won.gameObject);
		won.TextMeshLevelCoins.text = "+ 150";
		MenuLogic2d.Instance.LevelWonPanel = won;
		MenuLogic2d.Instance.PurchaseStatusPopUp = StatusPopUp(null);
		return won;
	}

	[Fact]
	public void CompletedVideosDuplicateCoinsAndGiveAnExtraBall()
	{
		var won = InGame();
		var coins = Video(PR.RewardDuplicated);
		var ball = Video(PR.ExtraBallAwarded);
		RewardBasedVideoAd.LoadTestVideo(true);
		Host.Step();
		Press(coins.GetComponent<Button>());
		// A completed coin video shows the RewardDuplicated status, and the coin label doubles
		// within 0.55 s.
		Assert.Equal(GlobalStrings.RewardDuplicatedTitle, Title(MenuLogic2d.Instance.PurchaseStatusPopUp));
		Host.Run(0.55f);
		Assert.Equal("+ 300", won.TextMeshLevelCoins.text);

		// The status pop-up is hidden and a fresh video loaded, so the extra-ball press starts
		// from a clean state.
		MenuLogic2d.Instance.PurchaseStatusPopUp.SetActive(false);
		RewardBasedVideoAd.LoadTestVideo(true);
		Host.Step();
		Press(ball.GetComponent<Button>());
		Assert.True(VideoReward.WatchedExtraBallVideo);
		// The extra-ball video sets the static flag and leaves exactly one Ball2d in the scene,
		// with no status pop-up.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Ball2d>());
		Assert.False(MenuLogic2d.Instance.PurchaseStatusPopUp.activeSelf);
	}

	[Fact]
	public void SkippedVideoGrantsTheRewardWhenTheStatusPopUpCloses()
	{
		var won = InGame();
		var coins = Video(PR.RewardDuplicated);
		// Loading with false makes the video end as skipped: the status pop-up opens but the coins
		// stay at "+ 150".
		RewardBasedVideoAd.LoadTestVideo(false);
		Host.Step();
		Press(coins.GetComponent<Button>());
		var status = MenuLogic2d.Instance.PurchaseStatusPopUp;
		Assert.True(status.activeSelf);
		Host.Run(1f);
		Assert.Equal("+ 150", won.TextMeshLevelCoins.text);
		// The reward is granted on closing the status panel, and 0.55 s later the coins read "+
		// 300".
		status.GetComponent<LevelPanelManager>().ClosePanel();
		Host.Run(0.55f);
		Assert.Equal("+ 300", won.TextMeshLevelCoins.text);
	}

	[Fact]
	public void PowerPanelEntrancePlaysOnceAndSaverBallWaitsForTheOneShowing()
	{
		var animations = SceneKit.Make("Animations");
		var root = SceneKit.Make("SaverBallRoot", animations);
		root.AddComponent<SaverBall>();
		// The AnimationsManager holds the saver-ball root that PowerPanelController turns on and
		// off.
		SceneKit.Add<AnimationsManager>(animations, a => a.SaverBallRoot = root);
		animations.SetActive(true);
		var go = SceneKit.Make("PowerPanel");
		var panel = SceneKit.Add<PowerPanelController>(go, p => p.animator = SceneKit.Animator(go, "Entrance", "Hidden"));
		go.SetActive(true);
		Assert.Equal("Hidden", State(go));
		panel.AnimateMenuEntrance();
		string first = State(go);
		// Entrance plays only on the first call; after Idle is forced, a second call leaves Idle
		// in place.
		panel.animator.Play("Idle");
		panel.AnimateMenuEntrance();
		Assert.Equal(("Entrance", "Idle"), (first, State(go)));

		// A fire ball leaves the saver-ball root off, and only a saver ball turns it on.
		panel.ConvertToSpecialBall(GlobalDeclarations.PowerUps.FireBall);
		Assert.False(root.activeSelf);
		panel.ConvertToSpecialBall(GlobalDeclarations.PowerUps.SaverBall);
		Assert.True(root.activeSelf);
		// Asking for a saver ball while one is showing shrinks the current one, hides it by 0.52 s
		// and shows it again at full scale by 0.57 s.
		panel.ConvertToSpecialBall(GlobalDeclarations.PowerUps.SaverBall);
		Host.Run(0.25f);
		Assert.Equal((true, true), (root.activeSelf, root.transform.localScale.x < 1));
		Host.Run(0.27f);
		Assert.False(root.activeSelf);
		Host.Run(0.05f);
		Assert.Equal((true, Vector3.one), (root.activeSelf, root.transform.localScale));
	}

	[Fact]
	public void MissionSelectTextAsksToTap()
	{
		var text = Active<TextMeshPro>("SelectMission");
		text.gameObject.AddComponent<SetSelectMissionText>();
		// One step is enough for the component to write the tap-to-start text.
		Host.Step();
		Assert.Equal(GlobalStrings.TapToStartMission, text.text);
	}
}
