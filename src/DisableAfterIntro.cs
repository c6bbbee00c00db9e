/*
 * Exposes the last instance to wake as Instance. DisableObjects destroys every listed object
 * rather than deactivating it, so this class cannot bring them back.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisableAfterIntro : TrickBehaviour2D
{
    public static DisableAfterIntro Instance;
    public List<GameObject> GameObjectsToDisable;
    public override void Awake()
    {
        base.Awake();
        Instance = this;

        // An empty list makes DisableObjects do nothing.
        if (GameObjectsToDisable == null)
        {
            GameObjectsToDisable = new List<GameObject>();
        }
    }

    public void DisableObjects()
    {
        for (int i = 0; i < GameObjectsToDisable.Count; i++)
        {
            Destroy(GameObjectsToDisable[i]);
        }
    }
}
