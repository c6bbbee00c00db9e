/*
 * Plain data holder grouping an angle, a percentage and a two-dimensional power vector.
 */
using UnityEngine;
using DG.Tweening;

public class FlipperSetting
{
    public float Angle;
    public float Percentage;
    public Vector2 Power;
}
