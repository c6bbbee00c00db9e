/*
 * Shows or hides BlinkingObject with separate on and off times. Each enable restarts from
 * InitialState, and chained one-shot Invoke calls drive the toggling.
 */
using UnityEngine;

public class BlinkAsymmetric : TrickBehaviour2D
{
    public float BlinkDurationOn;
    public float BlinkDurationOff;
    public GameObject BlinkingObject;
    public bool InitialState;
    
    private bool _state;

    public override void Awake()
    {
        base.Awake();
        _state = true;
    }

    private void OnEnable ()
    {
        CancelInvoke( "DoBlink" );
        BlinkingObject.SetActive( InitialState );
        _state = InitialState;

        // A shown object waits BlinkDurationOff before toggling, and a hidden one waits
        // BlinkDurationOn. For example, InitialState true with Off = 2 keeps the object visible
        // for 2 s.
        float nextBlinkIn = _state ? BlinkDurationOff : BlinkDurationOn;
        Invoke("DoBlink", nextBlinkIn );
    }

    private void OnDisable()
    {
        CancelInvoke( "DoBlink" );
    }

    private void DoBlink()
    {
        _state = !_state;
        BlinkingObject.SetActive( _state );

        float nextBlinkIn = _state ? BlinkDurationOff : BlinkDurationOn;
        // Each call schedules the next one, so the chain runs until OnDisable cancels it.
        Invoke("DoBlink",  nextBlinkIn);
    }	

}
