/*
 * A trigger that, when a BALL-tagged collider enters and multiball is off, replaces every
 * ProCamera2D target with the ball and/or CameraCenter at full influence.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class CameraTargetSetter : TrickBehaviour2D
{

    public bool FollowBall;
    public bool FollowCamera;
    public GameObject CameraCenter;

    private ProCamera2D _mainCamera;
    
    void Start ()
    {
        _mainCamera = Camera.main.GetComponent<ProCamera2D>();
    }


    void OnTriggerEnter2D( Collider2D collider )
    {
        if ( collider.gameObject.CompareTag( "BALL" ) && !BallGenerator2d.Instance.IsMultiBall)
        {
            // If neither FollowBall nor FollowCamera is set, the camera is left with no targets.
            _mainCamera.RemoveAllCameraTargets(0 );
            
            if ( FollowBall )
                _mainCamera.AddCameraTarget( collider.transform, 1, 1, 0, default(Vector2) );
            
            if ( FollowCamera )
                _mainCamera.AddCameraTarget( CameraCenter.transform, 1, 1, 0, default(Vector2) );
        }
    }
}
