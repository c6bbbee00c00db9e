/*
 * Fills one segment of the map path up to the highest unlocked level, then starts a glow animation
 * on it. Start reads the shared MaxUnlockedLevel, SetPathState picks the fill, and FillGradually
 * animates the full and glow images together after a delay, playing sounds as it goes.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI;

public class PathPiece : TrickBehaviour2D
{
	public Image FullPath;
	public Image EmptyPath;
	public Image PathGlow;
	
	public int LevelStart;
	public int LevelEnd;
	public float[] FillAmountPerLevel;
	
	static bool _initialized = false;
	public static int MaxUnlockedLevel;
	
	void Start () 
    {
		MaxUnlockedLevel = LevelsMap.GetMaxUnlockedLevel();			
		SetPathState();
		// StartPathGlow waits two seconds before touching the animator, so assigning it after
		// SetPathState is still in time.
		animator = PathGlow.GetComponent<Animator>();
		animator.enabled = false;
		PathGlow.color = new Color(1,1,1,0.3f);
    }
	
	private void SetPathState()
	{	
		if (MaxUnlockedLevel < LevelStart)
		{			
			FullPath.fillAmount = 0;
			PathGlow.fillAmount = 0;
		}
		else if (LevelEnd < MaxUnlockedLevel)
		{
			// The unlocked level is just past this segment: animate from its last stored fill to
			// full.
			if (MaxUnlockedLevel == LevelEnd + 1)
			{				
				int localLevel = LevelEnd - LevelStart;	
				StartCoroutine(FillGradually(FillAmountPerLevel[localLevel], 1));
				
			}
			else
			{
				FullPath.fillAmount = 1;
				PathGlow.fillAmount = 1;
			}
		}
		else
		{		
			// Inside the segment: with LevelStart 5 and MaxUnlockedLevel 7, localLevel is 2 and
			// the fill animates from FillAmountPerLevel[1] to FillAmountPerLevel[2].
			int localLevel = MaxUnlockedLevel - LevelStart;
			float start = 0;
			float end = FillAmountPerLevel[localLevel];
			
			if (localLevel > 0)
			{
				start = FillAmountPerLevel[localLevel - 1];
			}			
							
			StartCoroutine(FillGradually(start, end));
		}
		
		StartCoroutine(StartPathGlow());
	}
	
	private IEnumerator FillGradually(float start, float end)
	{
		FullPath.fillAmount = start;
		PathGlow.fillAmount = start;
		yield return new WaitForSeconds(GlobalDeclarations.MapPathDelay);
		MusicManager.Instance.PlayPathProgress();		
		PathGlow.DOFillAmount(end, GlobalDeclarations.MapPathDuration);
		FullPath.DOFillAmount(end, GlobalDeclarations.MapPathDuration).OnComplete(LevelReached);
	}
	
	private void LevelReached()
	{
		MusicManager.Instance.PlayLevelReached();
	}
	
	private IEnumerator StartPathGlow()
	{
		yield return new WaitForSeconds(2.0f);
		animator.enabled = true;
		animator.Play(animator.runtimeAnimatorController.animationClips[0].name, 0, 0);
	}
}
