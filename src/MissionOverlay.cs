using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The on-screen goal banner: a text, an icon and a reward, shown for ShowDuration seconds. While it
/// shows, MissionSystem knows the goal is on screen.
/// </summary>
public class MissionOverlay : TrickBehaviour2D
{
	public static MissionOverlay Instance;

	[Tooltip("The banner, hidden until a goal is shown")]
	public GameObject Banner;
	public TextMeshProUGUI GoalLabel;
	public Image GoalIcon;
	public TextMeshProUGUI RewardLabel;
	[Tooltip("Icon of the level's own mission goal")]
	public Sprite MissionGoalIcon;
	[Tooltip("Seconds the banner stays up")]
	public float ShowDuration = 3f;

	// Counts the banners shown, so only the latest one hides it.
	private int _shownCount;

	public override void Awake()
	{
		base.Awake();
		Instance = this;

		if (Banner != null)
			Banner.SetActive(false);
	}

	/// <summary>
	/// After the delay (scaled time) shows the banner with that text, icon and reward. Without a text
	/// it shows the level's current mission goal (see CurrentGoalText) with MissionGoalIcon and no
	/// reward. A newer banner replaces the one showing.
	/// </summary>
	public void ShowCurrentGoal(float delay, string text = null, Sprite icon = null, string rewardText = null)
	{
		if (string.IsNullOrEmpty(text))
		{
			text = null;
			icon = MissionGoalIcon;
			rewardText = string.Empty;
		}

		StartCoroutine(ShowDelayed(delay, text, icon, rewardText));
	}

	IEnumerator ShowDelayed(float delay, string text, Sprite icon, string rewardText)
	{
		if (delay > 0)
			yield return new WaitForSeconds(delay);

		// The mission goal is read when it shows, so it is the goal of that moment.
		if (GoalLabel != null)
			GoalLabel.text = text ?? CurrentGoalText();

		if (GoalIcon != null)
		{
			GoalIcon.sprite = icon;
			GoalIcon.gameObject.SetActive(icon != null);
		}

		if (RewardLabel != null)
			RewardLabel.text = rewardText ?? string.Empty;

		if (Banner != null)
			Banner.SetActive(true);

		MissionSystem.SetGoalState(true);

		_shownCount++;
		int shown = _shownCount;

		yield return new WaitForSeconds(ShowDuration);

		if (shown != _shownCount)
			yield break;

		if (Banner != null)
			Banner.SetActive(false);

		MissionSystem.SetGoalState(false);
	}

	/// <summary>
	/// "CURRENT OBJECTIVE: " and the first objective not yet complete (the first one when all are);
	/// the generic goal when the level has no missions.
	/// </summary>
	private string CurrentGoalText()
	{
		GlobalDeclarations.MissionType[] missions = MissionSystem.Missions;
		if (missions == null || missions.Length == 0)
			return GlobalStrings.GenericGoalText;

		int current = 0;
		for (int i = 0; i < missions.Length; i++)
		{
			if (!MissionSystem.IsObjectiveComplete(i))
			{
				current = i;
				break;
			}
		}

		bool[] required = MissionSystem.RequiredObjectives;
		bool isRequired = required == null || current >= required.Length || required[current];

		return GlobalStrings.CurrentObjectiveText + MissionSystem.FormatMissionText(missions[current], isRequired);
	}
}
