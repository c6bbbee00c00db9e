using UnityEngine;
using TMPro;

public class SetSelectMissionText : TrickBehaviour2D
{
    private void Start()
    {
        // Set once at Start. This needs a 3D TextMeshPro component, not a UI one.
        this.GetComponent<TextMeshPro>().text = GlobalStrings.TapToStartMission;
    }
    
    // Update is called once per frame
    void Update ()
    {
	
	}
}
