/*
 * Spins the object about the z axis every frame by Speed degrees times the time scale, so pausing
 * stops it.
 */
using UnityEngine;

public class RotateGameObject : TrickBehaviour2D
{
    public bool CounterClockWise;
    public float Speed;
    private Vector3 _direction;

    private void Start()
    {
        _direction = Vector3.forward;

        if (CounterClockWise)
        {
            _direction = Vector3.back;
        }
    }

    private void Update()
    {
        transform.Rotate(_direction, Speed * Time.timeScale);
    }
}
