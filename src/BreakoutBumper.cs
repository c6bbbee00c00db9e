/*
 * Registers each bumper with BoardStateManager at Start. Outside code can then slide its moving
 * piece left or right by a fixed step per call, clamped to two limit transforms. Each move lights
 * the matching arrow white and each release clears it, so callers pair MoveLeft with ReleaseLeft
 * and MoveRight with ReleaseRight.
 */
using MovementEffects;
using UnityEngine;

public class BreakoutBumper : TrickBehaviour2D
{
    public GameObject MovingPiece;
    public Transform LeftLimit;
    public Transform RightLimit;

    public SpriteRenderer LeftArrow;
    public SpriteRenderer RightArrow;

    private void Start()
    {
        BoardStateManager.Instance.BreakoutBumpers.Add(this);
    }

    public void MoveLeft()
    {
        MovingPiece.transform.Translate(Vector3.left * GlobalDeclarations.BreakoutBumperMovementPerFrame);
        // Overshoot is snapped back onto the limit. A piece 0.1 right of LeftLimit moved by a 0.3
        // step lands 0.2 past it, and its x is then set to the limit's x.
        if (MovingPiece.transform.position.x < LeftLimit.position.x)
        {
            Vector3 tempVector3 = MovingPiece.transform.position;
            tempVector3.x = LeftLimit.position.x;
            MovingPiece.transform.position = tempVector3;
        }
        LeftArrow.color = Color.white;
    }

    public void MoveRight()
    {
        MovingPiece.transform.Translate(Vector3.right * GlobalDeclarations.BreakoutBumperMovementPerFrame);
        if (MovingPiece.transform.position.x > RightLimit.position.x)
        {
            Vector3 tempVector3 = MovingPiece.transform.position;
            tempVector3.x = RightLimit.position.x;
            MovingPiece.transform.position = tempVector3;
        }
        RightArrow.color = Color.white;
    }
    public void ReleaseRight()
    {
        RightArrow.color = Color.clear;
    }

    public void ReleaseLeft()
    {
        LeftArrow.color = Color.clear;
    }
}
