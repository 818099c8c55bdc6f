using UnityEngine;

/// <summary>
/// A hit zone of an enemy (body or head), on an object tagged "Enemy" with a collider; a head
/// hit deals more damage and counts as a head shot.
/// </summary>
public class ColliderPoint : MonoBehaviour
{
    /// <summary>
    /// A head hit deals this many times the gun's damage.
    /// </summary>
    const float HeadHurtRate = 2f;

    public Enemy enemy;

    /// <summary>
    /// True on the head zone.
    /// </summary>
    public bool isHead;

    /// <summary>
    /// Hurts the enemy by the gun's damage, doubled on the head.
    /// </summary>
    public void EnemyHurt(float hurt)
    {
        if (isHead)
        {
            enemy.Hurt(hurt * HeadHurtRate, true);
        }
        else
        {
            enemy.Hurt(hurt);
        }
    }
}
