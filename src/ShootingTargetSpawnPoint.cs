/*
 * Replaces this marker at start with a shooting target at its pose under the same parent, then
 * removes itself.
 */
using UnityEngine;

public class ShootingTargetSpawnPoint : TrickBehaviour2D
{
    private void Start()
    {
        Instantiate(EnemyManager.Instance.ShootingTargetTemplate, transform.position, transform.rotation,
            transform.parent);

        Destroy(this.gameObject);
    }
}
