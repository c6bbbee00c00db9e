/*
 * Spawns and tracks the board's stars and rewards collecting them all. Spawn points call SpawnAt,
 * which instantiates the star prefab; each star registers itself on creation, raising the total
 * and remaining counts. Each collected star lowers the remaining count; the last grants the
 * reward, shows the goal overlay and, three seconds later, resets every star and restores the
 * count.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarController : TrickBehaviour2D 
{
	public static StarController Instance;
	[HideInInspector] public List<Star2d> Stars;
	
	int _totalStars, _currentStars;
	GameObject _starPrefab;
	
	public override void Awake()
	{
		base.Awake();
    	Instance = this;
		Stars = new List<Star2d>();	
		_totalStars = 0;
		_currentStars = 0;	
		// Restarts the shared spawn delay so spawn points queued after this begin at 0.2 seconds.
		StarSpawnPoint.SpawnDelay = 0.2f;		
	}
	
	void Start()
	{
		_starPrefab = BoardStateManager.Instance.StarPrefab;
	}
		
	public void SpawnAt(Vector3 position, int layer, int sortingLayerId, int sortingOrder, bool isSecondFloor)
	{
		InternalSpawn(position, false, layer, sortingLayerId, sortingOrder, isSecondFloor);
	}
	
	void InternalSpawn(Vector3 position, bool placeAtRandomSpawnPoint, int layer, int sortingLayerId, int sortingOrder, bool isSecondFloor)
	{
		Star2d star;
		// The star's Awake runs during Instantiate and adds it to Stars before this method
		// continues.
		GameObject newStar = Instantiate(_starPrefab);
		star = newStar.GetComponent<Star2d>();
		star.transform.parent = this.transform;
		star.transform.position = position;			
		newStar.layer = layer;
		star.SortingLayerID = sortingLayerId;
		star.SortingOrder = sortingOrder;
		star.isCollected = false;	
		star.Spawn();
		if(isSecondFloor)
		{
			BoardStateManager.Instance.SecondFloorObjects.Add(newStar);
			// Second-floor stars start inactive; they were already added to the set on creation.
			newStar.SetActive(false);
		}		
	}
	
	public void AddStarToList(Star2d newStar)
	{
		Stars.Add(newStar);
		_totalStars++;
		_currentStars++;	
	}
	
	public void CollectStar()
	{
		_currentStars--;
		if(_currentStars == 0)//Last star collected
		{
			// Badge level is compared around the increment so the unlock popup opens only on a
			// level-up.
			int badgeLevel = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.CollectStars);
			PinballCadetMissionManager.IncreaseCollectStars();
			int newBadgeLevel = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.CollectStars);
			if(badgeLevel < newBadgeLevel)
				MenuLogic2d.Instance.OpenBadgeUnlockedPopUp(GlobalDeclarations.BadgeType.CollectStars);
			MusicManager.Instance.PlayRainbowRoadActivationSound();
			int earnedScore = ScoreManager.ApplyMultipliers(GlobalDeclarations.StarsReward, GlobalDeclarations.BadgeType.CollectStars);
			ScoreManager.Instance.AddScore(earnedScore);
			MissionOverlay.Instance.ShowCurrentGoal(1,GlobalStrings.StarCollectedCompleteText,PinballCadetMissionManager.Instance.GetStarsIcon(),HelperMethods.FormatRewardText(earnedScore));
			Invoke("ResetStars", 3);
		}
	}
	
	void ResetStars()
	{
		for(int i = 0; i < _totalStars; i++)
		{
			// Reset also respawns each star, replaying its appear animation.
			Stars[i].Reset();	
		}
		_currentStars = _totalStars;
	}	
}
