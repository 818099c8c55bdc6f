/*
 * A physics projectile that BulletInit places, launches and schedules for destruction after 10
 * seconds. While it flies, FixedUpdate holds its speed at the launch magnitude and spins it about
 * its local forward axis. The first collision either hurts every distinct Enemy within
 * boomHurtRadius (when isCreateEffect is set) or hurts only the enemy whose collider was struck,
 * and then destroys the bullet.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseBullet : MonoBehaviour
{
    private Vector3 angle;
    private Vector3 speed;
    private float speedValue;
    private float hurt;
    private Rigidbody rigid;

    [Header("是否生成特效")]
    public bool isCreateEffect;
    [Header("特效预制体")]
    public GameObject effectObj;

    public float boomHurtRadius;
    private Collider[] boomColliders;

    private List<Enemy> enemysList = new List<Enemy>();
    private bool isBoom;

    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        // Only the direction is left to physics: after a bounce or drag the velocity is rescaled
        // to speedValue, e.g. launch speed (3,0,4) keeps magnitude 5.
        rigid.velocity = rigid.velocity.normalized * speedValue;
        transform.Rotate(Vector3.forward, Time.deltaTime * 500, Space.Self);

    }

    public void BulletInit(Vector3 angle, Vector3 position, Vector3 speed, float hurt)
    {
        // Fetches the Rigidbody here too, in case BulletInit runs before Awake has.
        if (rigid == null)
        {
            rigid = GetComponent<Rigidbody>();
        }

        this.angle = angle; this.speed = speed; this.hurt = hurt;
        speedValue = speed.magnitude;
        transform.eulerAngles = angle;
        transform.position = position;
        rigid.velocity = speed;
        Destroy(gameObject,10);
    }
    void OnCollisionEnter(Collision collision)
    {
        // Destroy only takes effect at the end of the frame, so further contacts could arrive
        // first; isBoom limits damage to the first one.
        if (isBoom) return;

        isBoom = true;

        if (isCreateEffect)
        {
            Instantiate(effectObj, transform.position, Quaternion.identity);

            boomColliders = Physics.OverlapSphere(transform.position, boomHurtRadius);
            for (int i = 0; i < boomColliders.Length; i++)
            {
                if (boomColliders[i].gameObject.CompareTag("Enemy"))
                {
                    // Several colliders can point to the same Enemy through ColliderPoint, so the
                    // list keeps each enemy once and each is hurt exactly once per blast.
                    Enemy enemy = boomColliders[i].transform.GetComponent<ColliderPoint>().enemy;

                    if (!enemysList.Contains(enemy))
                    {
                        enemysList.Add(enemy);
                    }
                }
            }
            Debug.Log("--------："+enemysList.Count);
            for (int i = 0; i < enemysList.Count; i++)
            {
                enemysList[i].Hurt(hurt);
            }
        }
        else
        {
            if (collision.collider.gameObject.CompareTag("Enemy"))
            {
                // Without the blast effect, only the collider actually struck passes the damage
                // on.
                collision.collider.transform.GetComponent<ColliderPoint>().EnemyHurt(hurt);
            }
        }

        Destroy(gameObject);
    }
}
