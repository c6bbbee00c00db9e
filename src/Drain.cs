using UnityEngine;

/// <summary>
/// The trigger at the bottom of the board: a BALL that enters it leaves play with the ball-lost sound, and
/// GameLogic2d puts a new one in play or ends the round.
/// </summary>
public class Drain : TrickBehaviour2D
{
	void OnTriggerEnter2D(Collider2D collider)
	{
		if (!collider.CompareTag("BALL"))
		{
			return;
		}
		MusicManager.Instance.PlayBallLostSound();
		// Out of play at once; the object goes at the end of the frame.
		collider.gameObject.SetActive(false);
		Destroy(collider.gameObject);
		GameLogic2d.Instance.BallLost();
	}
}
