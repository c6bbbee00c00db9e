/*
 * Each frame the ball is inside the area trigger, pushes the board's grid at this position.
 */
using UnityEngine;

public class ApplyForceToVectorGrid : MonoBehaviour 
{
	void Update () 
	{
		if(BoardStateManager.Instance != null && BallInAreaTrigger.IsBallInArea)//ball is in area trigger
			BoardStateManager.Instance.ApplyForceToGrid(transform.position, GlobalDeclarations.BallGridForce);	
	}
}
