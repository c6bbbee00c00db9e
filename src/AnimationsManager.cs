using System.Collections;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

/// <summary>
/// Scripted animations of the board: camera shakes, the ball's entrance and the saver ball's arrival.
/// It also hands the scene's saver-ball root to PowerPanelController.SaverBallRoot, which nothing
/// else fills.
/// </summary>
public class AnimationsManager : TrickBehaviour2D
{
	public static AnimationsManager Instance;

	[Tooltip("Animator that plays the first ball's entrance")]
	public Animator BallEntranceAnimator;
	[Tooltip("State of BallEntranceAnimator that holds the entrance")]
	public string BallEntranceState = "BallEntrance";

	[Tooltip("Root of the saver ball (with its SaverBall component); starts hidden")]
	public GameObject SaverBallRoot;

	public override void Awake()
	{
		base.Awake();
		Instance = this;

		if (SaverBallRoot != null)
			PowerPanelController.SaverBallRoot = SaverBallRoot;
	}

	/// <summary>
	/// Plays the ProCamera2D shake preset of that name; without a shake component in the scene
	/// nothing happens.
	/// </summary>
	public static void CameraShake(string presetName)
	{
		if (ProCamera2DShake.Instance != null)
			ProCamera2DShake.Instance.Shake(presetName);
	}

	/// <summary>
	/// Shows the entrance object and plays its entrance state from the start.
	/// </summary>
	public void PlayBallEntrance()
	{
		if (BallEntranceAnimator == null)
			return;

		BallEntranceAnimator.gameObject.SetActive(true);
		BallEntranceAnimator.Play(BallEntranceState, 0, 0);
	}

	/// <summary>
	/// Shows PowerPanelController.SaverBallRoot after the delay (scaled time).
	/// </summary>
	public void PlaySaverBallAnimation(float delay)
	{
		StartCoroutine(ShowSaverBall(delay));
	}

	IEnumerator ShowSaverBall(float delay)
	{
		if (delay > 0)
			yield return new WaitForSeconds(delay);

		PowerPanelController.SaverBallRoot.SetActive(true);
	}
}
