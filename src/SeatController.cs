/*
 * Tracks the theater seats and rewards clearing them all. Seats register on start, raising the
 * total and remaining counts, and the remaining count is mirrored into the mission manager. Each
 * broken seat lowers it; the last one plays a sound, adds the reward, shows the goal overlay and
 * may mark the theater for a reset that ResetSeats carries out.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeatController : TrickBehaviour2D 
{
	public static SeatController Instance;
	[HideInInspector] public List<Seat> Seats;

	int _totalSeats,_currentSeats;
	
	public override void Awake()
	{
		base.Awake();
		Instance		= this;
		Seats			= new List<Seat>();	
		_totalSeats		= 0;
		_currentSeats	= 0;		
	}
		
	public void AddSeatToList(Seat newSeat)
	{
		Seats.Add(newSeat);
		_totalSeats++;
		_currentSeats++;
		PinballCadetMissionManager.TheaterSeats = _currentSeats;
	}
	
	public void HitSeat()
	{
		_currentSeats--;
		PinballCadetMissionManager.TheaterSeats = _currentSeats;	
		PinballCadetMissionManager.IncreaseTotalSeats(1);
		if(_currentSeats == 0)//Last seat hit
		{
			MusicManager.Instance.PlayRainbowRoadActivationSound();
			int earnedScore = ScoreManager.ApplyMultipliers(GlobalDeclarations.TheatreReward, GlobalDeclarations.BadgeType.ClearTheater);
			ScoreManager.Instance.AddScore(earnedScore);
			MissionOverlay.Instance.ShowCurrentGoal(1,GlobalStrings.TheaterCompleteText,PinballCadetMissionManager.Instance.GetTheatreIcon(),HelperMethods.FormatRewardText(earnedScore));
			// Badge level is read before and after the increment so the popup opens only when this
			// clear raised it.
			int badgeLevel = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.ClearTheater);
			PinballCadetMissionManager.IncreaseClearTheater();
			int newBadgeLevel = ProgressionController.GetBadgeLevel(GlobalDeclarations.BadgeType.ClearTheater);
			if(badgeLevel < newBadgeLevel)
				MenuLogic2d.Instance.OpenBadgeUnlockedPopUp(GlobalDeclarations.BadgeType.ClearTheater);
			// A reset is left pending only when no theater-related droppers remain.
			PinballCadetMissionManager.IsTheaterPendingReset = (PinballCadetMissionManager.TheaterRelatedDroppers.Equals(0));
		}	
	}
	
	public void ResetSeats()
	{
		if(!PinballCadetMissionManager.IsTheaterPendingReset)
			return;
		for(int i = 0; i < _totalSeats; i++)
		{
			Seats[i].Reset();	
		}
		// Seats and the total rise together on registration, so the loop covers every registered
		// seat.
		_currentSeats = _totalSeats;
		PinballCadetMissionManager.TheaterSeats = _currentSeats;		
		PinballCadetMissionManager.IsTheaterPendingReset = false;		
	}
}
