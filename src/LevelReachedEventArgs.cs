/*
 * Event data carrying a level number, set once at construction and read-only.
 */
using System;
using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;

public class LevelReachedEventArgs : EventArgs {
	public LevelReachedEventArgs(int number) {
		Number = number;
	}
	public int Number {
		get;
		private set;
	}
}
