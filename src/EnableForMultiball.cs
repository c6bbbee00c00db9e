/*
 * Holds a static Instance and two lists used for multiball. DisableObjects deactivates the
 * configured objects. EnableObjects reactivates them and calls SetAllActive on each
 * FlipperVicinity that other code has added.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnableForMultiball : TrickBehaviour2D
{
    public static EnableForMultiball Instance;
    public List<GameObject> GameObjects;
    [HideInInspector]
    public List<FlipperVicinity> FlipperVicinities;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        if (GameObjects == null)
        {
            GameObjects = new List<GameObject>();
        }
        // Always reset to empty here, which drops any serialized entries.
        FlipperVicinities = new List<FlipperVicinity>();
    }

    public void DisableObjects()
    {
        for (int i = 0; i < GameObjects.Count; i++)
        {
            GameObjects[i].SetActive(false);
        }
    }

    public void EnableObjects()
    {
        for (int i = 0; i < GameObjects.Count; i++)
        {
            GameObjects[i].SetActive(true);
        }
        for (int i = 0; i < FlipperVicinities.Count; i++)
        {
            FlipperVicinities[i].SetAllActive();
        }
    }
}
