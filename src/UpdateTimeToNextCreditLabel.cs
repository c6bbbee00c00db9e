using UnityEngine;
using UnityEngine.UI;

public class UpdateTimeToNextCreditLabel : TrickBehaviour2D
{
    public Text  NextCreditLabel;

	// Update is called once per frame
	void Update ()
    {
        // Copies the already formatted string every frame. All formatting is done by
        // MapHudController.
        NextCreditLabel.text = MapHudController.TimeToNextCredit;
	}
}
