/*
 * Fills three leaderboard rows with fixed names and scores whenever the list is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreList : TrickBehaviour2D {

    public GameObject FirstScore;
    public GameObject SecondScore;
    public GameObject ThirdScore;

    void OnEnable()
    {
        SetScoreList();
    }

    public void SetScoreList()
    {
        SetIndividualScore(4500, "Nova", FirstScore);
        SetIndividualScore(4300, "Orion", SecondScore);
        SetIndividualScore(200, "Vega", ThirdScore);
    }

    void SetIndividualScore(int score, string name, GameObject go)
    {
        Transform nameTransform = go.transform.Find("Name");
        Transform scoreTransform = go.transform.Find("Score");

        nameTransform.GetComponent<Text>().text = name;
        string scoreString = score.ToString();

        // Digits fill right to left: slot 1 holds the last digit and missing slots show 0, so 4500
        // gives slots 1 to 7 as 0,0,5,4,0,0,0, and digits beyond seven are not shown.
        for (int i = 1; i <= 7; i++)
        {
            Text slotText = scoreTransform.transform.Find(string.Format("PointsSlot ({0})", i)).transform.Find("Value").gameObject.GetComponent<Text>();
            slotText.text = i <= scoreString.Length ? scoreString[scoreString.Length - i].ToString() : "0";
        }
    }
}
