/*
 * Main builds every board piece through SceneKit and then plays a fixed script in which each step
 * hands Host a touch, a key press, a collision or a trigger, and then advances time with Frames or
 * Host.Step. Hit, TouchLeft and Frames are the only ways the script acts. All output goes through
 * Print, which keeps the last status line in _last so that a status is written only when a counter
 * changed. The call order is the script itself, because later reads depend on the state that
 * earlier steps left behind.
 */
using System;
using System.Linq;
using UnityEngine;

// Does the engine's part for one board scene: builds it in code, plays it with scripted input and prints what the
// game shows and stores.
public static class Program
{
	/// <summary>
	/// Null until the first Print, so the first call always writes the status line.
	/// </summary>
	static string _last;

	public static void Main()
	{
		Host.Reset();
		SceneKit.Managers();
		Flipper2d left = SceneKit.Flipper(new Vector3(-2, -6, 0), false), right = SceneKit.Flipper(new Vector3(2, -6, 0), true);
		Bumper2d bumper = SceneKit.Bumper(new Vector3(0, 3, 0)), sling = SceneKit.Bumper(new Vector3(-3, -3, 0), true);
		Dropper[] balloons = "PIN".Select((c, i) => SceneKit.Balloon(c.ToString(), new Vector3(i - 1, 5, 0))).ToArray();
		SwitchGroup switches = SceneKit.Switches(new Vector3(-1, 1, 0), 3);
		MultiBallGate gate = SceneKit.Gate(new Vector3(0, 7, 0), 3);
		SceneKit.StarSpawnPoints(new Vector3(-2, 2, 0), new Vector3(2, 2, 0));
		Seat[] seats = { SceneKit.Seat(new Vector3(-1, 4, 0)), SceneKit.Seat(new Vector3(1, 4, 0), true) };
		ShootingTargetGroup targets = SceneKit.Targets(new Vector3(-3, 8, 0), 16);
		EnergyBall[] energy = Enumerable.Range(0, 5).Select(i => SceneKit.EnergyBall(new Vector3(i - 2, 0, 0))).ToArray();
		SceneKit.BoxSpawnPoint(new Vector3(-4, 6, 0), new Vector3(4, 6, 0), 4f, 3f);
		GameObject ramp = SceneKit.Ramp(new Vector3(3, 3, 0));
		BreakoutBumper paddle = SceneKit.Paddle(new Vector3(0, -4, 0));
		GameObject drain = SceneKit.Drain(new Vector3(0, -9, 0)).gameObject;
		SceneKit.Level(false);
		GameObject ball = SceneKit.Ball(new Vector3(-1, -5.8f, 0));
		// Half a second passes before any input; its Print(null) writes the opening status line
		// because _last is still null.
		Frames(0.5f);

		// The ball lies on the left flipper and the player touches the left half of the screen: nothing moves while
		// the level's camera pan runs; after it, the flipper kicks.
		Host.Collide(left.Collider.gameObject, ball, ball.transform.position, Vector2.up, Vector2.zero);
		TouchLeft();
		Print("left touched during the camera pan: flipper up " + left.IsUp() + ", ball velocity " + ball.GetComponent<Rigidbody2D>().velocity);
		Frames(3f);
		TouchLeft();
		Print("left touched after the pan: flipper up " + left.IsUp() + ", ball velocity " + ball.GetComponent<Rigidbody2D>().velocity);
		Host.Step();
		Host.CollideExit(left.Collider.gameObject, ball);
		Hit(bumper, ball);
		Hit(sling, ball);
		foreach (Dropper balloon in balloons) Hit(balloon, ball);
		Frames(1f);
		foreach (Switch s in switches.GetComponentsInChildren<Switch>()) Hit(s, ball);
		Frames(0.6f);
		Host.Trigger(gate.gameObject, ball);
		// Every Ball2d other than the player's ball is sent into the drain trigger.
		// FindObjectsOfType returns an array, so balls the drain removes do not disturb the loop.
		foreach (Ball2d extra in UnityEngine.Object.FindObjectsOfType<Ball2d>().Where(b => b.gameObject != ball)) Host.Trigger(drain, extra.gameObject);
		Frames(0.1f);
		// Stars is copied with ToArray first, so the loop does not run over a collection that the
		// triggers may change.
		foreach (Star2d star in StarController.Instance.Stars.ToArray()) Host.Trigger(star.gameObject, ball);
		Hit(seats[0], ball);
		Hit(seats[1], ball);
		Frames(0.6f);
		Hit(seats[1], ball);
		foreach (EnergyBall e in energy) Host.Trigger(e.gameObject, ball);
		Frames(1f);

		// The targets armed by the group, then the worm they bring: its body piece, then its head.
		foreach (ShootingTarget t in targets.GetComponentsInChildren<ShootingTarget>().Where(t => t.animator.CurrentState == "TargetArmed")) Hit(t, ball);
		Frames(3.2f);
		PiecedEnemyController worm = targets.GetComponentInChildren<PiecedEnemyController>();
		Print("the worm is out");
		Hit(worm.EnemyPieces[1], ball);
		Frames(0.1f);
		Hit(worm.EnemyPieces[0], ball);
		Frames(2.5f);

		// Transform.Find looks up the ramp's children by name; a missing Entrance, Exit or Floor
		// gives null, and the call that follows throws.
		Host.Trigger(ramp.transform.Find("Entrance").gameObject, ball);
		Print("ball on the ramp: layer " + ball.layer);
		Host.TriggerExit(ramp.transform.Find("Exit").gameObject, ball);
		Frames(2f);
		Print("ball back down: layer " + ball.layer + ", second floor shown " + ramp.transform.Find("Floor").gameObject.activeSelf);
		// The first active box, or null when none is active, in which case no box is hit.
		MovingBox box = UnityEngine.Object.FindObjectsOfType<MovingBox>().FirstOrDefault(b => b.gameObject.activeSelf);
		if (box != null) Hit(box, ball);
		Frames(0.3f);
		for (int i = 0; i < 5; i++)
		{
			Host.PressKey(KeyCode.RightArrow);
			Host.Step();
		}
		Host.Step();
		Print("right arrow held for 5 frames: paddle at x " + paddle.MovingPiece.transform.position.x);

		// The last ball drains: the round is lost.
		Host.Trigger(drain, ball);
		Frames(6f);
		LevelPanelManager lost = MenuLogic2d.Instance.LevelLostPanel;
		Print("round lost: panel shown " + lost.gameObject.activeSelf + ", tally " + lost.TextMeshLevelScore.text + ", " + lost.LevelUpBlock.PlayerLevel.text
			+ ", best score of level 1 " + ScoreManager.GetScoreForLevel(1) + ", high score " + PinballCadetMissionManager.GetHighScoreWithoutContinues());
	}

	static void TouchLeft()
	{
		// A new touch in the Began phase followed by one frame, so it is handled before the caller
		// reads the flipper.
		Host.SetTouches(new Touch { position = new Vector2(100, 500), phase = TouchPhase.Began });
		Host.Step();
	}

	/// <summary>
	/// Every hit takes the piece's own position as the contact point and the same two vectors,
	/// whatever the piece is.
	/// </summary>
	static void Hit(Component piece, GameObject ball) =>
		Host.Collide(piece.gameObject, ball, piece.transform.position, new Vector2(0, 1), new Vector2(0, 10));

	// Runs frames, printing the score and the mission counters whenever they change.
	static void Frames(float seconds)
	{
		Host.Run(seconds);
		Print(null);
	}

	static void Print(string what)
	{
		if (what != null) Console.WriteLine("> " + what);
		// {9:P0} shows the energy share as a whole percent, e.g. 0.4 as 40 %, with the spacing of
		// the current culture.
		string now = string.Format("score {0} | letters {1} multiball {2} stars {3} theatre {4} energy {5} targets {6} worm {7} boxes {8} | energy {9:P0} targets level {10}",
			ScoreManager.Instance.GetCurrentScore(), PinballCadetMissionManager.GetActivateLetters(), PinballCadetMissionManager.GetActivateMultiball(),
			PinballCadetMissionManager.GetCollectStars(), PinballCadetMissionManager.GetClearTheater(), PinballCadetMissionManager.GetCollectEnergy(),
			PinballCadetMissionManager.GetHitTargets(), PinballCadetMissionManager.GetDefeatWorm(), PinballCadetMissionManager.GetTotalBoxes(),
			PinballCadetMissionManager.CurrentEnergyPercentage, PinballCadetMissionManager.CurrentTargetsLevel);
		// Written only when some value differs from the last line, so a Frames call in which
		// neither the score nor any counter moved prints nothing.
		if (now != _last) Console.WriteLine(now);
		_last = now;
	}
}
