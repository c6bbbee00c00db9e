using UnityEngine;

public class MovingBoxSpawnPoint : TrickBehaviour2D
{
    public float BoxFrequency;
    public float BoxMoveTime;

    private Vector3 _boxStartPos;
    private Vector3 _boxEndPos;

    //Initializes all the variables
    public override void Awake()
    {
        base.Awake();

        // Requires child objects named StartPoint and EndPoint.
        _boxStartPos = transform.Find("StartPoint").transform.position;
        _boxEndPos = transform.Find("EndPoint").transform.position;

        // The first box comes after 5 seconds, then one every BoxFrequency seconds.
        InvokeRepeating("SpawnBox", 5, BoxFrequency);
    }

    private void SpawnBox()
    {
        //spawns the box to move
        var box = TrickPoolManager.Instance.GetBox();
        box.transform.position = _boxStartPos;

        var movingBox = box.transform.GetComponent<MovingBox>();

        //set the sprite of the new box before it moves
        movingBox.spriteRenderer.sprite = BoardStateManager.Instance.GetBoxSpriteByState();

        // Each box takes BoxMoveTime seconds to cross.
        movingBox.Move(_boxEndPos, BoxMoveTime);
    }
}
