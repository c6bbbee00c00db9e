using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the mission-list pop-ups. Row i is the parent of _missionLabels[i] and holds a tick and
/// a fill; all three arrays are set in the inspector and must be as long as the longest mission
/// list.
/// </summary>
public abstract class BasePopUpMissions : TrickBehaviour2D
{
	[HideInInspector]
	public int CurrentLevel;

	[SerializeField]
	protected TextMeshProUGUI[] _missionLabels;
	[SerializeField]
	protected GameObject[] _missionTicks;
	[SerializeField]
	protected Image[] _missionFills;

	public abstract void SetMissionText();

	/// <summary>
	/// Hides every row.
	/// </summary>
	protected void DisableAllMissions()
	{
		for (int i = 0; i < _missionLabels.Length; i++)
		{
			_missionLabels[i].transform.parent.gameObject.SetActive(false);
		}
	}
}
