/*
 * Holds the inspector-assigned ball, block and damage sprites behind a static Instance that Awake
 * sets.
 */
using UnityEngine;

public class PrefabManager : TrickBehaviour2D
{   
    public static PrefabManager Instance;

    // Misc sprites:
    [Header("Miscellaneous:")]
    public Sprite[] RockDamageSprites;

    // Colored ball sprites.
    [Header("Ball Textures:")]
    public Sprite[] NormalBallTextures;
    public Sprite FireBallTexture;
    public Sprite IceBallTexture;
    public Sprite SonicBallTexture;
    public Sprite HolyBallTexture;

    // Block sprites:
    [Tooltip("Index matches block Life")]
    [Header("Interactive Blocks:")]
    public Sprite[] BlockSprites;
    /// <summary>
    /// Each damage array is indexed by the block's remaining Life, so it needs an entry for every
    /// Life value a block can have.
    /// </summary>
    [Tooltip("Index matches block Life")]
    public Sprite[] BlockDamageSprites;
    [Tooltip("Index matches block Life")]
    public Sprite[] IceDamageSprites;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }
}
