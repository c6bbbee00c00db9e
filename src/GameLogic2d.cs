using System.Threading;
using UnityEngine;

/// <summary>
/// The game's core flags and the calls that act on the whole game: hit-stop and continues.
/// </summary>
public class GameLogic2d : TrickBehaviour2D
{
	public static GameLogic2d Instance;

	/// <summary>
	/// Set while the intro, tutorial or camera pan keeps the flippers still.
	/// </summary>
	public static bool AreFlippersDisabled;
	public static bool InvincibilityActivated;

	[HideInInspector]
	public bool InfiniteBalls;

	private int _ballsLeft;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	/// <summary>
	/// The scene's SceneLevelManager, or null on a scene without one.
	/// </summary>
	public SceneLevelManager LevelManager
	{
		get { return SceneLevelManager.Instance; }
	}

	/// <summary>
	/// Short hit-stop: blocks the frame for the given milliseconds.
	/// </summary>
	public void SleepThread(int milliseconds)
	{
		Thread.Sleep(milliseconds);
	}

	/// <summary>
	/// Grants the balls and puts one of them in play.
	/// </summary>
	public void ContinueWithExtraBalls(int balls)
	{
		_ballsLeft += balls;
		_ballsLeft--;
		BallGenerator2d.Instance.SpawnBall();
	}
}
