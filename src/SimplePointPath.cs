/*
 * Moves a walker along a Catmull-Rom curve through the PathPoints transforms with DOTween. It can
 * start from a random point and close into an endless loop. Start places the inspector's
 * PathWalker, and the interface lets other code add walkers. MovementFinishedCallback fires when a
 * non-looping run completes. The shuffle and loop steps rebuild the point array in place.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using System.Linq;

public class SimplePointPath : TrickBehaviour2D, IFollowPath
{
    public Transform[] PathPoints;
    public bool Loop;
    public bool StartAtRandomPoint;
    public float PathDuration;
    public float PathStartDelay;

    public Action MovementFinishedCallback;
    public GameObject PathWalker;

    private void Start()
    {
        if (PathWalker != null)
        {
            // Passing false means the inspector-assigned walker never turns along the path.
            PutOnPath(PathWalker, false);
        }
    }

    bool IFollowPath.Loop
    {
        get { return Loop; }
        set { Loop = value; }
    }

    float IFollowPath.PathDuration
    {
        get { return PathDuration; }
        set { PathDuration = value; }
    }

    float IFollowPath.PathStartDelay
    {
        get { return PathStartDelay; }
        set { PathStartDelay = value; }
    }

    bool IFollowPath.StartAtRandomPoint
    {
        get { return StartAtRandomPoint; }
        set { StartAtRandomPoint = value; }
    }

    Action IFollowPath.MovementFinishedCallback
    {
        get { return MovementFinishedCallback; }
        set { MovementFinishedCallback = value; }
    }

    private void OnDrawGizmos()
    {
        iTween.DrawPath(PathPoints);
    }

    void IFollowPath.PutOnPath(GameObject pathWalker, bool orientToPath)
    {
        PutOnPath(pathWalker, orientToPath);
    }

    Vector3 IFollowPath.GetPathInitialPosition()
    {
        return PathPoints[0].transform.position;
    }

    Transform[] IFollowPath.GetPathPoints()
    {
        return PathPoints;
    }

    Vector3[] IFollowPath.GetPathPointsAsVector()
    {
        return GetPathPointsAsVectorInternal();
    }

    private void PutOnPath(GameObject pathWalker, bool orientToPath)
    {
        // Rotating comes before closing, so the loop returns to the new first point; each call
        // rewrites PathPoints, and a second walker adds another closing point.
        if (StartAtRandomPoint)
        {
            ShufflePath();
        }

        if (Loop)
        {
            CloseLoop();
        }

        StartCoroutine(FollowPathIn(PathStartDelay, pathWalker, orientToPath));
    }

    public IEnumerator FollowPathIn(float seconds, GameObject walker, bool orientToPath)
    {
        yield return new WaitForSeconds(seconds);

        // Checked after the wait because the walker can be destroyed during the delay.
        if (walker != null)
        {
            walker.transform.position = PathPoints[0].transform.position;
        }

        if (walker != null)
        {
            try
            {
                // PathMode.Ignore, resolution 7, with a red gizmo color.
                var pathTween = walker.transform.DOPath(GetPathPointsAsVectorInternal(), PathDuration, PathType.CatmullRom, PathMode.Ignore, 7, Color.red);
                // The walker turns to face along the path only when asked to.
                if (orientToPath)
                {
                    pathTween.SetLookAt(0.01f);
                }
                pathTween.SetEase(Ease.Linear)
                    .SetLoops(Loop ? -1 : 1)
                    .OnComplete(NotifyObservers)
                    .SetId(walker.GetInstanceID() + "move");
            }
            catch (Exception)
            {
            }
        }
    }

    public void ShufflePath()
    {
        // Rotates rather than shuffles: with slice 1, [A,B,C,D] becomes [B,C,D,A].
        int slicePoint = UnityEngine.Random.Range(0, PathPoints.Length);

        var part1 = PathPoints.Take(slicePoint);
        var part2 = PathPoints.Skip(slicePoint).Take(PathPoints.Length - slicePoint);

        PathPoints = part2.Concat(part1).ToArray();
    }

    public void CloseLoop()
    {
        // Appends the first point again: [A,B,C] becomes [A,B,C,A].
        PathPoints = PathPoints.Take(PathPoints.Length).Concat(PathPoints.Take(1)).ToArray();
    }

    private void NotifyObservers()
    {
        if (MovementFinishedCallback != null)
        {
            MovementFinishedCallback();
        }
    }

    private Vector3[] GetPathPointsAsVectorInternal()
    {
        var points = new Vector3[PathPoints.Count()];

        for (var i = 0; i < PathPoints.Count(); i++)
        {
            points[i] = PathPoints[i].position;
        }

        return points;
    }
}
