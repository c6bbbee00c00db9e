using System.Threading;
using UnityEngine;

/// <summary>
/// The game's core flags and the calls that act on the whole game: the player's input, hit-stop, lost balls
/// and continues.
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
	private bool _leftHeld;
	private bool _rightHeld;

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
	/// A touch on the left or right half of the screen, or that side's arrow key, holds that side's flippers up
	/// and moves the paddles that way each frame; its release lets them go. Nothing moves while the flippers
	/// are disabled.
	/// </summary>
	void Update()
	{
		bool left = Input.GetKey(KeyCode.LeftArrow);
		bool right = Input.GetKey(KeyCode.RightArrow);
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				left |= touch.position.x < Screen.width / 2f;
				right |= touch.position.x >= Screen.width / 2f;
			}
		}
		_leftHeld = HoldSide(false, left && !AreFlippersDisabled, _leftHeld);
		_rightHeld = HoldSide(true, right && !AreFlippersDisabled, _rightHeld);
	}

	private bool HoldSide(bool rightSide, bool held, bool wasHeld)
	{
		// A side neither held nor let go this frame has nothing to do, so the flippers are not looked up.
		if (!held && !wasHeld)
			return false;
		foreach (Flipper2d flipper in FindObjectsOfType<Flipper2d>())
		{
			if (flipper.RightFlipper != rightSide)
				continue;
			if (held)
				flipper.FlipUp();
			else if (wasHeld)
				flipper.FlipDown();
		}
		foreach (BreakoutBumper paddle in BoardStateManager.Instance.BreakoutBumpers)
		{
			if (held && rightSide)
				paddle.MoveRight();
			else if (held)
				paddle.MoveLeft();
			else if (wasHeld && rightSide)
				paddle.ReleaseRight();
			else if (wasHeld)
				paddle.ReleaseLeft();
		}
		return held;
	}

	/// <summary>
	/// Short hit-stop: blocks the frame for the given milliseconds.
	/// </summary>
	public void SleepThread(int milliseconds)
	{
		Thread.Sleep(milliseconds);
	}

	/// <summary>
	/// Called by the drain. With no ball left in play, a new one comes in while balls are infinite or one is
	/// banked (using it); otherwise the round is lost: the level's best score is kept and the level-lost panel
	/// opens with the round's score.
	/// </summary>
	public void BallLost()
	{
		if (BallGenerator2d.Instance.IsBallInPlay)
			return;

		if (InfiniteBalls || _ballsLeft > 0)
		{
			if (!InfiniteBalls)
				_ballsLeft--;
			BallGenerator2d.Instance.SpawnBall();
			return;
		}

		ScoreManager.Instance.DoScoreMaintenance();
		MenuLogic2d.Instance.OpenLevelLostPopUp(ScoreManager.Instance.GetCurrentScore());
	}

	/// <summary>
	/// Grants the balls and puts one of them in play; the level-lost panel that offered them closes.
	/// </summary>
	public void ContinueWithExtraBalls(int balls)
	{
		_ballsLeft += balls;
		_ballsLeft--;
		BallGenerator2d.Instance.SpawnBall();
		MenuLogic2d.Instance.LevelLostPanel.ClosePanel();
	}
}
