/*
 * Toggles BlinkingObject every BlinkDuration seconds while enabled, and the very first call shows
 * it.
 */
using UnityEngine;

public class Blink : TrickBehaviour2D
{
	public float BlinkDuration;
	public GameObject BlinkingObject;
	private bool _state;

	public override void Awake()
	{
		base.Awake();
		_state = true;
	}

	private void OnEnable ()
	{
		// Cancelling first stops re-enabling from stacking two repeating calls.
		CancelInvoke( "DoBlink" );
		InvokeRepeating( "DoBlink", 0, BlinkDuration );
	}

	private void OnDisable()
	{
		CancelInvoke( "DoBlink" );
	}

	private void DoBlink()
	{
		BlinkingObject.SetActive( _state );
		_state = !_state;
	}	

}
