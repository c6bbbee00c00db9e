/*
 * Once at start, lights the board's grid around this position with the set radius and colour.
 */
using UnityEngine;

public class ApplyLightToVectorGrid : MonoBehaviour 
{
	public Color LightColor;
	public float LightRadius;
	
	// Use this for initialization
	void Start () 
	{
		if(BoardStateManager.Instance != null)
			BoardStateManager.Instance.ApplyLightToGrid(transform.position, LightRadius, LightColor);
	}
}
