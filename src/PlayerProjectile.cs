/*
 * Flies a projectile along a curved path to a fixed end point or a followed target. Every physics
 * step adds to the flight time and rebuilds the path toward the current end, then restarts the
 * path tween at the time already flown, so a moving target is tracked. When the time runs out, or
 * a followed target is gone, the projectile is marked as arrived and the subclass's death
 * coroutine starts.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using MovementEffects;

public abstract class PlayerProjectile : TrickBehaviour2D 
{
	public bool FollowTarget;
	public GameObject Target, ExplosionEffect;
	public Vector3 EndPosition;
	protected Vector3[] _path;
	protected Vector3 _endPosition;
	protected Vector3 _initialPosition;
	protected float _elapsedTime;
	private bool _destinationReached;
	
	void FixedUpdate () 
	{
		// Once the flight is over, the path is no longer rebuilt and the projectile dies only once.
		if(_destinationReached)
			return;
		_elapsedTime += Time.deltaTime;
		UpdatePath();		
	}
	
	protected Vector3[] CalculatePath()
	{
		if(FollowTarget)	
			_endPosition = Target.transform.position;
		else
			_endPosition = EndPosition;
		Vector3 distance = _endPosition - _initialPosition;
		// dir puts the bends on the side the end lies toward; an end straight above or below
		// counts as right.
		int dir = (distance.x < 0) ? -1 : 1;             //dirct = 1 means right
		Vector3[] path = new Vector3[5];
		path[0] = _initialPosition;
		// Interior points sit at a quarter, half and three quarters of the distance, pushed
		// sideways 0.5, 0.9 and 0.7 units; start (0,0,0) to end (-4,2,0) gives dir -1 and a
		// midpoint of (-2.9,1,0).
		path[1] = _initialPosition + distance*0.25f + Vector3.right*dir*0.5f;
		path[2] = _initialPosition + distance*0.5f + Vector3.right*dir*0.9f;
		path[3] = _initialPosition + distance*0.75f + Vector3.right*dir*0.7f;
		path[4] = _endPosition;
		return path;		
	}
	
	public void DestinationReached()
	{
		_destinationReached = true;
		_coroutineHandles.Add(Timing.RunCoroutine(_DieIn(GlobalDeclarations.StarParticleExplosionDuration)));
	}
	
	public System.Collections.Generic.IEnumerator<float> _SelfDestructionCountdown(float seconds)
	{
		yield return Timing.WaitForSeconds(seconds);
		if(this.gameObject == null)
			yield break;
		_coroutineHandles.Add(Timing.RunCoroutine(_DieIn(GlobalDeclarations.StarParticleExplosionDuration)));
	}
	
	protected void UpdatePath()
	{
		// t passes 1 once the flight time exceeds the path duration; until then the path keeps
		// being rebuilt.
		float t = _elapsedTime / GlobalDeclarations.PlayerProjectilePathDuration;
		if(Target!=null || !FollowTarget)
		{
			if(t<=1.0f)
			{
				_path = CalculatePath();
				// The last step's tween is dropped. Goto jumps the new tween to the time already flown,
				// so the projectile moves on without restarting.
				transform.DOKill();
				transform.DOPath(_path, GlobalDeclarations.PlayerProjectilePathDuration,PathType.CatmullRom, PathMode.Ignore, 7,Color.red).SetEase(Ease.Linear).Goto(_elapsedTime);											
				return;
			}
		}
		if(Target==null || !FollowTarget)
		{
			DestinationReached();
		}
	}
	
	protected abstract System.Collections.Generic.IEnumerator<float> _DieIn(float seconds);
}
