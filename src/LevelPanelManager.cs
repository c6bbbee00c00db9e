/*
 * Fills an end-of-level panel and animates it. UpdateLevel writes the name, stars and mission
 * text. By PopUpType it then either tallies the score with sound (LevelLost) or counts coins up
 * from zero (LevelWon), and for LevelLost it picks which revive options to show. Each count ends
 * with a font-size pop that doubles the size and bounces back. Tweens and delays use unscaled
 * time, so they run even when Time.timeScale is zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;
using System.Linq;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using Stores;
using UnityEngine.Purchasing;
using UnityEngine.Events;

public class LevelPanelManager : TrickBehaviour2D {

	public Text LevelName;
	public Text LevelScore;
	public TextMeshProUGUI TextMeshLevelScore;
	public TextMeshProUGUI TextMeshLevelCoins;
	public Image Star1;
	public Image Star2;
	public Image Star3;
	public BasePopUpMissions MissionsPopUp;
	public LevelUpBlock LevelUpBlock;
	public GameObject HighScore;

	// Revive screen
	public GameObject GameOverNoVideoOptions;
	public GameObject GameOverVideoOptions;
	public TextMeshProUGUI VideoOptionsTitle;
	
	public GlobalDeclarations.PopUpType PopUpType;
	[HideInInspector]
	public Action<string> CloseDialogCallback;
	[HideInInspector]
	public int LevelNumber;
	/// <summary>
	/// Sizes captured just before a pop, so the restore tween can return to them.
	/// </summary>
	int _scoreOriginalFontSize;
	int _coinsOriginalFontSize;
	int _currentScore;
	int _currentCoins;
	/// <summary>
	/// Handle returned by PlayScoreTallySound and passed to StopSound when the tally ends.
	/// </summary>
	int _scoreTallyIndex;
	/// <summary>
	/// Score already tallied by an earlier LevelLost call; the next tally starts from it.
	/// </summary>
	int _talliedScore;
	public bool PlaySounds = true;

	//Parse data and update form
	public void UpdateLevel(string name, int starsCount, int score, int coins) {

		if(HighScore != null)
			HighScore.SetActive(false);

		LevelsMap.IsLevelPanelOpen = true;

		if(LevelName != null)
			LevelName.text = name;

		if(LevelScore != null || TextMeshLevelScore != null) {

			if (PopUpType.Equals(GlobalDeclarations.PopUpType.LevelLost)) 
			{			
				float animationTimePerScale = GlobalDeclarations.ScoreTallyAnimationBaseLength;
				_currentScore = score;

				if (LevelUpBlock != null)
				{
					// LevelUpBlock chooses the tally length from the gain; for example, a previous
					// 300 and a new 500 pass 200.
					animationTimePerScale = LevelUpBlock.AnimateScoreTally(_currentScore - _talliedScore);				
				}
					
				// Scores of 100 or less are written at once, with no tally, sound, pop or
				// high-score badge.
				if (score > 100)
				{
					StartCoroutine(CountScore(animationTimePerScale, _talliedScore));
				}
				else
				{
					if(LevelScore != null)
						LevelScore.text = score.ToString();

					if(TextMeshLevelScore != null)
						TextMeshLevelScore.text = score.ToString();
				}
				// The score is the round's running total, so a later call tallies from this one.
				_talliedScore = score;
			}
			else 
			{
				if(LevelScore != null)
					LevelScore.text = score.ToString();

				if(TextMeshLevelScore != null)
					TextMeshLevelScore.text = score.ToString();
			}
		}

		// Coins are counted only on a won level, and only when the TextMeshPro coin field exists.
		if (TextMeshLevelCoins != null && PopUpType.Equals(GlobalDeclarations.PopUpType.LevelWon))
		{
			_currentCoins = coins;
			StartCoroutine(CountCoins());
		}

		if(Star1 != null)
			UpdateStars(starsCount);

		if(MissionsPopUp != null) {
			MissionsPopUp.CurrentLevel = LevelNumber;
			MissionsPopUp.SetMissionText();
		}

		if (PopUpType.Equals(GlobalDeclarations.PopUpType.LevelLost))
		{
			bool hasVideoInventory = InventoryManager.IsInfiniteCredits() || AdManager.Instance.IsRewardedVideoAvailable();
			// Video options show only when no extra-ball video was watched and credits are
			// infinite or a rewarded video is ready; both option objects must be assigned.
			if (VideoReward.WatchedExtraBallVideo || !hasVideoInventory)
			{
				GameOverNoVideoOptions.SetActive(true);
				GameOverVideoOptions.SetActive(false);
			}
			else
			{
				GameOverNoVideoOptions.SetActive(false);
				GameOverVideoOptions.SetActive(true);
				if (VideoOptionsTitle != null) 
				{
					VideoOptionsTitle.text = InventoryManager.IsInfiniteCredits()? GlobalStrings.PlayExtraBall : GlobalStrings.VideoForExtraBall;
				}
			}
		} 
	}

	IEnumerator CountScore(float duration, int fromScore) {
		yield return new WaitForSecondsRealtime(0.5f);

		//Start tally sound
		_scoreTallyIndex = MusicManager.Instance.PlayScoreTallySound();

		if(LevelScore != null)
			LevelScore.text = "0";

		if(TextMeshLevelScore != null)
			TextMeshLevelScore.text = "0";
		
		int from = fromScore;
		int to = _currentScore;
		// The int tween rewrites the label on every update and runs the finish effects once it
		// reaches _currentScore.
		DOTween.To(()=> from, x=> from = x, to, duration).SetUpdate(true).OnUpdate(()=>UpdateScore(from)).OnComplete(()=>PlayCountFinishEffects());

	}

	void UpdateScore(int newScore) {
		if(LevelScore != null)
			LevelScore.text = newScore.ToString();

		if(TextMeshLevelScore != null)
			TextMeshLevelScore.text = newScore.ToString();

	}

	void PlayCountFinishEffects() {		
		//Stop tally sound
		MusicManager.Instance.StopSound(_scoreTallyIndex);

		//Play sound indicating score limit reached
		MusicManager.Instance.PlayScoreLimitSound();
		
		// The legacy Text wins when both labels exist; one of them is non-null here because
		// UpdateLevel starts the tally only then.
		_scoreOriginalFontSize = LevelScore != null ? LevelScore.fontSize : (int) TextMeshLevelScore.fontSize;
		
		int from = _scoreOriginalFontSize;
		// For a 40-point font the label bounces to 80 in 0.2 s, then RestoreFontSize brings it
		// back to 40 in 0.3 s.
		int to = _scoreOriginalFontSize * 2;
		//Increase font size
		DOTween.To(()=> from, x=> from = x, to, 0.2f).SetUpdate(true).OnUpdate(()=>UpdateFontSize(from)).SetEase(Ease.OutBounce).OnComplete(()=>RestoreFontSize());
				
		// Reveal high score
		if (_currentScore.Equals(PinballCadetMissionManager.GetHighScoreWithoutContinues()))
		{
			HighScore.transform.localScale = Vector3.zero;
			HighScore.SetActive(true);
			HighScore.transform.DOScale(1.0f, 0.3f).SetUpdate(true).SetEase(Ease.OutBounce);			
		}		
	}

	void RestoreFontSize() {
		int from = LevelScore != null ? LevelScore.fontSize : (int) TextMeshLevelScore.fontSize;
		int to = _scoreOriginalFontSize;
		DOTween.To(()=> from, x=> from = x, to, 0.3f).SetUpdate(true).OnUpdate(()=>UpdateFontSize(from)).SetEase(Ease.OutBounce);
	}

	void UpdateFontSize(int fontSize) {
		if(LevelScore != null)
			LevelScore.fontSize = fontSize;

			if(TextMeshLevelScore != null)
			TextMeshLevelScore.fontSize = fontSize;

	}

	public void DuplicateCoinReward(string newAmount) {
		StartCoroutine(DuplicateCoinRewardDelayed(newAmount));
	}

	/// <summary>
	/// Skips the count: after half a real second the coin label pops and is set to "+ " plus the
	/// given amount.
	/// </summary>
	IEnumerator DuplicateCoinRewardDelayed(string newAmount)
	{
		yield return new WaitForSecondsRealtime(0.5f);
		PlayCoinCountFinishEffects();
		TextMeshLevelCoins.text = "+ " + newAmount;
	}

	IEnumerator CountCoins() {
		yield return new WaitForSecondsRealtime(1f);

		if (TextMeshLevelCoins != null)
			TextMeshLevelCoins.text = "+ 0";

		int from = 0;
		int to = _currentCoins;
		DOTween.To(()=> from, x=> from = x, to, 1.5f).SetUpdate(true).OnUpdate(()=>UpdateCoins(from)).OnComplete(()=>PlayCoinCountFinishEffects());

	}

	void UpdateCoins(int newCoins) {
		if (TextMeshLevelCoins != null) 
		{
			TextMeshLevelCoins.text = "+ " + newCoins;
		}
	}

	void PlayCoinCountFinishEffects() {		
		// The coin pop mirrors the score pop, and TextMeshLevelCoins must be assigned here.
		_coinsOriginalFontSize = (int) TextMeshLevelCoins.fontSize;
		
		int from = _coinsOriginalFontSize;
		int to = _coinsOriginalFontSize * 2;
		//Increase font size
		DOTween.To(()=> from, x=> from = x, to, 0.2f).SetUpdate(true).OnUpdate(()=>UpdateCoinFontSize(from)).SetEase(Ease.OutBounce).OnComplete(()=>RestoreCoinFontSize());	
	}	

	void RestoreCoinFontSize() {
		int from = (int) TextMeshLevelCoins.fontSize;
		int to = _coinsOriginalFontSize;
		DOTween.To(()=> from, x=> from = x, to, 0.3f).SetUpdate(true).OnUpdate(()=>UpdateCoinFontSize(from)).SetEase(Ease.OutBounce);
	}

	void UpdateCoinFontSize(int fontSize) {
		if(TextMeshLevelCoins != null)
			TextMeshLevelCoins.fontSize = fontSize;
	}

	void UpdateStars(int starsCount) {
		Color transparent = GlobalDeclarations.WhiteClearColor;
		// For example, starsCount 2 gives white Star1 and Star2 and a hidden, transparent Star3;
		// Star1 is never hidden here and only turns transparent below 1.
		Star3.color = starsCount == 3 ? Color.white : transparent;
		Star2.color = starsCount >= 2 ? Color.white : transparent;
		Star1.color = starsCount >= 1 ? Color.white : transparent;
		Star3.gameObject.SetActive(starsCount == 3);
		Star2.gameObject.SetActive(starsCount >= 2);
	}

	public void OpenPanel() {
		if(PlaySounds)
			MusicManager.Instance.PlayMenuSwooshSound();

		// Clip 0 of the controller plays on layer 0 from its start; the inherited animator field
		// must be assigned.
		animator.Play(animator.runtimeAnimatorController.animationClips[0].name, 0, 0);

		if(LevelsMap.Instance != null)
			LevelsMap.Instance.MapCamera.IsScrollEnabled = false;
	}

	public void ClosePanel() {
		AnimationClip clip = animator.runtimeAnimatorController.animationClips[1];
		animator.Play(clip.name, 0, 0);
		
		if(PlaySounds)
			MusicManager.Instance.PlayMenuSwooshSound();

		if(LevelsMap.Instance != null)
			LevelsMap.Instance.MapCamera.SetScrollEnabled(1f, true);
		
		if(CloseDialogCallback != null)
			CloseDialogCallback(string.Empty);

		// The object is deactivated after half the closing clip's length, counted in real time.
		StartCoroutine(DisableIn(clip.length));
	}

	IEnumerator DisableIn(float delay) {
		yield return new WaitForSecondsRealtime(delay/2);
		this.gameObject.SetActive(false);
	}
}
