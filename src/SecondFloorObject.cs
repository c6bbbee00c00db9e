using UnityEngine;

/// <summary>
/// At Start, adds this object to BoardStateManager's list of second-floor objects.
/// </summary>
public class SecondFloorObject : TrickBehaviour2D 
{
	// Use this for initialization
	void Start () 
	{
		BoardStateManager.Instance.SecondFloorObjects.Add(this.gameObject);
	}
}
