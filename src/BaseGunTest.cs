/*
 * A weapon driven by GunType2 that calls Shoot every frame with no UI check. Its automatic types
 * run RayCheckFire every frame without any button, so they shoot whenever the crosshair rests on
 * an Enemy, with a fixed 0.1 damage per hit. Sniper types work by press and release as their cases
 * show. There are no sounds, effects or UI updates, and reloads use fixed times: 1 s for the bolt
 * and 2 s for the clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseGunTest : MonoBehaviour
{
    //基础数据
    [Header("枪械属性")]
    public GunType2 gunType;
    public string gun_Name;
    [Header("弹夹数")]
    public int bulletNum;
    public int curBulletNum;
    [Header("射速：发/分钟")]
    public int fireRate = 700;
    [Header("射程")]
    public float fireDistance;


    // 开枪逻辑
    private float lastFireTime = -1;
    [Header("---------------------------------------------------------")]
    private bool fireing;
    private float fireWaitTime;
    public GunAim gunAim;
    private Ray fireRay;
    private RaycastHit fireHit;
    public bool notFire;
    private float notFireTimer;
    //游戏数值
    private float frontTime;    //准星动画时间
    private bool isButtonDown;
    public bool isReloading;    // 是否在换弹夹

    void Start()
    {
        fireWaitTime = 60f / fireRate;
        curBulletNum = bulletNum;

        frontTime = fireWaitTime < 0.3f ? fireWaitTime : 0.3f;
    }

    void Update()
    {
        Shoot();
    }

    /// <summary>
    /// Single hitscan shot for the sniper release, with no cooldown or ammo check of its own.
    /// </summary>
    private void CheckFire()
    {
        // 检测 1000 米以内是否有敌人
        fireRay = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
        if (Physics.Raycast(fireRay, out fireHit, 1000))
        {
            if (fireHit.collider.gameObject.CompareTag("Enemy"))
            {
                fireHit.transform.GetComponent<ColliderPoint>().EnemyHurt(0.1f);
            }
        }
    }

    /// <summary>
    /// 用射线来实现最终解决方案
    /// </summary>
    private void RayCheckFire()
    {
        // 检测 1000 米以内是否有敌人
        fireRay = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
        if (Physics.Raycast(fireRay, out fireHit, 1000))
        {
            if (fireHit.collider.gameObject.CompareTag("Enemy"))
            {
                ToolController.Instance.FrontColor(Color.red);
                // 如果检测到有别的物体
                if (curBulletNum > 0)
                {
                    fireing = true;
                    notFire = false;
                    notFireTimer = 0;

                    // At most one shot per fireWaitTime, e.g. last shot at 1.000 allows the next
                    // after about 1.086.
                    if (fireing && lastFireTime + fireWaitTime < Time.time)
                    {
                        lastFireTime = Time.time;

                        curBulletNum--;

                        // An Enemy-tagged collider without ColliderPoint takes no damage, though
                        // the round is still spent.
                        if (fireHit.transform.GetComponent<ColliderPoint>() != null)
                        {
                            fireHit.transform.GetComponent<ColliderPoint>().EnemyHurt(0.1f);
                        }

                        // 执行枪械属性
                        gunAim.ShotUp(fireWaitTime);

                        if (gunType != GunType2.SniperAutoRifle && gunType != GunType2.SniperRifle)
                        {
                            ToolController.Instance.FrontAim(frontTime);
                        }

                        // 调用检测换弹夹
                        CheckReloadClip();
                    }
                }
            }
            else
            {
                ToolController.Instance.FrontColor(Color.green);
                notFire = true;
            }
        }
        else
        {
            // When nothing is hit, only the crosshair colour changes and notFire keeps its
            // previous value.
            ToolController.Instance.FrontColor(Color.green);
        }

    }

    /// <summary>
    /// 开火
    /// </summary>
    public void Shoot()
    {
        switch (gunType)
        {

            case GunType2.AutoRifle:
            case GunType2.Pistol:

                // No mouse check: this runs every frame regardless of input.
                RayCheckFire();
                if (notFire && fireing)
                {
                    notFireTimer += Time.deltaTime;

                    if (notFireTimer > 0.3f)
                    {
                        fireing = false;
                        notFire = false;
                        notFireTimer = 0;
                    }
                }
                break;
            case GunType2.SniperRifle:
                if (Input.GetMouseButtonDown(0))
                {
                    isButtonDown = true;
                }

                if (Input.GetMouseButtonUp(0))
                {
                    // Release fires a single shot only if the press began on this weapon, no bolt
                    // cycle is running and ammo remains.
                    if (isButtonDown && !isReloading && curBulletNum > 0)
                    {
                        fireing = true;

                        curBulletNum--;

                        lastFireTime = Time.time;
                        CheckFire();

                        // 执行枪械属性
                        gunAim.ShotUp(fireWaitTime);

                        ToolController.Instance.CloseMirrorSight();

                        StartCoroutine(ReloadGunBullet());

                        CheckReloadClip();
                    }

                    isButtonDown = false;
                }

                if (isButtonDown && !isReloading && curBulletNum > 0)
                {
                    ToolController.Instance.OpenMirrorSight();
                }
                break;
            case GunType2.SniperAutoRifle:

                if (Input.GetMouseButtonDown(0))
                {
                    isButtonDown = true;
                    ToolController.Instance.FrontAim(frontTime);
                }

                if (Input.GetMouseButtonUp(0))
                {
                    isButtonDown = false;

                    ToolController.Instance.CloseMirrorSight(false);
                }

                // Held button fires through RayCheckFire; the grace countdown below runs whether
                // held or not.
                if (isButtonDown)
                {
                    RayCheckFire();
                }

                if (notFire && fireing)
                {
                    notFireTimer += Time.deltaTime;

                    if (notFireTimer > 0.3f)
                    {
                        fireing = false;
                        notFire = false;
                        notFireTimer = 0;
                    }
                }

                if (isButtonDown && curBulletNum > 0)
                {
                    ToolController.Instance.OpenMirrorSight();
                }
                break;
        }
    }

    /// <summary>
    /// 检测换弹夹
    /// </summary>
    private void CheckReloadClip()
    {
        // Empty clip closes any sniper scope and starts the 2 s refill.
        if (curBulletNum <= 0)
        {
            //自动填补子弹
            if (gunType == GunType2.SniperAutoRifle || gunType == GunType2.SniperRifle)
            {
                ToolController.Instance.CloseMirrorSight(false);
            }

            StartCoroutine(ReloadGunClip());
        }
    }

    /// <summary>
    /// Bolt cycle of a fixed 1 s, only when rounds remain after the shot.
    /// </summary>
    IEnumerator ReloadGunBullet()
    {
        if (curBulletNum > 0)
        {
            isReloading = true;

            yield return new WaitForSeconds(1);

            isReloading = false;
        }
    }

    /// <summary>
    /// 装弹夹
    /// </summary>
    /// <returns></returns>
    IEnumerator ReloadGunClip()
    {
        // Leaves isReloading untouched; firing paths already refuse while curBulletNum is 0, until
        // the refill here.
        yield return new WaitForSeconds(2);

        curBulletNum = bulletNum;
    }
}
