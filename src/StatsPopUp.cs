/*
 * Refreshes the stats pop-up each time it is enabled, reading the high score, the general totals
 * and the per-mission counts from PinballCadetMissionManager and writing each as text into its
 * label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StatsPopUp : TrickBehaviour2D
{

    public TextMeshProUGUI HighScoreLabel;

    [Header("GENERAL STATS")]
    public Text TotalEnergyLabel;
    public Text TotalStarsLabel;
    public Text TotalTargetsLabel;
    public Text TotalSeatsLabel;
    public Text TotalBoxesLabel;
    public Text TotalPointsLabel;
    public Text BestScoreWithoutContinues;

    [Header("MISSION STATS")]
    public Text EnergyMissionsLabel;
    public Text StarsMissionsLabel;
    public Text TargetsMissionsLabel;
    public Text TheaterMissionsLabel;
    public Text MultiballMissionsLabel;
    public Text PointsMissionsLabel;
    public Text LettersMissionsLabel;
    public Text WormMissionsLabel;
    public Text SecretMissionsLabel;

    void OnEnable()
    {
        // Appending an empty string converts each value to text, and the high score shown here is
        // the one without continues.
        HighScoreLabel.text = PinballCadetMissionManager.GetHighScoreWithoutContinues()+"";

        // Values are read fresh from the manager on every enable, so the pop-up shows current
        // numbers whenever it opens.
        TotalEnergyLabel.text = PinballCadetMissionManager.GetTotalEnergy()+"";
        TotalStarsLabel.text = PinballCadetMissionManager.GetTotalStars()+"";
        TotalTargetsLabel.text = PinballCadetMissionManager.GetTotalTargets()+"";
        TotalSeatsLabel.text = PinballCadetMissionManager.GetTotalSeats()+"";
        TotalBoxesLabel.text = PinballCadetMissionManager.GetTotalBoxes()+"";
        TotalPointsLabel.text = PinballCadetMissionManager.GetTotalPoints()+"";

        // Mission counts fill the MISSION STATS labels, with one getter per mission kind.
        EnergyMissionsLabel.text = PinballCadetMissionManager.GetCollectEnergy()+"";
        StarsMissionsLabel.text = PinballCadetMissionManager.GetCollectStars()+"";
        TargetsMissionsLabel.text = PinballCadetMissionManager.GetHitTargets()+"";
        TheaterMissionsLabel.text = PinballCadetMissionManager.GetClearTheater()+"";
        MultiballMissionsLabel.text = PinballCadetMissionManager.GetActivateMultiball()+"";
        PointsMissionsLabel.text = PinballCadetMissionManager.GetPoints()+"";
        LettersMissionsLabel.text = PinballCadetMissionManager.GetActivateLetters()+"";
        WormMissionsLabel.text = PinballCadetMissionManager.GetDefeatWorm()+"";
        SecretMissionsLabel.text = PinballCadetMissionManager.GetSecretMission()+"";
    }
}
