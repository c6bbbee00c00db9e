using UnityEngine;

/// <summary>
/// A piece of the worm boss. Each BALL hit takes one Life and the piece is destroyed at 0. The head can
/// be hurt only once it is the last piece left; when it is destroyed the boss is dying, its
/// ShootingTargetGroup is told and the whole worm is removed.
/// </summary>
public class DeformablePiece : TrickBehaviour2D
{
	public int Life = 1;
	public bool IsHeadPiece;

	/// <summary>
	/// Whether a hit takes life: always for body pieces, for the head only once it is the last piece.
	/// </summary>
	[HideInInspector]
	public bool IsVulnerable;

	/// <summary>
	/// Set by the group that spawned the worm (on the head piece).
	/// </summary>
	[HideInInspector]
	public ShootingTargetGroup Manager;

	private PiecedEnemyController _controller;

	public override void Awake()
	{
		base.Awake();
		_controller = GetComponentInParent<PiecedEnemyController>();
		IsVulnerable = !IsHeadPiece;
	}

	void Update()
	{
		if (IsHeadPiece)
		{
			IsVulnerable = IsLastPiece();
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (Life <= 0 || !collision.gameObject.CompareTag("BALL"))
		{
			return;
		}
		if (IsHeadPiece)
		{
			IsVulnerable = IsLastPiece();
		}
		if (!IsVulnerable)
		{
			return;
		}

		Life--;
		if (Life <= 0)
		{
			DestroyPiece();
		}
	}

	/// <summary>
	/// Removes the piece without counting it as a kill.
	/// </summary>
	public void ManualDestroyPiece()
	{
		Destroy(gameObject);
	}

	private void DestroyPiece()
	{
		if (IsHeadPiece)
		{
			PiecedEnemyController.IsDying = true;
			if (Manager != null)
			{
				Manager.NotifyTargetDown();
				// The rest of the worm goes with its head: the pooled worm that ShootingTargetGroup spawned holds
				// the head at BossController/Head.
				Destroy(transform.parent.parent.gameObject);
			}
		}
		Destroy(gameObject);
	}

	private bool IsLastPiece()
	{
		if (_controller == null || _controller.EnemyPieces == null)
		{
			return true;
		}
		for (int i = 0; i < _controller.EnemyPieces.Length; i++)
		{
			DeformablePiece piece = _controller.EnemyPieces[i];
			if (piece != null && piece != this)
			{
				return false;
			}
		}
		return true;
	}
}
