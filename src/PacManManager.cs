/*
 * Keeps an editable Ghosts list; its Awake, Update and StartGame are empty, and Awake skips
 * base.Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;
using DG.Tweening;


public class PacManManager : TrickBehaviour2D, GlobalDeclarations.IStartGame {

	public List<GameObject> Ghosts;
	
	public override void Awake () {
		
	}
	void Update () {

	}
	public void StartGame() {

	}
}
