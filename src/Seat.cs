/*
 * A breakable theater seat that registers with the seat controller. A ball hitting it shows
 * sparkles and shards, scores, and knocks the ball away. A plain seat breaks on its first hit,
 * disables its collider and reports to the controller half a second later. A gold seat needs two
 * hits: the first turns it red and clears IsHit after half a second so it can be hit again. Reset
 * restores the starting sprite, collider and hit count.
 */
using UnityEngine;

public class Seat : TrickBehaviour2D 
{
	public bool IsHit;
	public bool IsGold;
	int _timesHit;
	
	public override void Awake()
	{
		base.Awake();
		_timesHit = 0;
	}
	
	void Start()
	{
		if(SeatController.Instance != null)
			SeatController.Instance.AddSeatToList(this);
		if(IsGold)
			spriteRenderer.sprite = BoardStateManager.Instance.GoldenSeatSprite;
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		// IsHit blocks repeat collisions until RestoreHit or Reset clears it.
		if(!IsHit && collision.gameObject.CompareTag("BALL"))
			DoCollision(collision);
	}
	
	void DoCollision(Collision2D collision)
	{
		ContactPoint2D contact = collision.contacts[0];
		// _timesHit is raised only at the end, so a gold seat takes this branch on its second hit.
		if(!IsGold || _timesHit > 0)
		{
			GameObject sparkles = TrickPoolManager.Instance.GetRedLaserImpactSparkles();
			// Turns the effect so its left axis points along the contact normal.
			sparkles.transform.rotation = Quaternion.FromToRotation(Vector3.left, contact.normal);
			sparkles.transform.position = contact.point;
			spriteRenderer.sprite = BoardStateManager.Instance.BrokenSeatSprite;
			collider2D.enabled = false;
			GameObject shards = TrickPoolManager.Instance.GetRedShards();
			shards.transform.position = contact.point;
			shards.transform.rotation = Quaternion.FromToRotation(Vector3.left, (Vector3)contact.point - transform.position);
			HelperMethods.ChangeParticleRendererSortingLayer(shards, spriteRenderer.sortingLayerID);
			CommonCollisionCode(collision, contact);
			Invoke("Recycle", 0.5f);
		}
		else
		{
			GameObject sparkles = TrickPoolManager.Instance.GetYellowLaserImpactSparkles();
			sparkles.transform.rotation = Quaternion.FromToRotation(Vector3.left, contact.normal);
			sparkles.transform.position = contact.point;
			spriteRenderer.sprite = BoardStateManager.Instance.RedSeatSprite;
			GameObject shards = TrickPoolManager.Instance.GetYellowShards();
			shards.transform.position = contact.point;
			shards.transform.rotation = Quaternion.FromToRotation(Vector3.left, (Vector3)contact.point - transform.position);
			HelperMethods.ChangeParticleRendererSortingLayer(shards, spriteRenderer.sortingLayerID);
			CommonCollisionCode(collision, contact);
			Invoke("RestoreHit", 0.5f);
		}
		IsHit = true;
		_timesHit++;
	}
	
	void CommonCollisionCode(Collision2D collision, ContactPoint2D contactPoint)
	{
		// Volume grows with impact speed: 0.4 at rest, 0.7 at a relative speed of 20, 1.0 at 40.
		MusicManager.Instance.PlayBorderLaserHit(0.4f + 0.6f * (collision.relativeVelocity.magnitude / 40f));
		ScoreManager.Instance.SaveAndShowScore(ScoreManager.ApplyMultipliers(GlobalDeclarations.BaseEnemyScore, GlobalDeclarations.BadgeType.None), transform.position, 0.2f, transform);
		// Pushes the ball against the normal, nudged 0.2 toward the side it struck; a normal of
		// (0,1) hit right of centre gives (0.2,-1) before scaling and clamping.
		Vector2 direction = -1f * contactPoint.normal;
		float sideOffset = 0.2f;
		if(contactPoint.point.x >= transform.position.x)
			direction.x += sideOffset;
		else
			direction.x -= sideOffset;
		direction = Vector3.Scale(direction, GlobalDeclarations.InteractiveBlockForceDirectionVector);
		Vector2 force = direction;
		if(force.y > GlobalDeclarations.InteractiveBlockMaxUpwardsForce)
			force.y = GlobalDeclarations.InteractiveBlockMaxUpwardsForce;
		else if(force.y < GlobalDeclarations.InteractiveBlockMaxDownwardsForce * 0.5f)
			force.y = GlobalDeclarations.InteractiveBlockMaxDownwardsForce * 0.5f;
		// Velocity is cleared first so the impulse replaces the ball's motion instead of adding to
		// it.
		collision.rigidbody.velocity = Vector3.zero;
		collision.rigidbody.AddForce(force, ForceMode2D.Impulse);
	}
	
	void RestoreHit()
	{
		IsHit = false;
	}
	
	void Recycle()
	{
		if(SeatController.Instance != null)
			SeatController.Instance.HitSeat();
	}
	
	public void Reset()
	{
		spriteRenderer.enabled = true;
		spriteRenderer.sprite = IsGold ? BoardStateManager.Instance.GoldenSeatSprite : BoardStateManager.Instance.RedSeatSprite;
		collider2D.enabled = true;
		IsHit = false;
		_timesHit = 0;
	}
}
