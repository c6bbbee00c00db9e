/*
 * Punch-scales the object once, DelayStartSeconds after Start, through a MEC coroutine whose
 * handle goes into the inherited _coroutineHandles list.
 */
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class AppearWithPunch : TrickBehaviour2D
{

    public float PunchAmount;
    public float LerpDuration;
    public float DelayStartSeconds;

    void Start ()
    {
        _coroutineHandles.Add( Timing.RunCoroutine( _DelayStart( DelayStartSeconds ) ) );
    }

    IEnumerator<float> _DelayStart(float seconds)
    {
        yield return Timing.WaitForSeconds(DelayStartSeconds);
        PunchScale();
    }


    private void PunchScale()
    {
        // Uses four vibrations with 0.4 elasticity over LerpDuration seconds, and the scale
        // settles back to where it started.
        transform.DOPunchScale( Vector3.one * PunchAmount, LerpDuration, 4, 0.4f );
    }

}
