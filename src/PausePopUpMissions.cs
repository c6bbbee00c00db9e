/// <summary>
/// Refreshes the pause pop-up's mission rows from the static MissionSystem state, showing either
/// one row per objective or a single generic goal row, depending on the victory type.
/// </summary>
public class PausePopUpMissions : BasePopUpMissions
{
    public override void SetMissionText()
    {
        if (MissionSystem.Missions == null)
        {
            return;
        }

        // This runs before any row is turned on, so the switch below only has to enable the rows
        // it fills.
        DisableAllMissions();

        switch (MissionSystem.VictoryType)
        {
            case GlobalDeclarations.VictoryType.Missions:
                {
                    // Index i addresses the label, tick and fill arrays in step with Missions, so
                    // those arrays need at least Missions.Length entries.
                    for (int i = 0; i < MissionSystem.Missions.Length; i++)
                    {
                        _missionLabels[i].transform.parent.gameObject.SetActive(true);
                        _missionLabels[i].text = MissionSystem.FormatMissionText(MissionSystem.Missions[i], MissionSystem.RequiredObjectives[i]);
                        _missionTicks[i].SetActive(MissionSystem.IsObjectiveComplete(i));
                        _missionFills[i].fillAmount = MissionSystem.ObjectiveCompletion(i);
                        // The fill's animator runs only once the objective is complete, while the
                        // Image is forced on whatever the state.
                        var animatorEnabler = _missionFills[i].gameObject.GetComponent<AnimatorEnabler>();
                        if (animatorEnabler != null)
                        {
                            animatorEnabler.enabled = MissionSystem.IsObjectiveComplete(i);
                            _missionFills[i].GetComponent<UnityEngine.UI.Image>().enabled = true;
                        }
                    }
                }
                break;
            default:
                {
                    // Other victory types use only the row at index 1, with its fill showing the
                    // share of enemies defeated.
                    _missionLabels[1].transform.parent.gameObject.SetActive(true);
                    _missionLabels[1].text = GlobalStrings.GenericGoalText;
                    _missionTicks[1].SetActive(MissionSystem.IsMissionAccomplished());
                    _missionFills[1].fillAmount = MissionSystem.PercentageOfEnemiesDefeated();
                }
                break;
        }
    }
}
