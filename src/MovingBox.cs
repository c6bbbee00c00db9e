/*
 * Moves a pooled box toward a point with a DOTween tween and returns it to the pool when it
 * arrives or when a ball hits it first. A ball hit adds to the mission's box count, places
 * sparkles and shards colored by board state at the contact point, plays a sound scaled by impact
 * speed, and awards a multiplied score.
 */
using DG.Tweening;
using UnityEngine;

public class MovingBox : TrickBehaviour2D
{
    public void Move(Vector3 to, float duration)
    {
        // The tween's completion callback returns the box to the pool when it reaches the target
        // untouched.
        transform.DOMove(to, duration).OnComplete(ArrivedToPosition);
    }

    private void ArrivedToPosition()
    {
        TrickPoolManager.Instance.DespawnPooledObject(transform);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        //if the box collides, add the score, despawn the box and play an "explosion"
        if (collision.gameObject.CompareTag("BALL"))
        {
            DoCollision(collision);
        }
    }

    private void DoCollision(Collision2D collision)
    {
        var contactPoint = collision.contacts[0];

        PinballCadetMissionManager.IncreaseTotalBoxes();

        var sparkles = TrickPoolManager.Instance.GetLaserImpactSparkles();

        sparkles.transform.rotation = Quaternion.FromToRotation(Vector3.left, contactPoint.normal);
        sparkles.transform.position = contactPoint.point;
        // The argument grows with impact speed: 0.4 at rest, 0.7 at relative speed 20 and 1.0 at
        // 40, rising further past that.
        MusicManager.Instance.PlayBorderLaserHit(0.4f + 0.6f * (collision.relativeVelocity.magnitude / 40));
        ScoreManager.Instance.SaveAndShowScore(ScoreManager.ApplyMultipliers(GlobalDeclarations.BaseEnemyScore),
            transform.position, 0.2f, transform);

        GameObject shards = null;

        // Any state other than the four listed falls back to green shards.
        switch (BoardStateManager.Instance.GetBaseState())
        {
            case GlobalDeclarations.ObjectStates.Green:
                shards = TrickPoolManager.Instance.GetGreenShards();
                break;
            case GlobalDeclarations.ObjectStates.Yellow:
                shards = TrickPoolManager.Instance.GetYellowShards();
                break;
            case GlobalDeclarations.ObjectStates.Red:
                shards = TrickPoolManager.Instance.GetRedShards();
                break;
            case GlobalDeclarations.ObjectStates.Blue:
                shards = TrickPoolManager.Instance.GetBlueShards();
                break;
            default:
                shards = TrickPoolManager.Instance.GetGreenShards();
                break;
        }

        shards.transform.position = contactPoint.point;
        shards.transform.rotation = Quaternion.FromToRotation(Vector3.left, (Vector3)contactPoint.point - transform.position);

        // Killing the move tween first keeps its OnComplete from despawning this box a second
        // time.
        transform.DOKill();
        TrickPoolManager.Instance.DespawnPooledObject(transform);
    }

    /// <summary>
    /// Maps a speed to a tier: above 30 gives 2, above 15 gives 1, otherwise 0; 20 yields 1.
    /// </summary>
    private int GetIndexByMagnitude(float magnitude)
    {
        var toReturn = 0;

        if (magnitude > 30)
        {
            toReturn = 2;
        }
        else if (magnitude > 15)
        {
            toReturn = 1;
        }

        return toReturn;
    }
}
