/*
 * Drives the shooter HUD from one scene component that is reached through a lazy singleton: a
 * four-piece crosshair, scope zoom, kill banners, directional hurt flashes and reload animations.
 * The crosshair has two modes that share the four target fields. While isFront is false, Update
 * eases the pieces toward targets picked by mouse press and release. FrontAim instead sets isFront
 * and tweens the pieces in and back out with DOTween, handing control back to Update halfway
 * through. Hurt flashes count down in Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ToolController : MonoBehaviour
{
    private static ToolController _instance;

    [Header("准星控制")]
    public GameObject frontSightObj;
    public RectTransform frontTop;
    public RectTransform frontDown;
    public RectTransform frontLeft;
    public RectTransform frontRight;
    public Image[] frontImgs;
    public bool isFront;
    /// <summary>
    /// True only during the inward half of a FrontAim tween; the tween's completion callback reads
    /// it to decide whether to start the outward half.
    /// </summary>
    private bool isFrontInto;
    /// <summary>
    /// Inner targets sit 15 units from the centre and outer targets 35, so tightening moves each
    /// piece 20 units.
    /// </summary>
    private Vector2 frontTopIntoPos = new Vector2(0, 15);
    private Vector2 frontDownIntoPos = new Vector2(0, -15);
    private Vector2 frontLeftIntoPos = new Vector2(-15, 0);
    private Vector2 frontRightIntoPos = new Vector2(15, 0);
    private Vector2 frontTopOutPos = new Vector2(0, 35);
    private Vector2 frontDownOutPos = new Vector2(0, -35);
    private Vector2 frontLeftOutPos = new Vector2(-35, 0);
    private Vector2 frontRightOutPos = new Vector2(35, 0);
    /// <summary>
    /// Current targets shared by the per-frame lerp and the tweens; every setter below writes all
    /// four together.
    /// </summary>
    private Vector2 frontTopTempPos;
    private Vector2 frontDownTempPos;
    private Vector2 frontLeftTempPos;
    private Vector2 frontRightTempPos;

    [Header("狙击镜控制")]
    public GameObject mirrorSightObj;
    public Camera playerCam;
    [HideInInspector]
    public bool isOpenMirrorSight;

    [Header("血量条节点")]
    public Transform bloodTrans;

    [Header("动画控制")]
    public PlayerControl playerAnim;

    [Header("击杀信息")]
    public KillInfoItem[] killInfoItems;
    public RectTransform killHeadRecttrans;
    public RectTransform killNorRecttrans;

    [Header("玩家受伤效果")]
    public GameObject[] playerHurtImgs;
    /// <summary>
    /// Countdown per hurt direction, in seconds; its fixed length of 4 limits valid dirIndex values
    /// to 0 through 3.
    /// </summary>
    private float[] playerHurtTimer = new float[4];

    [Header("弹夹显示")]
    public GameObject bulletClipObj;
    public RectTransform[] clipBullets;
    public float reloadTime = 2f;
    public GameObject bulletUIObj;
    public Image bulletUIImg;
    
    [Header("子弹击中烟雾")]
    public GameObject killFog;

    public static ToolController Instance
    {
        get
        {
            // Resolved on first access from the GameObject named Scripts, then cached.
            if (_instance == null)
            {
                _instance = GameObject.Find("Scripts").GetComponent<ToolController>();
            }

            return _instance;
        }
    }

    private void Start()
    {
        HandUpAim();
    }

    private void Update()
    {
        // Mouse handling and easing are skipped while isFront is set, which FrontAim holds only
        // for the inward half of its tween.
        if (!isFront && Input.GetMouseButtonDown(0))
        {
            HandOnAim();
        }

        if (!isFront && Input.GetMouseButtonUp(0))
        {
            HandUpAim();
        }

        if (!isFront)
            FrontController();

        PlayerHurtImeTimer();
    }

    /// <summary>
    /// 准星颜色切换
    /// </summary>
    /// <param name="color"></param>
    public void FrontColor(Color color)
    {
        for (int i = 0; i < frontImgs.Length; i++)
        {
            frontImgs[i].color = color;
        }
    }

    public void FrontAim(float time)
    {
        if (!frontSightObj.activeInHierarchy)
        {
            frontSightObj.SetActive(true);
        }
        isFront = true;
        isFrontInto = true;
        frontTopTempPos = frontTopIntoPos;
        frontDownTempPos = frontDownIntoPos;
        frontLeftTempPos = frontLeftIntoPos;
        frontRightTempPos = frontRightIntoPos;
        // Half the time goes inward; on completion, FrontAnimLess runs and the outward half
        // follows. Example: time 0.4 gives 0.2 s in to ±15 and 0.2 s out to ±35.
        FrontController(time * 0.5f);
    }

    /// <summary>
    /// Clearing isFront lets Update take over easing again, toward the outer positions set here.
    /// </summary>
    public void FrontAnimLess()
    {
        isFront = false;
        isFrontInto = false;
        frontTopTempPos = frontTopOutPos;
        frontDownTempPos = frontDownOutPos;
        frontLeftTempPos = frontLeftOutPos;
        frontRightTempPos = frontRightOutPos;
    }

    public void CloseFrontSight()
    {
        isFront = false;
        frontSightObj.SetActive(false);
    }

    public void OpenFrontSight()
    {
        frontSightObj.SetActive(true);
    }

    private void HandOnAim()
    {
        frontTopTempPos = frontTopIntoPos;
        frontDownTempPos = frontDownIntoPos;
        frontLeftTempPos = frontLeftIntoPos;
        frontRightTempPos = frontRightIntoPos;
    }

    private void HandUpAim()
    {
        frontTopTempPos = frontTopOutPos;
        frontDownTempPos = frontDownOutPos;
        frontLeftTempPos = frontLeftOutPos;
        frontRightTempPos = frontRightOutPos;
    }

    private void FrontController()
    {
        // Each frame moves a piece by a deltaTime*20 fraction of its remaining distance, about a
        // third at 60 fps. Below 20 fps the factor passes 1, Lerp clamps it, and the piece snaps
        // to its target.
        frontTop.anchoredPosition = Vector2.Lerp(frontTop.anchoredPosition, frontTopTempPos, Time.deltaTime * 20f);
        frontDown.anchoredPosition = Vector2.Lerp(frontDown.anchoredPosition, frontDownTempPos, Time.deltaTime * 20f);
        frontLeft.anchoredPosition = Vector2.Lerp(frontLeft.anchoredPosition, frontLeftTempPos, Time.deltaTime * 20f);
        frontRight.anchoredPosition = Vector2.Lerp(frontRight.anchoredPosition, frontRightTempPos, Time.deltaTime * 20f);
    }

    private void FrontController(float time)
    {
        // Tweens all four pieces to the current targets over the given duration; only the right
        // piece's tween carries the completion chain.
        frontTop.DOAnchorPos(frontTopTempPos, time);
        frontDown.DOAnchorPos(frontDownTempPos, time);
        frontLeft.DOAnchorPos(frontLeftTempPos, time);
        frontRight.DOAnchorPos(frontRightTempPos, time).OnComplete(() =>
        {
            // After the inward half the flag is still set, so this swaps to the outer targets and
            // recurses once; FrontAnimLess clears the flag, which ends the chain at the second
            // completion.
            if (isFrontInto)//如果是回缩动画完成的
            {
                FrontAnimLess();
                FrontController(time);
            }
        });
    }

    /// <summary>
    /// 打开狙击镜
    /// </summary>
    public void OpenMirrorSight()
    {
        // The guard keeps repeat calls from restarting the zoom tween and notifying GameUIManager
        // again.
        if (!isOpenMirrorSight)
        {
            mirrorSightObj.SetActive(true);
            // Zooms to a 20° field of view over 0.3 s, and the crosshair is hidden while the scope
            // overlay is up.
            playerCam.DOFieldOfView(20f,0.3f);
            isOpenMirrorSight = true;
            frontSightObj.SetActive(false);
            GameUIManager.Instance.OpenMirrorSesitive();
        }
    }

    /// <summary>
    /// 关闭夹子或者未填装是的显示，是否填装
    /// </summary>
    /// <param name="isReloadBullet"></param>
    public void CloseMirrorSight(bool isReloadBullet = false)
    {
        // There is no open-state guard, so every call tweens back to 60° and resets sensitivity;
        // passing true leaves the crosshair hidden.
        mirrorSightObj.SetActive(false);
        playerCam.DOFieldOfView(60f, 0.3f);
        isOpenMirrorSight = false;
        if (!isReloadBullet)
        {
            frontSightObj.SetActive(true);
        }
        GameUIManager.Instance.InitSesitive();
    }

    public void InitMirrorSight()
    {
        playerCam.fieldOfView = 60f;
        mirrorSightObj.SetActive(false);
        isOpenMirrorSight = false;
        frontSightObj.SetActive(true);
    }

    /// <summary>
    /// 播放射击动画
    /// </summary>
    public void PlayShootAnim()
    {
        playerAnim.Shoot();
    }

    /// <summary>
    /// 显示击杀信息
    /// </summary>
    /// <param name="enemyName"></param>
    /// <param name="isKillByHead"></param>
    public void DisplayKillInfo(string enemyName,bool isKillByHead)
    {
        if (isKillByHead)
        {
            KillHeadAnim();
        }
        else
        {
            KillNorAnim();
        }
        //用于显示的位置
        for (int i = 0; i < killInfoItems.Length; i++)
        {
            // The first inactive item becomes the slot; if every item is active, the kill line is
            // not shown.
            if (!killInfoItems[i].gameObject.activeInHierarchy)
            {
                killInfoItems[i].KillInfoInit(enemyName, NameCreater.GetPlayerName(), isKillByHead);
                break;
            }
        }
    }

    /// <summary>
    /// 隐藏击杀信息
    /// </summary>
    public void InDisplayKillInfo()
    {
        for (int i = 0; i < killInfoItems.Length; i++)
        {
            killInfoItems[i].gameObject.SetActive(false);
        }
    }

    public void KillHeadAnim()
    {
        // The banner starts collapsed horizontally and bounces open over 0.35 s. A DOScale to the
        // scale it already has then acts as a 0.45 s hold before the banner hides, about 0.8 s in
        // all.
        killHeadRecttrans.localScale = new Vector3(0, 1, 1);
        killHeadRecttrans.gameObject.SetActive(true);
        killHeadRecttrans.DOScaleX(1, 0.35f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            killHeadRecttrans.DOScale(1, 0.45f).OnComplete(() =>
            {
                killHeadRecttrans.gameObject.SetActive(false);
            });
        });
    }

    public void KillNorAnim()
    {
        killNorRecttrans.localScale = new Vector3(0, 1, 1);
        killNorRecttrans.gameObject.SetActive(true);
        killNorRecttrans.DOScaleX(1, 0.35f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
            killNorRecttrans.DOScale(1, 0.45f).OnComplete(() =>
            {
                killNorRecttrans.gameObject.SetActive(false);
            });
        });
    }

    public void PlayerHurt(int dirIndex)
    {
        // dirIndex selects both the image and its countdown; another hit on a direction already
        // showing just resets its timer to 0.5 s.
        playerHurtImgs[dirIndex].SetActive(true);
        playerHurtTimer[dirIndex] = 0.5f;
    }

    private void PlayerHurtImeTimer()
    {
        for (int i = 0; i < playerHurtTimer.Length; i++)
        {
            if(playerHurtTimer[i] > 0)
            {
                // Only running timers tick, and the image hides on the frame its timer reaches
                // zero or below.
                playerHurtTimer[i] -= Time.deltaTime;
                if(playerHurtTimer[i] <= 0)
                {
                    playerHurtImgs[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 换弹夹动画
    /// </summary>
    public void PlayReloadClipAnim(float animtime)
    {
        CloseFrontSight();
        // The string form of StopCoroutine stops only coroutines started by name, so a repeat call
        // restarts the animation instead of running a second copy.
        StopCoroutine("ReloadClip");
        for (int i = 0; i < clipBullets.Length; i++)
        {
            clipBullets[i].DOKill();
            clipBullets[i].gameObject.SetActive(false);
        }
        bulletClipObj.SetActive(true);
        StartCoroutine("ReloadClip", animtime);
    }

    IEnumerator ReloadClip(float animtime)
    {
        // Six equal steps fill the animation time; animtime 2 gives about 0.333 s per step.
        float tempTime = animtime / 6f;
        for (int i = 0; i < 6; i++)
        {
            // Steps 0 to 4 add one bullet each: bullet i drops from y 120, tilted 15°, to y 72,
            // while each earlier bullet moves down 28. After step 4, bullet 0 sits at 72 − 4×28 =
            // −40.
            if(i < 5)
            {
                for (int j = 0; j < clipBullets.Length; j++)
                {
                    if (j < i + 1)
                    {
                        clipBullets[j].gameObject.SetActive(true);
                        if (j == i)
                        {
                            clipBullets[j].anchoredPosition = new Vector2(0, 120);
                            clipBullets[j].eulerAngles = new Vector3(0, 0, 15);
                            clipBullets[j].DOAnchorPosY(72, tempTime).SetEase(Ease.OutBack);
                            clipBullets[j].DORotate(Vector3.zero, tempTime);
                        }
                        else
                        {
                            clipBullets[j].DOAnchorPosY(clipBullets[j].anchoredPosition.y - 28, 0.3f).SetEase(Ease.OutBack);
                        }
                    }

                }
            }
            else
            {
                // Step 5 drops the last array element to y 100, above the stack; with six bullets
                // that is index 5, which steps 0 to 4 never touch.
                clipBullets[clipBullets.Length - 1].gameObject.SetActive(true);
                clipBullets[clipBullets.Length - 1].anchoredPosition = new Vector2(0, 120);
                clipBullets[clipBullets.Length - 1].eulerAngles = new Vector3(0, 0, 15);
                clipBullets[clipBullets.Length - 1].DOAnchorPosY(100f, tempTime).SetEase(Ease.OutBack);
                clipBullets[clipBullets.Length - 1].DORotate(Vector3.zero, tempTime);
            }

            yield return new WaitForSeconds(tempTime);
        }
        for (int i = 0; i < clipBullets.Length; i++)
        {
            clipBullets[i].gameObject.SetActive(false);
        }
        bulletClipObj.SetActive(false);
    }

    /// <summary>
    /// 装填子弹动画
    /// </summary>
    public void PlayReloadBulletAnim(float time)
    {
        // Hides the crosshair, fills the radial image from 0 to 1 over time, then hides the image;
        // this method does not reopen the crosshair.
        CloseFrontSight();
        bulletUIObj.SetActive(true);
        bulletUIImg.fillAmount = 0f;
        bulletUIImg.DOFillAmount(1f, time).OnComplete(()=> 
        {
            bulletUIObj.SetActive(false);
        });
    }

    public void PlayKillFog(Vector3 pos)
    {
        // Spawns a new fog instance at the hit point with no rotation; nothing here destroys it.
        Instantiate(killFog,pos,Quaternion.identity);
    }
}
