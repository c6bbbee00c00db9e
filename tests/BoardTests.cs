/*
 * Exercises the board pieces in a simulated Unity host. Each test builds pieces and balls with
 * SceneKit, advances frames with Host.Step or Host.Run, and feeds in collisions, triggers, touches
 * and keys. It then asserts on score, mission counters, sprites and animator states. The
 * constructor clears the static flags the pieces share and builds the managers, so every test
 * starts from the same state. Hit, Touching and Holding wrap the host calls so a test reads as a
 * sequence of plays.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Board play: each board piece built as a scene holds it and driven by the host's calls.</summary>
public class BoardTests : IDisposable
{
	public BoardTests()
	{
		// Static fields outlive a test instance, so they are cleared here. Without this, one
		// test's multiplier, boss fight, disabled flippers or watched video would carry into the
		// next test.
		Host.Reset();
		Ball2d.GlobalScoreMultiplier = 1;
		ShootingTargetGroup.IsFightingBoss = false;
		PiecedEnemyController.IsDying = false;
		SecondFloorExit.BallsInSecondFloor = null;
		GameLogic2d.AreFlippersDisabled = false;
		VideoReward.WatchedExtraBallVideo = false;
		// Every test here reads singletons such as ScoreManager.Instance and MenuLogic2d.Instance,
		// so the managers are built once per test in the constructor.
		SceneKit.Managers();
	}

	public void Dispose() => Host.Reset();

	/// <summary>
	/// Reads the singleton on each access, so an assert sees the score at that moment, not a cached
	/// one.
	/// </summary>
	static int Score => ScoreManager.Instance.GetCurrentScore();

	/// <summary>
	/// Every hit uses the piece's own position as the contact point, with a fixed upward normal and
	/// relative velocity. Outcomes therefore depend only on which piece and which ball are
	/// involved.
	/// </summary>
	static void Hit(Component piece, GameObject ball) =>
		Host.Collide(piece.gameObject, ball, piece.transform.position, new Vector2(0, 1), new Vector2(0, 10));

	// Letters, multiball, stars and energy pay their reward after raising their counter, so with its first badge level.
	static int Reward(int reward, GlobalDeclarations.BadgeType badge) => ScoreManager.ApplyMultipliers(reward, badge);

	/// <summary>
	/// The mission overlay's goal text, used to check which mission message was shown last.
	/// </summary>
	static string Goal => MissionOverlay.Instance.GoalLabel.text;

	/// <summary>
	/// Screen points on the left and right halves. Touching LeftHalf raises the left flipper
	/// (isRight false), and RightHalf raises the right one.
	/// </summary>
	static readonly Vector2 LeftHalf = new Vector2(200, 500), RightHalf = new Vector2(900, 500);

	// Frames in which these screen points are touched; the frame after the last, they are let go.
	static void Touching(int frames, params Vector2[] points)
	{
		for (int i = 0; i < frames; i++)
		{
			Host.SetTouches(points.Select(p => new Touch { position = p, phase = TouchPhase.Stationary }).ToArray());
			Host.Step();
		}
	}

	// Frames in which the key is held.
	static void Holding(KeyCode key, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			// The key is pressed again before each step, so every stepped frame sees it held.
			Host.PressKey(key);
			Host.Step();
		}
	}

	[Fact]
	public void FlipperKicksByWhereTheBallSitsAndTweensBackDown()
	{
		// A left flipper at the origin. The ball sits at x = 1.5, which the next comment treats as
		// three quarters of the way along.
		Flipper2d flipper = SceneKit.Flipper(Vector3.zero, false);
		var ball = SceneKit.Ball(new Vector3(1.5f, 0.2f, 0));
		Host.Step();

		// The contact is registered before the flip, so the ball already counts as resting on the
		// flipper when it rises.
		Host.Collide(flipper.Collider.gameObject, ball, ball.transform.position, Vector2.up, Vector2.zero);
		Touching(1, LeftHalf);

		// 3/4 along the flipper: angle 48.75, power (1.1, 1.15).
		Vector2 velocity = ball.GetComponent<Rigidbody2D>().velocity;
		// Worked: 48.75 / 90 = 0.5417, so x = 0.5417 × 20 × 1.1 = 11.917 and y = 0.4583 × 20 ×
		// 1.15 = 10.542.
		Assert.Equal(48.75f / 90 * 20 * 1.1f, velocity.x, 3);
		Assert.Equal((1 - 48.75f / 90) * 20 * 1.15f, velocity.y, 3);
		Assert.True(flipper.IsUp());
		// Twelve more held frames bring the flipper to its top angle of 30 degrees.
		Touching(12, LeftHalf);
		Assert.Equal(30f, flipper.Collider.transform.localEulerAngles.z, 1);

		// A step with no touches lets go. The flipper reports down at once and takes up to 0.2 s
		// to rotate back to 0 and show the down sprite.
		Host.Step();
		Assert.False(flipper.IsUp());
		Host.Run(0.2f);
		Assert.Equal(0f, flipper.Collider.transform.localEulerAngles.z, 1);
		Assert.Equal("flipperDown", flipper.FlipperSprite.sprite.name);

		// Once the ball has left the flipper, the next flip kicks nothing.
		Host.CollideExit(flipper.Collider.gameObject, ball);
		velocity = ball.GetComponent<Rigidbody2D>().velocity;
		Touching(1, LeftHalf);
		Assert.True(flipper.IsUp());
		// An unchanged velocity proves no kick reached the ball that exited.
		Assert.Equal(velocity, ball.GetComponent<Rigidbody2D>().velocity);

		// Let go and pressed again at once: the last flip's pending fall and rise are dropped, so the
		// flipper stays up and its new rise kicks a second ball that comes late, after the first one.
		var other = SceneKit.Ball(new Vector3(1f, 0.2f, 0));
		Host.Step();
		Touching(1, LeftHalf);
		// The first ball touches only after the flipper has already begun rising.
		Host.Collide(flipper.Collider.gameObject, ball, ball.transform.position, Vector2.up, Vector2.zero);
		Touching(4, LeftHalf);
		Host.Collide(flipper.Collider.gameObject, other, other.transform.position, Vector2.up, Vector2.zero);
		// The second ball arrives four frames into the rise and is still kicked.
		Assert.NotEqual(Vector2.zero, other.GetComponent<Rigidbody2D>().velocity);
		Touching(12, LeftHalf);
		Assert.Equal(30f, flipper.Collider.transform.localEulerAngles.z, 1);

		// One ball rolling off leaves the other on the flipper, and the next flip still kicks it.
		Host.Step();
		Host.Run(0.2f);
		Host.CollideExit(flipper.Collider.gameObject, other);
		// Zeroing the velocity makes any non-zero value after the next flip come from that flip's
		// kick.
		ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		Touching(1, LeftHalf);
		Assert.NotEqual(Vector2.zero, ball.GetComponent<Rigidbody2D>().velocity);
	}

	[Fact]
	public void VicinityFlipperRisesOnlyWithABallNear()
	{
		// A right flipper with a Vicinity child trigger. The key raises it only while a ball is
		// inside that trigger.
		Flipper2d flipper = SceneKit.Flipper(Vector3.zero, true, vicinity: true);
		GameObject vicinity = flipper.transform.Find("Vicinity").gameObject;
		var ball = SceneKit.Ball(new Vector3(-1, 0, 0));
		Host.Step();

		Holding(KeyCode.RightArrow, 1);
		Assert.False(flipper.IsUp());
		// Entering the Vicinity trigger marks the ball as near, so the same key press now raises
		// the flipper.
		Host.Trigger(vicinity, ball);
		Holding(KeyCode.RightArrow, 1);
		Assert.True(flipper.IsUp());
		// A bare step lets go, so the flipper starts the last check from down.
		Host.Step();
		Host.TriggerExit(vicinity, ball);
		Holding(KeyCode.RightArrow, 1);
		Assert.False(flipper.IsUp());
	}

	[Fact]
	public void TouchesAndArrowKeysHoldEachSideUpUntilLetGoAndNothingMovesWhileTheFlippersAreDisabled()
	{
		// A paddle is included so the disabled case can also show it does not move.
		Flipper2d left = SceneKit.Flipper(new Vector3(-2, 0, 0), false), right = SceneKit.Flipper(new Vector3(2, 0, 0), true);
		BreakoutBumper paddle = SceneKit.Paddle(new Vector3(0, 3, 0));
		Host.Step();

		Touching(3, LeftHalf);
		Assert.Equal((true, false), (left.IsUp(), right.IsUp()));
		Host.Step();
		// The first step without touches drops the left flipper.
		Assert.Equal((false, false), (left.IsUp(), right.IsUp()));
		// The point (100, 100) is also on the left half, so both flippers rise.
		Touching(2, RightHalf, new Vector2(100, 100));
		Assert.Equal((true, true), (left.IsUp(), right.IsUp()));
		Touching(1, RightHalf);
		// The left flipper falls in the first frame its touch is gone, while the right one is
		// still held.
		Assert.Equal((false, true), (left.IsUp(), right.IsUp()));
		// A touch still present but in the Ended phase releases the right flipper.
		Host.SetTouches(new Touch { position = RightHalf, phase = TouchPhase.Ended });
		Host.Step();
		Assert.False(right.IsUp());

		// Arrow keys map to sides the same way touches do. Each bare Step between them releases.
		Holding(KeyCode.LeftArrow, 2);
		Assert.Equal((true, false), (left.IsUp(), right.IsUp()));
		Host.Step();
		Holding(KeyCode.RightArrow, 1);
		Assert.Equal((false, true), (left.IsUp(), right.IsUp()));
		Host.Step();

		// Held off: the intro, tutorial or camera pan.
		float x = paddle.MovingPiece.transform.position.x;
		// With the flag set, neither touches nor keys raise a flipper, and the paddle's x stays
		// where it was.
		GameLogic2d.AreFlippersDisabled = true;
		Touching(3, LeftHalf, RightHalf);
		Holding(KeyCode.LeftArrow, 1);
		Assert.Equal((false, false, x), (left.IsUp(), right.IsUp(), paddle.MovingPiece.transform.position.x));
	}

	/// <summary>
	/// Queried fresh on every use, so destroyed balls drop out of the result.
	/// </summary>
	static Ball2d[] Balls => UnityEngine.Object.FindObjectsOfType<Ball2d>();

	[Fact]
	public void LastBallDrainingLosesTheRoundWithItsScoreAndTheVideoContinuesItOnce()
	{
		PlayerPrefs.SetInt("LevelNumber", 4);
		GameObject drain = SceneKit.Drain(new Vector3(0, -8, 0)).gameObject;
		var ball = SceneKit.Ball(Vector3.zero);
		// A loaded test video makes the lost panel offer the video options.
		GoogleMobileAds.Api.RewardBasedVideoAd.LoadTestVideo(true);
		var lost = MusicManager.Instance.BallLost = new AudioClip { name = "BallLost" };
		Host.Step();
		// 1500 points are scored before the loss. The lost panel both saves and shows exactly this
		// value.
		ScoreManager.Instance.SaveAndShowScore(1500, Vector3.zero, 0f, null);
		Host.Run(0.5f);

		Host.Trigger(drain, ball);
		Host.Step();
		// One step after the drain trigger the ball object is destroyed, so Unity's overloaded
		// null comparison is true.
		Assert.True(ball == null);
		Assert.Contains(MusicManager.Instance.GetComponents<AudioSource>(), a => a.isPlaying && a.clip == lost);
		LevelPanelManager panel = MenuLogic2d.Instance.LevelLostPanel;
		Assert.Equal(("PanelOpen", true), (panel.animator.CurrentState, panel.GameOverVideoOptions.activeSelf));
		Assert.Equal(1500, ScoreManager.GetScoreForLevel(4));
		Host.Run(4f);
		// The score label reads 1500 only after the panel has run for 4 s.
		Assert.Equal("1500", panel.TextMeshLevelScore.text);

		// The extra-ball video: a ball comes back into play and the panel closes; the next loss offers no video.
		var video = panel.GetComponentInChildren<VideoReward>();
		Assert.True(video.GetComponent<UnityEngine.UI.Button>().interactable);
		// Clicking the button runs the video reward directly. The constructor cleared
		// WatchedExtraBallVideo, so the video is offered once here.
		video.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		Host.Run(1f);
		Assert.Single(Balls);
		Assert.False(panel.gameObject.activeSelf);
		Host.Trigger(drain, Balls[0].gameObject);
		Host.Step();
		Assert.Empty(Balls);
		// After the video has been used, the second loss shows only the no-video options.
		Assert.Equal((true, false, true), (panel.gameObject.activeSelf, panel.GameOverVideoOptions.activeSelf, panel.GameOverNoVideoOptions.activeSelf));
	}

	[Fact]
	public void DrainedBallComesBackWhileBallsAreInfiniteOrBanked()
	{
		GameObject drain = SceneKit.Drain(new Vector3(0, -8, 0)).gameObject;
		SceneKit.Ball(Vector3.zero);
		SceneKit.Ball(Vector3.one);
		Host.Step();
		GameLogic2d.Instance.InfiniteBalls = true;
		// With infinite balls, draining both balls in one frame still leaves exactly one in play.
		foreach (Ball2d ball in Balls) Host.Trigger(drain, ball.gameObject);
		Host.Step();
		Assert.Single(Balls);

		// Two balls granted: one in play, one banked and used when that one drains; then the round is lost.
		GameLogic2d.Instance.InfiniteBalls = false;
		GameLogic2d.Instance.ContinueWithExtraBalls(2);
		foreach (Ball2d ball in Balls) Host.Trigger(drain, ball.gameObject);
		Host.Step();
		Assert.Single(Balls);
		// The banked ball stands in for the drained one, so the lost panel stays closed.
		Assert.False(MenuLogic2d.Instance.LevelLostPanel.gameObject.activeSelf);
		Host.Trigger(drain, Balls[0].gameObject);
		Host.Step();
		Assert.Empty(Balls);
		Assert.True(MenuLogic2d.Instance.LevelLostPanel.gameObject.activeSelf);
	}

	[Fact]
	public void SlingshotScoresWithAPopUpAndProjectilesGetTheSoftKickOnly()
	{
		// A multiplier of 2 doubles every score in this test, giving 2 × SlingshotScore.
		Ball2d.GlobalScoreMultiplier = 2;
		Bumper2d sling = SceneKit.Bumper(new Vector3(0, 2, 0), slingshot: true);
		// A colour bumper with two sprites, colour0 and colour1, plus a renderer so its sprite can
		// be read.
		var colour = SceneKit.Add<ChangeableColorBumper>(SceneKit.Make("ColourBumper"), c => c.BumperSprites = SceneKit.Sprites("colour", 2));
		SceneKit.Add<SpriteRenderer>(colour.gameObject);
		colour.gameObject.SetActive(true);
		var ball = SceneKit.Ball(Vector3.zero);
		Host.Step();

		Hit(sling, ball);
		Assert.Equal(2 * GlobalDeclarations.SlingshotScore, Score);
		Score popUp = UnityEngine.Object.FindObjectsOfType<Score>().Single();
		// The pop-up appears 1.5 above the contact point: the sling sits at y = 2, so the pop-up
		// is at y = 3.5.
		Assert.Equal(new Vector3(0, 3.5f, 0), popUp.transform.position);
		// The ball at y = 0 is below the sling, so the kick sends it downward.
		Assert.True(ball.GetComponent<Rigidbody2D>().velocity.y < 0);

		// A projectile tagged ENEMYPROJECTILE scores nothing and triggers the soft-hit animation,
		// but it is still pushed away.
		var projectile = SceneKit.Make("Projectile", null, "ENEMYPROJECTILE");
		SceneKit.Add<Rigidbody2D>(projectile);
		SceneKit.Add<CircleCollider2D>(projectile);
		SceneKit.Add<TrickBehaviour2D>(projectile);
		projectile.SetActive(true);
		Hit(sling, projectile);
		Assert.Equal(2 * GlobalDeclarations.SlingshotScore, Score);
		Assert.Equal("BumperSoftHit", sling.bumperSprite.GetComponent<Animator>().CurrentState);
		Assert.True(projectile.GetComponent<Rigidbody2D>().velocity.y < 0);

		// A colour bumper steps through its sprites and wraps round.
		Hit(colour, ball);
		Assert.Equal("colour1", colour.spriteRenderer.sprite.name);
		Hit(colour, ball);
		Assert.Equal("colour0", colour.spriteRenderer.sprite.name);
	}

	[Fact]
	public void BalloonsDropLettersAndTheLastPaysTheLettersRewardOnce()
	{
		Dropper a = SceneKit.Balloon("A", new Vector3(-1, 0, 0));
		Dropper b = SceneKit.Balloon("B", new Vector3(1, 0, 0));
		var ball = SceneKit.Ball(Vector3.zero);
		Host.Step();
		Animator graphics = a.transform.Find("DropperGraphics").GetComponent<Animator>();

		Hit(a, ball);
		// A balloon pays nothing at the moment of the hit. Its BumperScore arrives after the 0.25
		// s explode delay.
		Assert.Equal(0, Score);
		Assert.Equal("Explode", graphics.CurrentState);
		Assert.Equal("balloonOn", a.transform.Find("Background").GetComponent<SpriteRenderer>().sprite.name);
		Host.Run(0.25f);
		Assert.Equal(GlobalDeclarations.BumperScore, Score);
		// A second hit on the balloon that already popped adds no score.
		Hit(a, ball);
		Host.Run(0.25f);
		Assert.Equal(GlobalDeclarations.BumperScore, Score);

		Hit(b, ball);
		Host.Run(2f);
		// Popping the last balloon completes the letters once. That counts one mission, pays the
		// reward, shows the goal text and reinflates the balloons.
		Assert.Equal(1, PinballCadetMissionManager.GetActivateLetters());
		Assert.Equal(2 * GlobalDeclarations.BumperScore + Reward(GlobalDeclarations.LettersReward, GlobalDeclarations.BadgeType.ActivateLetters), Score);
		Assert.Equal(GlobalStrings.ActivateLettersText, Goal);
		Assert.Equal("Inflate", graphics.CurrentState);
		Assert.Equal("balloonOff", a.transform.Find("Background").GetComponent<SpriteRenderer>().sprite.name);

		// Reinflated balloons count again.
		Hit(a, ball);
		Host.Run(0.25f);
		Assert.Equal(3 * GlobalDeclarations.BumperScore + Reward(GlobalDeclarations.LettersReward, GlobalDeclarations.BadgeType.ActivateLetters), Score);
	}

	[Fact]
	public void SwitchesOpenTheGateAndABallThroughItStartsMultiballUntilOneBallIsLeft()
	{
		SwitchGroup group = SceneKit.Switches(Vector3.zero, 3);
		MultiBallGate gate = SceneKit.Gate(new Vector3(0, 5, 0), 3);
		var ball = SceneKit.Ball(Vector3.zero);
		Host.Step();
		Switch[] switches = group.GetComponentsInChildren<Switch>();

		Hit(switches[0], ball);
		// A switch that is already pressed scores nothing when hit again.
		Hit(switches[0], ball);
		Assert.Equal(GlobalDeclarations.SwitchGroupScore, Score);
		// The first light to come on is the last one, index 2, out of three.
		Assert.Equal(new[] { false, false, true }, gate.Lights.Select(l => l.enabled));
		Hit(switches[1], ball);
		Hit(switches[2], ball);
		Assert.All(gate.Lights, l => Assert.True(l.enabled));
		// All three switches pressed: every light is on and the gate's blocker is hidden.
		Assert.False(gate.Blocker.activeSelf);
		Host.Run(0.6f);
		Assert.Equal(GlobalStrings.MultiballGateOpen, Goal);

		// Entering the gate, with no frame stepped, closes the blocker again and starts multiball.
		Host.Trigger(gate.gameObject, ball);
		Assert.True(gate.Blocker.activeSelf);
		Assert.True(BallGenerator2d.Instance.IsMultiBall);
		Assert.Equal(1, PinballCadetMissionManager.GetActivateMultiball());
		Assert.Equal(3 * GlobalDeclarations.SwitchGroupScore + Reward(GlobalDeclarations.MultiballReward, GlobalDeclarations.BadgeType.ActivateMultiball), Score);

		// Multiball ends when its extra balls have drained and one is left: lights off, switches up again.
		GameObject drain = SceneKit.Drain(new Vector3(0, -8, 0)).gameObject;
		// Drains every ball except the original one, leaving exactly one in play.
		foreach (Ball2d extra in UnityEngine.Object.FindObjectsOfType<Ball2d>().Where(b => b.gameObject != ball)) Host.Trigger(drain, extra.gameObject);
		Host.Step();
		Assert.All(gate.Lights, l => Assert.False(l.enabled));
		Assert.All(switches, s => Assert.Equal(("switchUp", false), (s.spriteRenderer.sprite.name, s.GetIsPressed())));
		Hit(switches[0], ball);
		// The switches count afresh, so one hit lights the first light again.
		Assert.True(gate.Lights[2].enabled);
	}

	[Fact]
	public void StarsSpawnStaggeredScoreAndComeBackAfterTheSet()
	{
		SceneKit.StarSpawnPoints(new Vector3(0, 1, 0), new Vector3(0, 2, 0));
		var ball = SceneKit.Ball(Vector3.zero);
		Host.Step();
		Host.Run(0.25f);
		// Spawns are staggered: one star after 0.25 s and both after 0.5 s. The spawn points are
		// then removed.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Star2d>());
		Host.Run(0.25f);
		Star2d[] stars = StarController.Instance.Stars.ToArray();
		Assert.Equal(2, stars.Length);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<StarSpawnPoint>());

		Host.Trigger(stars[0].gameObject, ball);
		// A star that is already collected scores nothing when triggered again.
		Host.Trigger(stars[0].gameObject, ball);
		Assert.Equal(GlobalDeclarations.StarScore, Score);
		Host.Trigger(stars[1].gameObject, ball);
		Host.Run(0.6f);
		Assert.Equal(1, PinballCadetMissionManager.GetCollectStars());
		Assert.Equal(2, PinballCadetMissionManager.GetTotalStars());
		Assert.Equal(2 * GlobalDeclarations.StarScore + Reward(GlobalDeclarations.StarsReward, GlobalDeclarations.BadgeType.CollectStars), Score);

		Host.Run(2.7f);
		// Stars are still collected 3.3 s after the set was finished. By 3.6 s they are back,
		// playing StarSpawn.
		Assert.True(stars[0].isCollected);
		Host.Run(0.3f);
		Assert.All(stars, s => Assert.False(s.isCollected));
		Assert.Equal("StarSpawn", stars[0].StarSprite.GetComponent<Animator>().CurrentState);
	}

	[Fact]
	public void GoldSeatsTakeTwoHitsAndTheLastSeatPaysTheTheatreResetOnlyWhilePending()
	{
		Seat plain = SceneKit.Seat(new Vector3(-1, 0, 0));
		Seat gold = SceneKit.Seat(new Vector3(1, 0, 0), gold: true);
		var ball = SceneKit.Ball(Vector3.zero);
		Host.Step();
		// A gold seat starts on the goldSeat sprite and needs two hits: first goldSeat to redSeat,
		// then redSeat to brokenSeat.
		Assert.Equal("goldSeat", gold.spriteRenderer.sprite.name);

		Hit(plain, ball);
		Hit(gold, ball);
		Hit(gold, ball);
		Assert.Equal(("brokenSeat", "redSeat"), (plain.spriteRenderer.sprite.name, gold.spriteRenderer.sprite.name));
		Host.Run(0.6f);
		// Three hits produce only two scoring events at this point.
		Assert.Equal(2 * GlobalDeclarations.BaseEnemyScore, Score);
		Hit(gold, ball);
		Host.Run(0.6f);
		Assert.Equal("brokenSeat", gold.spriteRenderer.sprite.name);
		Assert.Equal(1, PinballCadetMissionManager.GetClearTheater());
		Assert.Equal(2, PinballCadetMissionManager.GetTotalSeats());
		Assert.Equal(3 * GlobalDeclarations.BaseEnemyScore + GlobalDeclarations.TheatreReward, Score);
		// Breaking the last seat pays TheatreReward and leaves the theatre waiting for a reset.
		Assert.True(PinballCadetMissionManager.IsTheaterPendingReset);

		SeatController.Instance.ResetSeats();
		// The pending reset restores each seat's starting sprite.
		Assert.Equal(("redSeat", "goldSeat"), (plain.spriteRenderer.sprite.name, gold.spriteRenderer.sprite.name));
		Hit(plain, ball);
		SeatController.Instance.ResetSeats();
		// A second reset while nothing is pending leaves the broken seat broken.
		Assert.Equal("brokenSeat", plain.spriteRenderer.sprite.name);
	}

	[Fact]
	public void TargetsBringTheWormAndItsHeadRaisesTheLevelAndRearmsTheTargets()
	{
		ShootingTargetGroup group = SceneKit.Targets(Vector3.zero, 16);
		var ball = SceneKit.Ball(new Vector3(0, -3, 0));
		Host.Step();
		Host.Step();
		Host.Run(1.1f);
		ShootingTarget[] targets = group.GetComponentsInChildren<ShootingTarget>();
		ShootingTarget[] armed = targets.Where(t => t.animator.CurrentState == "TargetArmed").ToArray();
		// The reset arms 12 of the 16 targets and leaves 4 blank.
		Assert.Equal((16, 12), (targets.Length, armed.Length));
		Host.Run(1f);
		// A target the reset left blank scores nothing and leaves the count alone.
		Hit(targets.Except(armed).First(), ball);
		Assert.Equal((0, "12"), (Score, MenuLogic2d.Instance.RemainingEnemiesLabel.text));

		foreach (ShootingTarget target in armed) Hit(target, ball);
		Host.Run(1.1f);
		Assert.Equal(1, PinballCadetMissionManager.GetHitTargets());
		// Hitting all 12 armed targets pays 12 × BaseEnemyScore plus the HitTargets reward once.
		Assert.Equal(12 * GlobalDeclarations.BaseEnemyScore + GlobalDeclarations.HitTargetsReward, Score);
		Host.Run(1f);
		PiecedEnemyController worm = group.GetComponentInChildren<PiecedEnemyController>();
		Assert.NotNull(worm);

		// Level 1 keeps the head and one body piece; the health bar fills before the worm comes alive.
		Host.Run(1.1f);
		Assert.True(worm.EnemyAudio.enabled);
		DeformablePiece head = worm.EnemyPieces[0];
		Hit(head, ball);
		Hit(worm.EnemyPieces[1], ball);
		Host.Step();
		// After one head hit and one body hit the head has one life left, and the next head hit
		// destroys the worm.
		Assert.Equal(1, head.Life);
		Hit(head, ball);
		Host.Step();
		Assert.True(worm == null);
		Host.Run(1.1f);
		Assert.Equal(1, PinballCadetMissionManager.GetDefeatWorm());
		// The worm's defeat raises the targets level to 2 and the board's base state to 1.
		Assert.Equal(2, PinballCadetMissionManager.CurrentTargetsLevel);
		Assert.Equal(1, BoardStateManager.Instance.GetBaseState());
		Assert.Equal(12 * GlobalDeclarations.BaseEnemyScore + GlobalDeclarations.HitTargetsReward + GlobalDeclarations.WormReward, Score);
		Assert.Equal("Target1Down", targets[0].animator.CurrentState);
		Host.Run(1.1f);
		// All 16 targets rearm in their level-1 animation, and the remaining count resets to 16.
		Assert.Equal(16, targets.Count(t => t.animator.CurrentState == "Target1Armed"));
		Assert.Equal("16", MenuLogic2d.Instance.RemainingEnemiesLabel.text);
	}

	[Fact]
	public void EnergyPastTheThresholdPaysAndComesBackALevelHigher()
	{
		PinballCadetMissionManager.Instance.EnergyBallColors = new[] { Color.green, Color.red };
		EnergyBall[] balls = Enumerable.Range(0, 5).Select(i => SceneKit.EnergyBall(new Vector3(i, 0, 0))).ToArray();
		var ball = SceneKit.Ball(Vector3.zero);
		Host.Step();

		Host.Trigger(balls[0].gameObject, ball);
		// Each energy ball adds 0.25.
		Assert.Equal(0.25f, PinballCadetMissionManager.CurrentEnergyPercentage, 3);
		Assert.False(balls[0].gameObject.activeSelf);
		for (int i = 1; i < 4; i++) Host.Trigger(balls[i].gameObject, ball);
		Host.Run(0.6f);
		Assert.Equal(0, PinballCadetMissionManager.GetCollectEnergy());
		// Four balls reach exactly 1.0, but the mission is paid only when the fifth goes past it.
		Assert.Equal(1f, PinballCadetMissionManager.CurrentEnergyPercentage, 3);

		Host.Trigger(balls[4].gameObject, ball);
		Host.Run(0.6f);
		// Passing the threshold pays once, resets the energy to 0 and raises the ball level to 2.
		Assert.Equal((1, 5, 2), (PinballCadetMissionManager.GetCollectEnergy(), PinballCadetMissionManager.GetTotalEnergy(), PinballCadetMissionManager.CurrentBallLevel));
		Assert.Equal(Reward(GlobalDeclarations.CollectEnergyReward, GlobalDeclarations.BadgeType.CollectEnergy), Score);
		Assert.Equal(0f, PinballCadetMissionManager.CurrentEnergyPercentage);
		// Collected balls come back active but hidden, and show again 0.5 s later in the new
		// colour.
		Assert.All(balls, b => Assert.Equal((true, false), (b.gameObject.activeSelf, b.spriteRenderer.enabled)));
		Host.Run(0.5f);
		Assert.All(balls, b => Assert.Equal((false, Color.red), (b.isCollected, b.spriteRenderer.color)));
	}

	[Fact]
	public void BoxesCrossEveryFewSecondsAndAHitCountsAndShattersThem()
	{
		SceneKit.BoxSpawnPoint(Vector3.zero, new Vector3(4, 0, 0), 2f, 1f);
		var ball = SceneKit.Ball(new Vector3(0, -1, 0));
		// After 5.5 s exactly one box is crossing from x = 0 toward x = 4.
		Host.Run(5.5f);
		MovingBox box = UnityEngine.Object.FindObjectsOfType<MovingBox>().Single();
		Assert.InRange(box.transform.position.x, 0.5f, 3.9f);
		Assert.Equal("box0", box.spriteRenderer.sprite.name);
		Host.Run(0.6f);
		Assert.False(box.gameObject.activeSelf);

		// The same box object is active again for the next crossing 1.5 s later.
		Host.Run(1.5f);
		Assert.True(box.gameObject.activeSelf);
		Hit(box, ball);
		// A hit deactivates the box at once. The count and score follow 0.25 s later, and shards
		// appear under the pool manager.
		Assert.False(box.gameObject.activeSelf);
		Host.Run(0.25f);
		Assert.Equal(1, PinballCadetMissionManager.GetTotalBoxes());
		Assert.Equal(GlobalDeclarations.BaseEnemyScore, Score);
		Assert.NotNull(TrickPoolManager.Instance.transform.Find("GreenShards(Clone)"));
	}

	[Fact]
	public void RampLiftsTheBallAndTheFloorFadesWhenTheLastBallLeaves()
	{
		GameObject ramp = SceneKit.Ramp(Vector3.zero);
		GameObject entrance = ramp.transform.Find("Entrance").gameObject, exit = ramp.transform.Find("Exit").gameObject;
		GameObject floor = ramp.transform.Find("Floor").gameObject;
		var first = SceneKit.Ball(Vector3.zero);
		var second = SceneKit.Ball(Vector3.zero);
		SpriteRenderer sprite = first.GetComponent<SpriteRenderer>();
		Host.Step();

		Host.Trigger(entrance, first);
		Host.Trigger(entrance, second);
		// The ramp entrance moves the ball to layer 21 and the SecondFloor sorting layer at order
		// 5, and shows the floor.
		Assert.Equal((21, "SecondFloor", 5), (first.layer, sprite.sortingLayerName, sprite.sortingOrder));
		Assert.True(floor.activeSelf);

		Host.TriggerExit(exit, first);
		Host.Run(2f);
		// Two seconds after leaving, the ball is back on layer 12 and Default order 0. The floor
		// stays because the second ball is still up.
		Assert.Equal((12, "Default", 0), (first.layer, sprite.sortingLayerName, sprite.sortingOrder));
		Assert.True(floor.activeSelf);
		Host.TriggerExit(exit, second);
		Host.Run(2f);
		// Once the last ball leaves, the floor fades to alpha 0 and is deactivated.
		Assert.False(floor.activeSelf);
		Assert.Equal(0f, floor.GetComponent<SpriteRenderer>().color.a);
	}

	[Fact]
	public void PaddleStepsWithinItsLimitsAndLightsTheArrow()
	{
		BreakoutBumper paddle = SceneKit.Paddle(Vector3.zero);
		Host.Step();

		Touching(1, LeftHalf);
		// Each held frame moves the paddle 0.1, so 31 frames would give -3.1, but the position is
		// clamped at -2.
		Assert.Equal(-0.1f, paddle.MovingPiece.transform.position.x, 3);
		Assert.Equal(Color.white, paddle.LeftArrow.color);
		Touching(30, LeftHalf);
		Assert.Equal(-2f, paddle.MovingPiece.transform.position.x, 3);
		Host.Step();
		// Letting go clears the arrow. Holding the right key for 50 frames then stops at the limit
		// of 2.
		Assert.Equal(Color.clear, paddle.LeftArrow.color);
		Holding(KeyCode.RightArrow, 50);
		Assert.Equal((2f, Color.white), (paddle.MovingPiece.transform.position.x, paddle.RightArrow.color));
		Assert.Contains(paddle, BoardStateManager.Instance.BreakoutBumpers);
	}
}
