/*
 * Alternates the Animator between the CameraEyeOpen and CameraEyeClose states indefinitely. The
 * eye stays closed for a random time in the close range and open for a random time in the open
 * range, starting closed.
 */
using System.Collections;
using UnityEngine;

public class CameraEye : TrickBehaviour2D
{
	public float MinCloseDuration;
	public float MaxCloseDuration;
	public float MinOpenDuration;
	public float MaxOpenDuration;
    
	private bool _isOpen;
	private Animator _animator;

	public override void Awake()
	{
		base.Awake();
		_animator = GetComponent<Animator>();
	}

	void Start ()
	{
		StartCoroutine( ChangeStateIn( Random.Range( MinCloseDuration, MaxCloseDuration ) ));
	}

	IEnumerator ChangeStateIn( float delay )
	{
		yield return new WaitForSeconds( delay );

		_animator.enabled = true;
		string animationName = _isOpen ? "CameraEyeClose" : "CameraEyeOpen";
		_animator.Play( animationName ,0, 0);

		// The delay is chosen from the state just entered, so after opening it is drawn from
		// MinOpenDuration to MaxOpenDuration.
		float nextDelay = _isOpen ? Random.Range( MinCloseDuration, MaxCloseDuration ) : Random.Range(MinOpenDuration, MaxOpenDuration);
		_isOpen = !_isOpen;
		// Each coroutine starts its successor and then ends, so only one chain is ever pending.
		StartCoroutine( ChangeStateIn( nextDelay ));
	}
}
