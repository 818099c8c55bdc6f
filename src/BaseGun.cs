/*
 * Runs one player weapon every frame. Update skips only a frame whose press lands on UI, and
 * otherwise Shoot picks behaviour by gunType. Automatic types and the snipers' held mode call
 * RayCheckFire, which casts from the main camera forward up to 1000 units and tints the crosshair.
 * It arms fireing on a live enemy and fires at most once per fireWaitTime, either as instant
 * hitscan damage or as a spawned BaseBullet for launchers. The fireing, notFire and notFireTimer
 * flags let fire continue for 0.3 s after the target is lost. isReloading, held by the
 * ReloadGunBullet and ReloadGunClip coroutines, blocks shots, an empty clip starts a clip reload
 * on its own, and GunInit sets the per-hit damage from type and level tables.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class BaseGun : MonoBehaviour
{
    //基础数据
    [Header("枪械属性")]
    public GunType gunType;
    public string gun_Name;
    [Header("弹夹数")]
    public int bulletNum;
    /// <summary>
    /// Rounds left in the clip; each shot takes one, and ReloadGunClip sets it back to bulletNum.
    /// </summary>
    public int curBulletNum;
    [Header("射速：发/分钟")]
    public int fireRate;
    [Header("射程")]
    public float fireDistance;
    [Header("换弹夹时间")]
    public float reloadClipTime;
    [Header("狙击枪换弹时间")]
    public float reloadBulletTime;

    // 子弹/炮弹
    [Header("子弹/炮弹")]
    public GameObject bulletPrefab;
    [Header("子弹/炮弹 节点")]
    public Transform bulletPoint;
    [Header("是否生成子弹/炮弹")]
    public bool enable_CreateBullet;

    // 音频
    [Header("开枪音效")]
    public string shootAudio = "Mini Uzi";
    [Header("换弹夹音效")]
    public string reloadClipAudio;
    [Header("换子弹音效(狙击枪)")]
    public string reloadBulletAudio;

    [Header("枪口位置")]
    public Transform firePosTrans;

    // 开枪逻辑
    private float lastFireTime = -1;
    [Header("---------------------------------------------------------")]
    public bool fireing;
    private float fireWaitTime;
    public GunAim gunAim;
    private Ray fireRay;
    private RaycastHit fireHit;
    /// <summary>
    /// Remembers whether this frame's ray hit an enemy, so hitscan shots fired during the grace
    /// period after the crosshair slides off deal no damage.
    /// </summary>
    private bool isRayEnemy;
    public bool notFire;
    private float notFireTimer;

    //游戏数值
    private float frontTime;    //准星动画时间
    private bool isButtonDown;
    public bool isReloading;    // 是否在换弹夹

    float baseHurt = 0.35f;
    /// <summary>
    /// Per-hit damage handed to ColliderPoint and BaseBullet; holds the initial value until GunInit
    /// recomputes it from baseHurt.
    /// </summary>
    float hurt = 0.35f;

    void Start()
    {
        fireWaitTime = 60f / fireRate;
        curBulletNum = bulletNum;
        
        // Crosshair animation length is the shot interval capped at 0.3 s, e.g. 0.1 at 600 rpm,
        // but 0.3 at 100 rpm (interval 0.6).
        frontTime = fireWaitTime < 0.3f ? fireWaitTime : 0.3f;
    }

    private void OnEnable()
    {
    }

    void Update()
    {
        // Only the frame of the press is skipped; later frames of the same hold still reach Shoot.
        if (Input.GetMouseButtonDown(0) && IsPointInUI())
        {
            return;
        }

        Shoot();
    }

    /// <summary>
    /// Single hitscan shot used on sniper release, with no cooldown, crosshair tint or ammo check
    /// of its own.
    /// </summary>
    private void CheckFire()
    {
        // 检测 1000 米以内是否有敌人
        fireRay = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
        if (Physics.Raycast(fireRay, out fireHit, 1000))
        {
            if (fireHit.collider.gameObject.CompareTag("Enemy"))
            {
                fireHit.transform.GetComponent<ColliderPoint>().EnemyHurt(hurt);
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
        // The hit is kept in fireHit because the firing step below and ShootEffect aim at
        // fireHit.point.
        if (Physics.Raycast(fireRay, out fireHit, 1000))
        {
            if (fireHit.collider.gameObject.CompareTag("Enemy"))
            {
                ToolController.Instance.FrontColor(Color.red);

                isRayEnemy = true;
                // 如果检测到有别的物体
                if (curBulletNum > 0 && fireHit.transform.GetComponent<ColliderPoint>().enemy.HP > 0)
                {
                    fireing = true;
                    notFire = false;
                    notFireTimer = 0;
                }
            }
            else
            {
                ToolController.Instance.FrontColor(Color.green);
                isRayEnemy = false;
                // Starts the grace countdown that Shoot advances; fireing stays on until it runs
                // out.
                notFire = true;
            }
        }
        else
        {
            ToolController.Instance.FrontColor(Color.green);
            isRayEnemy = false;
            notFire = true;
            // Nothing hit: aim at the ray's far end, not at the world origin.
            fireHit.point = fireRay.origin + fireRay.direction * 1000;
        }

        // 同时触发检测子弹数目是不是 比0 大 是不是在换弹夹
        if (curBulletNum > 0 && !isReloading)
        {
            // Cooldown: with fireWaitTime 0.1 and the last shot at 2.00, the next fires on the
            // first frame after 2.10; at most one shot per call, however long the frame.
            if (fireing && lastFireTime + fireWaitTime< Time.time)
            {
                lastFireTime = Time.time;

                curBulletNum--;

                // 如果是火箭炮和榴弹枪
                if (gunType == GunType.GrenadeLauncher || gunType == GunType.RocketLauncher)
                {
                    if (bulletPrefab != null)
                    {
                       GameObject bulletObj= Instantiate(bulletPrefab);

                        bulletObj.GetComponent<BaseBullet>().BulletInit(bulletPoint.eulerAngles,bulletPoint.position,(fireHit.point- bulletPoint.position).normalized*15,hurt);
                    }    
                }
                else
                {
                    // Hitscan damage lands instantly, and only when this frame's hit is tagged
                    // Enemy.
                    if (fireHit.transform != null)
                    {
                        if (isRayEnemy)
                        {
                            fireHit.transform.GetComponent<ColliderPoint>().EnemyHurt(hurt);
                        }
                    }
                }
                

                // 执行枪械属性
                gunAim.ShotUp(fireWaitTime);

                ShootEffect();

                // Snipers leave out the crosshair animation.
                if (gunType != GunType.SniperAutoRifle && gunType != GunType.SniperRifle)
                {
                    ToolController.Instance.FrontAim(frontTime);
                }

                GameUIManager.Instance.UpdateGunInfo();
            }
        }

        // 调用检测换弹夹
        CheckReloadClip();
    }

    /// <summary>
    /// 开火
    /// </summary>
    public void Shoot()
    {
        // Called once per frame from Update; the two automatic groups share identical logic.
        switch (gunType)
        {
            case GunType.AutoRifle:
            case GunType.Pistol:
            case GunType.SubmachineRifle:

                if (Input.GetMouseButton(0))
                {
                    RayCheckFire();

                    // The grace timer only advances while the button is held, so fireing clears
                    // after more than 0.3 s of held frames without a target.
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
                }
                break;
            case GunType.GrenadeLauncher:
            case GunType.RocketLauncher:
                if (Input.GetMouseButton(0))
                {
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
                }
                break;
            // Press opens the scope while it is held; release fires a single CheckFire shot if
            // ammo remains and no reload is running, then closes the scope and starts the bolt
            // cycle.
            case GunType.SniperRifle:
                if (Input.GetMouseButtonDown(0))
                {
                    isButtonDown = true;
                }

                if (Input.GetMouseButtonUp(0))
                {
                    if (isButtonDown && !isReloading && curBulletNum > 0)
                    {
                        fireing = true;

                        curBulletNum--;

                        lastFireTime = Time.time;
                        CheckFire();

                        // 执行枪械属性
                        gunAim.ShotUp(fireWaitTime);                   
                        ShootEffect();

                        ToolController.Instance.CloseMirrorSight();

                        // The bolt cycle only blocks firing when rounds remain; after the last
                        // round, the CheckReloadClip call below starts the clip reload instead.
                        StartCoroutine(ReloadGunBullet());

                        GameUIManager.Instance.UpdateGunInfo();
                    }

                    // Runs on every release, even when no shot was fired.
                    CheckReloadClip();
                    isButtonDown = false;
                }

                if (isButtonDown && !isReloading && curBulletNum > 0)
                {
                    ToolController.Instance.OpenMirrorSight();
                }
                break;
            // Press starts the crosshair animation, release closes the scope, and while held
            // RayCheckFire fires automatically under the scope.
            case GunType.SniperAutoRifle:

                if (Input.GetMouseButtonDown(0))
                {
                    isButtonDown = true;

                    if (isButtonDown && !isReloading)
                    {
                        ToolController.Instance.FrontAim(frontTime);
                       
                    }
                }

                if (Input.GetMouseButtonUp(0))
                {
                    isButtonDown = false;

                    ToolController.Instance.CloseMirrorSight(isReloading);
                }

                if (isButtonDown)
                {
                    RayCheckFire();
                }

                // Outside the held-button check, so a fireing flag left on by a lost target still
                // clears 0.3 s later after release.
                if (notFire)
                {
                    if (fireing)
                    {
                        notFireTimer += Time.deltaTime;

                        if (notFireTimer > 0.3f)
                        {
                            fireing = false;
                            notFire = false;
                            notFireTimer = 0;
                        }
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
        // The isReloading guard stops a second reload coroutine from starting while one runs.
        if (curBulletNum <= 0 && !isReloading)
        {
            //自动填补子弹
            if (gunType == GunType.SniperAutoRifle || gunType == GunType.SniperRifle)
            {
                ToolController.Instance.CloseMirrorSight(false);
            }
            StartCoroutine(ReloadGunClip());
        }
    }
    /// <summary>
    /// Manual reload; does nothing with a full clip or during any reload.
    /// </summary>
    public void ReloadClip()
    {
        if (curBulletNum < bulletNum && !isReloading)
        {
            StartCoroutine(ReloadGunClip());
        }
    }

    /// <summary>
    /// Bolt cycle: with reloadBulletTime 1.2 the sound plays at 0.6 s and isReloading clears at 1.2
    /// s.
    /// </summary>
    IEnumerator ReloadGunBullet()
    {
        if (curBulletNum > 0)
        {
            isReloading = true;
            ToolController.Instance.PlayReloadBulletAnim(reloadBulletTime);

            yield return new WaitForSeconds(reloadBulletTime * 0.5f);

            SoundControl.Instance.PlaySound(reloadBulletAudio, 1);


            yield return new WaitForSeconds(reloadBulletTime * 0.5f);

            isReloading = false;
        }
    }

    /// <summary>
    /// 装弹夹
    /// </summary>
    /// <returns></returns>
    IEnumerator ReloadGunClip()
    {
        // Blocks shots for the full reloadClipTime; the clip is refilled only at the end.
        isReloading = true;
        SoundControl.Instance.PlaySound(reloadClipAudio, 1);

        Debug.Log("------装子弹-------");
        ToolController.Instance.PlayReloadClipAnim(reloadClipTime);

        yield return new WaitForSeconds(reloadClipTime);

        curBulletNum = bulletNum;
        isReloading = false;

        GameUIManager.Instance.UpdateGunInfo();
        if (gunType != GunType.SniperAutoRifle && gunType != GunType.SniperRifle)
        {
            ToolController.Instance.OpenFrontSight();
        }
        else
        {
            // A sniper whose scope is still open does not get the plain front sight back.
            if (!ToolController.Instance.isOpenMirrorSight)
            {
                ToolController.Instance.OpenFrontSight();
            }
        }
    }

    /// <summary>
    /// 射击特效 UI
    /// </summary>
    private void ShootEffect()
    {
        ToolController.Instance.PlayShootAnim();
        SoundControl.Instance.PlaySound(shootAudio, 1);
        GameController.Instance.NativeShock(0.01f);
        // Launchers get no impact fog at the hit point.
        if (gunType != GunType.RocketLauncher && gunType != GunType.GrenadeLauncher)
        {
            ToolController.Instance.PlayKillFog(fireHit.point);
        }
    }

    /// <summary>
    /// 枪械初始化
    /// </summary>
    public void GunInit()
    {
        // Resets firing and reload state, refills the clip and then derives hurt; it must run to
        // set per-type damage.
        fireing = false;
        isButtonDown = false;
        curBulletNum = bulletNum;
        isReloading = false;

        switch (gunType)
        {
            case GunType.AutoRifle:
                baseHurt = 0.35f;
                break;
            case GunType.Pistol:
                baseHurt = 0.5f;
                break;
            case GunType.GrenadeLauncher:
                baseHurt = 2;
                break;
            case GunType.RocketLauncher:
                baseHurt = 2;
                break;
            case GunType.SniperRifle:
                baseHurt = 1.4f;
                break;
            case GunType.SniperAutoRifle:
                baseHurt = 0.35f;
                break;
            case GunType.SubmachineRifle:
                baseHurt = 0.25f;
                break;
            default:
                break;
        }

        Debug.Log("当前关卡-->" + GameData.Instance.currentLevelID + " 最高级枪关卡-->" + PlayerPrefs.GetInt("GunLocked" + GameData.Instance.maxCarLevel, 1) + " 索引-->" + (GameData.Instance.currentLevelID - PlayerPrefs.GetInt("GunLocked" + GameData.Instance.maxCarLevel, 1)));
        int index = 0;
        // Before level maxCarLevel*4 base damage applies; e.g. maxCarLevel 2 gives threshold 8, so
        // level 10 with stored GunLocked value 1 gives index 9 and hurt = baseHurt *
        // gunsSingleDamageList[9]; index 27 or more uses 0.1.
        if (GameData.Instance.currentLevelID < GameData.Instance.maxCarLevel * 4)
        {
            hurt = baseHurt;
        }
        else
        {
            index = GameData.Instance.currentLevelID - PlayerPrefs.GetInt("GunLocked" + GameData.Instance.maxCarLevel, 1);
            hurt = baseHurt * (index < 27 ? (GameController.Instance.gunsSingleDamageList[index]) : 0.1f);
        }
    
        // Second factor from how far usingGun sits below maxCarLevel, e.g. 3 - 1 = 2 picks
        // gunsCurDamagePercentList[2]; 26 or more uses 0.5.
        int index2 = GameData.Instance.maxCarLevel-GameData.Instance.usingGun;
        hurt = hurt * (index2 < 26 ? ( GameController.Instance.gunsCurDamagePercentList[index2]) : 0.5f);

        Debug.Log("使用枪械："+ gun_Name+ " ID:" + GameData.Instance.usingGun + " 伤害：" + hurt + " -->索引1："+ index + " -->索引2：" + index2) ;
        ToolController.Instance.InitMirrorSight();
    }

    /// <summary>
    /// 检测是否点击到UI
    /// </summary>
    /// <returns></returns>
    public bool IsPointInUI()
    {
        // On phones the first touch's finger id is tested; elsewhere the mouse pointer.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                return true;
            }
            else
            {
                 return false;
            }
        }

    }

    public Vector3 GetFirePos()
    {
        if (firePosTrans!=null)
        {
            return firePosTrans.position;
        }
        else
        {
            // Without a set muzzle, returns a point 0.5 units behind the gun along its forward
            // axis.
            return transform.position + transform.forward*-0.5f ;
        }
       
    }
}
