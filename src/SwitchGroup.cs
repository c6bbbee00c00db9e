/*
 * Links the child switches to this group, resets them together, and when the last is pressed
 * awards a bonus score at its position and enables EnableOnDeath.
 */
using UnityEngine;

public class SwitchGroup : TrickBehaviour2D 
{
	Transform[] _allChildren;
	public GameObject EnableOnDeath;
	
	public override void Awake()
	{
		base.Awake();
		// Gathered once in Awake; this includes the group's own transform, and children inactive
		// at that time are left out.
		_allChildren = gameObject.GetComponentsInChildren<Transform>();
		
		foreach(Transform child in _allChildren)
		{
			Switch childSwitch = child.GetComponent<Switch>();
			if(childSwitch == null)
				continue;
			childSwitch.MyManager = this;
		}
		
	}
	
	public void ResetGroup()
	{
		foreach(Transform child in _allChildren)
		{
			Switch childSwitch = child.GetComponent<Switch>();
			if(childSwitch == null)
				continue;
			childSwitch.Reset();
		}	
	}
	
	public void OnSwitchDeactivated(Vector3 lastSwitchPosition)
	{
		bool allPressed = true;
		foreach(Transform child in _allChildren)
		{
			Switch childSwitch = child.GetComponent<Switch>();
			if(childSwitch == null)
				continue;
			
			if(!childSwitch.GetIsPressed())
			{
				allPressed = false;
				break;
			}
		}
		
		// No bonus is given when EnableOnDeath is unset.
		if(allPressed && EnableOnDeath != null)
		{
			int earnedScore = ScoreManager.ApplyMultipliers(GlobalDeclarations.SwitchGroupScore, GlobalDeclarations.BadgeType.None);	
			ScoreManager.Instance.AddScore(earnedScore);
			ScoreManager.Instance.ShowScore(earnedScore,lastSwitchPosition);
			EnableOnDeath.SetActive(true);
		}	
	}
}
