/*
 * Steps enemies around fixed slots, one BaseEnemy per slot. After PathStartDelay, every
 * DelayBetweenMoves seconds each live enemy moves to the next slot, wrapping from the last to the
 * first, with a one-second elastic tween. PutOnPath fills slots in order at first, then reuses
 * slots whose occupant is gone or dying.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using System.Linq;

public class SquarePath : TrickBehaviour2D, IFollowPath
{
    public Transform[] PathPoints;
    public bool Loop;
    public bool StartAtRandomPoint;
    public float PathDuration;
    public float PathStartDelay;
    public float DelayBetweenMoves;
    public GlobalDeclarations.HorizontalDirection MoveDirection;

    public Action MovementFinishedCallback;
    private BaseEnemy[] _pathWalkersPositions;
    private int _currentPosition;
    private bool _enableMovement;
    private float _timeSinceLastMove;

    public override void Awake()
    {
        base.Awake();
        _currentPosition = 0;
        _enableMovement = false;
        // Starting the timer at the delay makes the first step happen on the first frame after
        // movement is enabled.
        _timeSinceLastMove = DelayBetweenMoves;
        // One slot per path point, in the same order as PathPoints.
        _pathWalkersPositions = new BaseEnemy[PathPoints.Count()];
        StartCoroutine(FollowPathIn(PathStartDelay));
    }

    private void Update()
    {
        if (!_enableMovement)
        {
            return;
        }

        _timeSinceLastMove += Time.deltaTime;

        if (_timeSinceLastMove < DelayBetweenMoves)
        {
            return;
        }

        _timeSinceLastMove = 0;

        // A fresh array collects the new slots, so no enemy moves twice in one step and dead or
        // dying enemies drop out; with three slots, enemies in 0 and 2 move to 1 and 0.
        BaseEnemy[] tempPositionArray = new BaseEnemy[PathPoints.Count()];

        for (int i = 0; i < PathPoints.Count(); i++)
        {
            BaseEnemy currentElement = _pathWalkersPositions[i];

            if (currentElement != null && !currentElement.Dying())
            {
                int newIndex = i + 1 >= PathPoints.Count() ? 0 : i + 1;
                Vector3 newPosition = PathPoints[newIndex].transform.position;
                tempPositionArray[newIndex] = currentElement;

                // One-second move without snapping.
                currentElement.transform.DOMove(newPosition, 1, false).SetEase(Ease.InOutElastic);
            }
        }

        _pathWalkersPositions = tempPositionArray;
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
    }

    void IFollowPath.PutOnPath(GameObject pathWalker, bool orientToPath)
    {
        // orientToPath has no effect on this path.
        PutOnPath(pathWalker);
    }

    Transform[] IFollowPath.GetPathPoints()
    {
        return PathPoints;
    }

    Vector3[] IFollowPath.GetPathPointsAsVector()
    {
        return PathPoints.Select(t => t.position).ToArray();
    }

    /// <summary>
    /// The point of the slot that PutOnPath fills next; the first point when every slot is busy.
    /// </summary>
    Vector3 IFollowPath.GetPathInitialPosition()
    {
        // When no slot is free, FindIndex returns -1, which Max turns into 0.
        int slot = _currentPosition < PathPoints.Count() ? _currentPosition : Array.FindIndex(_pathWalkersPositions, w => w == null || w.Dying());
        return PathPoints[Mathf.Max(slot, 0)].transform.position;
    }

    private void PutOnPath(GameObject pathWalker)
    {
        // Slots 0, 1, 2 and so on are filled in order first. After that, the first empty or dying
        // slot is reused, and if none is free the walker is not recorded.
        if (_currentPosition < PathPoints.Count())
        {
            _pathWalkersPositions[_currentPosition] = pathWalker.GetComponent<BaseEnemy>();
            _pathWalkersPositions[_currentPosition].SetInitialPosition(PathPoints[_currentPosition].transform.position);
            _currentPosition++;
        }
        else
        {
            for (int i = 0; i < PathPoints.Count(); i++)
            {
                if (_pathWalkersPositions[i] == null || _pathWalkersPositions[i].Dying())
                {
                    _pathWalkersPositions[i] = pathWalker.GetComponent<BaseEnemy>();
                    _pathWalkersPositions[i].SetInitialPosition(PathPoints[i].transform.position);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Update leaves enemies still until this coroutine, started in Awake, finishes its wait.
    /// </summary>
    public IEnumerator FollowPathIn(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        _enableMovement = true;
    }
}
