/*
 * Holds the inspector-assigned planet sprite sets behind a static Instance set in Awake.
 */
using UnityEngine;

public class PlanetManager : TrickBehaviour2D
{   
    public static PlanetManager Instance;

    // Planet Elements List:
    public Sprite[] Atmospheres;
    public Sprite[] SurfaceTextures;
    public Sprite[] PlanetSprites;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }
}
