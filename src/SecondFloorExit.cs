/*
 * Returns a ball from the upper ramp, on leaving or entering this trigger as OnExit and OnEnter
 * choose. The ball goes back to layer 12 with trails on, pulses its scale and leaves the shared
 * list; 0.2 seconds later its accumulated sort offset is removed, and the second floor fades out
 * once no balls remain on it.
 */
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections.Generic;
using MovementEffects;

public class SecondFloorExit : TrickBehaviour2D 
{
	public string SortOrderLayerAfterRamp = "Default";
	public int SortOrderVariation = 0;
	public bool OnExit = true;
	public bool IgnoreLayer = false;
	public bool OnEnter = false;
	/// <summary>
	/// Shared by every entrance and exit; created by the first exit to wake and kept for the rest.
	/// </summary>
	public static List<GameObject> BallsInSecondFloor;
	
	public override void Awake ()
	{
		base.Awake();
		if(BallsInSecondFloor == null)
			BallsInSecondFloor = new List<GameObject>();
	}
	
	void OnTriggerExit2D(Collider2D collider)
	{
		#region ExceptionMessage
        try
        {
			if(OnExit)
				ChangeOrderAndLayer(collider);
        }
        catch(Exception) { }
        #endregion
	}
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		#region ExceptionMessage
        try
        {
			if(OnEnter)
				ChangeOrderAndLayer(collider);
        }
        catch(Exception) { }
        #endregion
	}
	
	void ChangeOrderAndLayer(Collider2D collider)
	{
		#region ExceptionMessage
        try
        {
			// A ball already on layer 12 is skipped unless IgnoreLayer is set, so one passing
			// twice is handled once.
			if(collider.gameObject.tag.Equals("BALL") && (IgnoreLayer ||collider.gameObject.layer != 12))
			{
				Ball2d ballScript = collider.gameObject.GetComponent<Ball2d>();
				ballScript.SetTrailRenderersEnabled(true);
	            ballScript.gameObject.layer = 12;

				DG.Tweening.Sequence s = DOTween.Sequence();
		        s.Append(collider.transform.DOScale(GlobalDeclarations.BallScale * 0.7f, 0.2f)).Append(collider.transform.DOScale(GlobalDeclarations.BallScale, 0.7f)).SetEase(Ease.Linear);
				BallsInSecondFloor.Remove(collider.gameObject);

				_coroutineHandles.Add(Timing.RunCoroutine(_PlaceInLowerFloor(0.2f, ballScript)));
			}
        }
        catch(Exception) { }
        #endregion
	}
	
	System.Collections.Generic.IEnumerator<float> _PlaceInLowerFloor(float delay, Ball2d ballScript)
	{
		yield return Timing.WaitForSeconds(delay);
		if(ballScript != null)
		{
			// Subtracts the accumulated offset: entrances of 5 and 3 give 8, applied here as -8.
			ballScript.AdjustSpriteRenderersSortOrder(-(ballScript.AccumulatedSortOrder), SortOrderLayerAfterRamp, 150);
			ballScript.AccumulatedSortOrder = 0;
		}

		if(BallsInSecondFloor.Count == 0)
		{
			FadeOutSecondFloor();
		}
	}
	
	void FadeOutSecondFloor()
	{
		BoardStateManager.Instance.FadeOutSecondFloor(1.2f, true, false);
	}
}
