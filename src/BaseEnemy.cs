using UnityEngine;

/// <summary>
/// An enemy that walks a path (SquarePath). A BALL hit makes it die: Dying() turns true and the object is
/// destroyed after DeathDelay, so the path can give its place to another walker.
/// </summary>
public class BaseEnemy : TrickBehaviour2D
{
	public float DeathDelay = 0.5f;

	private bool _isDying;

	public bool Dying()
	{
		return _isDying;
	}

	/// <summary>
	/// Places the enemy on its first path point.
	/// </summary>
	public void SetInitialPosition(Vector3 position)
	{
		transform.position = position;
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (_isDying || !collision.gameObject.CompareTag("BALL"))
		{
			return;
		}
		_isDying = true;
		Destroy(gameObject, DeathDelay);
	}
}
