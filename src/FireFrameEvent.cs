/*
 * When Fire runs and the player is alive, takes an enemy bullet from the pool, places it at this
 * object's pose and flies it to a random hit point on the player, then returns it to the pool.
 */
using UnityEngine;
using DG.Tweening;

public class FireFrameEvent : MonoBehaviour
{
    public void Fire()
    {
        if (!GameLevelController.Instance.playerControl.alive)
        {
            return;
        }

        SoundControl.Instance.PlaySound("AKM", 1f);
        GameObject enemyBullet = PoolManagerUtils.PopPrefab(PoolManagerUtils.PoolKey.EnemyBullet);
        enemyBullet.transform.SetParent(null);
        enemyBullet.transform.position = transform.position;
        enemyBullet.transform.rotation = transform.rotation;

        enemyBullet.GetComponentInChildren<ParticleSystem>().Play();
        
        var targetPoint = GameLevelController.Instance.playerControl.GetRandomHitPoint();
        enemyBullet.transform.LookAt(targetPoint);
        // The flight takes 0.2 s toward the target position read at this moment.
        enemyBullet.transform.DOMove(targetPoint.transform.position, 0.2f)
            .OnComplete(() =>
            {
                PoolManagerUtils.PushPrefab(PoolManagerUtils.PoolKey.EnemyBullet, enemyBullet);
            });

    }
}
