/*
 * Ping-pongs the sprite's color between MinColor and MaxColor, starting one tween per LerpDuration
 * interval.
 */
using DG.Tweening;
using UnityEngine;

public class AlphaLerp : TrickBehaviour2D
{
    public float LerpDuration;
    public Color MinColor;
    public Color MaxColor;
    
    private bool _toMin;

    void Start ()
    {
        _toMin = true;
        // The repeat interval equals the tween length, so each tween ends as the next begins, with
        // the first one starting immediately.
        InvokeRepeating( "DoLerp", 0, LerpDuration );
    }

    private void DoLerp()
    {
        Color lerpTarget = _toMin ? MinColor : MaxColor;
        _toMin = !_toMin;
        spriteRenderer.DOColor( lerpTarget , LerpDuration );
    }
}
