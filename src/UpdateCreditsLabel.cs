/*
 * Copies the credit amount into the attached label every frame.
 */
using UnityEngine;
using TMPro;
using System;

public class UpdateCreditsLabel : TrickBehaviour2D
{
    TextMeshProUGUI _creditsLabel;

    public override void Awake()
    {
        base.Awake();
        _creditsLabel = GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        try
        {
            // If this throws, the label keeps its previous text.
            _creditsLabel.text = InventoryManager.Instance.GetCreditsAmount().ToString();
        }
        catch (Exception)
        {

        }
    }

}
