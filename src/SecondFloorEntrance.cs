/*
 * Lifts a ball onto the upper ramp when it touches this trigger or collider: optionally moves it
 * to layer 21, cuts its speed to a fifth, hides trails, raises its sort order, pulses its scale
 * and fades the second floor in. The ball is recorded in the list shared with SecondFloorExit,
 * which undoes these changes.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class SecondFloorEntrance : TrickBehaviour2D 
{

	public int SortOrderVariation = 0;
	public float BallScaleOnRamp = 1.1f;
	public string SortingLayerOnRamp = "SecondFloor";
	public bool ChangeLayer = true;

	void OnTriggerEnter2D(Collider2D collider)
	{
		#region ExceptionMessage
        // Any exception from the move is caught and dropped, so the physics callback always
        // returns.
        try
        {
			MoveBallToHigherFloor(collider);
			
        }
        catch(Exception) { }
        #endregion
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		#region ExceptionMessage
        try
        {
			MoveBallToHigherFloor(collision.collider);
			
        }
        catch(Exception) { }
        #endregion
	}
	
	void MoveBallToHigherFloor(Collider2D ballCollider)
	{
		if(ballCollider.gameObject.tag.Equals("BALL"))
		{
			if(ChangeLayer)
				ballCollider.gameObject.layer = 21;
			Ball2d ballScript = ballCollider.gameObject.GetComponent<Ball2d>();
			ballScript.rigidbody2D.velocity *= 0.2f;
			ballScript.SetTrailRenderersEnabled(false);
			ballScript.AdjustSpriteRenderersSortOrder(SortOrderVariation, SortingLayerOnRamp, 150);
			// The offset is accumulated so an exit can subtract the whole total later.
			ballScript.AccumulatedSortOrder += SortOrderVariation;

			DG.Tweening.Sequence s = DOTween.Sequence();
	        s.Append(ballCollider.transform.DOScale(GlobalDeclarations.BallScale * 1.5f, 0.4f)).Append(ballCollider.transform.DOScale(GlobalDeclarations.BallScale, 0.7f)).SetEase(Ease.Linear);

			if(!SecondFloorExit.BallsInSecondFloor.Contains(ballCollider.gameObject))
				SecondFloorExit.BallsInSecondFloor.Add(ballCollider.gameObject);
			BoardStateManager.Instance.FadeInSecondFloor();
		}	
	}


}
