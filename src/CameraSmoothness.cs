/*
 * While the static FreezeCameraMovement flag is set, LateUpdate snaps this transform back to last
 * frame's position, undoing any earlier movement in that frame.
 */
using UnityEngine;

public class CameraSmoothness : TrickBehaviour2D
{
    public static bool FreezeCameraMovement = false;
    
    private Vector3 _lastRecordedPosition;

    void Start ()
    {
        _lastRecordedPosition = transform.position;
    }

    private void LateUpdate()
    {
        if ( FreezeCameraMovement )
        {
            transform.position = _lastRecordedPosition;
        }
        _lastRecordedPosition = transform.position;
    }
}
