/*
 * Moves the player along scripted paths, picks its animation clips, takes damage and plays the
 * game's audio. UpdatePlayerStep takes a PlayerStep and walks its point groups one after another
 * with DOTween moves. When the last group ends, the step index is reported to GameLevelController.
 * The clip to play comes from shared state: the moving and shooting flags choose run, stay or
 * shoot, and the equipped gun's type picks the B (pistol) or A family. Init sets usingGun and
 * currentGunIndex, which GameInit, Shoot and the run/stay methods read. SoundControl loads clips
 * by path and plays them on AudioSources added to its own object, with separate looping sources
 * for background and weather audio.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// 玩家控制器
/// </summary>
public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// PlayAni plays clips by the enum member's name, so this Animation needs clips named exactly
    /// like the AniState members.
    /// </summary>
    public Animation playerAnimator;
    /// <summary>
    /// Muzzle flash animation, moved to the gun's fire position before each play.
    /// </summary>
    public Animation gunFireAnim;

    public PlayerStep currentPlayerStep;

    /// <summary>
    /// Holds the same list object as the current step's pointGroups; assignment shares the
    /// reference rather than copying it.
    /// </summary>
    public List<PointGroup> pointGroups;

    public PointGroup curentPointGroup;

    /// <summary>
    /// Position in pointGroups; CheckNextGroup increments it before deciding whether another group
    /// remains.
    /// </summary>
    public int pointGroupIndex;

    public int currentLevelStepIndex;

    /// <summary>
    /// 弹孔点位集合
    /// </summary>
    public GameObject[] hitPoints;

    /// <summary>
    /// 玩家状态
    /// </summary>
    public enum AniState
    {
        /// <summary>
        /// A-prefixed states serve every gun type except Pistol, which uses the B-prefixed ones;
        /// the names double as clip names.
        /// </summary>
        ARun=0,
        AShoot=1,
        AStay=2,
        BShoot=3,
        BRun=4,
        BStay=5,
    }

    /// <summary>
    /// 玩家HP
    /// </summary>
    [Header("-------------------------------------------------")]
    public float HP;

    /// <summary>
    /// Indexed by GameData.usingGun minus one, so the stored gun selection counts from 1.
    /// </summary>
    public GameObject[] guns;

    public GameObject currentGun;

    public int currentGunIndex;
    /// <summary>
    /// Guards the death branch so the death sound and the result timer fire only on the first hit
    /// that reaches zero HP.
    /// </summary>
    public bool alive;
    public bool Moving;
    void Awake()
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        ToolController.Instance.InDisplayKillInfo();
    }

    /// <summary>
    /// 玩家中枪，传入命中比
    /// </summary>
    public void PlayerHurt(float bloodPercent, Vector3 enemyPos)
    {
        // Init sets HP to 1, so bloodPercent is a fraction of full health; for example 0.25 per
        // hit empties it on the fourth hit.
        HP -= bloodPercent;
        if (HP <= 0)
        {
            HP = 0;
            // After death, further hits still reach HurtInfo and the UI update below, but play no
            // sound.
            if (alive)
            {
                // The integer Random.Range excludes its upper bound, so this picks die1, die2 or
                // die3.
                SoundControl.Instance.PlayOtherSound("死亡/die" + UnityEngine.Random.Range(1,4),1f);
                HurtInfo(enemyPos);
                GameUIManager.Instance.UpdatePlayerInfo();
                // Shows a lost result half a second later through a named delay timer.
                TimerManager.AddDelayTimer("waitDie", 0.5f, delegate (object[] args)
                {
                    ((ResultPanel)UIManager.Instance.GetPanel(PanelType.ResultPanel)).SetResult(false);
                });
                alive = false;
                // Returns early because the hurt indicator and UI update have already run in this
                // branch.
                return;
            }
        }
        else
        {
            SoundControl.Instance.PlayOtherSound("受到伤害/pl_shot1", 1f);
        }
        HurtInfo(enemyPos);
        GameUIManager.Instance.UpdatePlayerInfo();
    }

    private void Update()
    {
    }

    #region 这不就是开枪动画么

    public void Shoot()
    {
        // While shooting is true, PlayerRun and PlayerStay only record the moving flag, so the
        // shoot clip is not cut off.
        shooting = true;
        if (usingGun.gunType == GunType.Pistol)
        {
            PlayAni(AniState.BShoot);
        }
        else
        {
            PlayAni(AniState.AShoot);
        }
        gunFireAnim.transform.position = usingGun.GetFirePos();
        gunFireAnim.Play();
    }

    public void OnShootOver()
    {
        // Clearing the flag first lets PlayerRun or PlayerStay actually switch the clip back.
        shooting = false;
        if (moving)
        {
            PlayerRun();
        }
        else
        {
            PlayerStay();
        }
    }

    public void PlayerRun()
    {
        // moving is recorded before the shooting check so that OnShootOver later resumes the right
        // clip.
        moving = true;
        if (shooting)
        {
            return;
        }
        if (usingGun.gunType == GunType.Pistol)
        {
            PlayAni(AniState.BRun);
        }
        else
        {
            PlayAni(AniState.ARun);
        }
    }

    public void PlayerStay()
    {
        moving = false;
        if (shooting)
        {
            return;
        }
        if (usingGun.gunType == GunType.Pistol)
        {
            PlayAni(AniState.BStay);
        }
        else
        {
            PlayAni(AniState.AStay);
        }
    }

    public void PlayAni(AniState aniState)
    {
        playerAnimator.Play(aniState.ToString());
    }
    #endregion

    /// <summary>
    /// 下次玩家运动步骤
    /// </summary>
    /// <param name="_playerStep"></param>
    public void UpdatePlayerStep(PlayerStep _playerStep, int stepIndex)
    {
        Moving = false;
        currentLevelStepIndex = stepIndex;
        currentPlayerStep = _playerStep;
        if (_playerStep.pointGroups.Count > 0)
        {
            pointGroups = currentPlayerStep.pointGroups;
            pointGroupIndex = 0;
            StartCurrentPointGroup();
        }
        else
        {
            CheckNextGroup();
        }
    }

    public void ChangeAni()
    {
        
    }

    public void StartCurrentPointGroup()
    {
        // Only the first point is given a rotation; the later points in the sequence below change
        // position only.
        curentPointGroup = pointGroups[pointGroupIndex];
        Point curentPoint = curentPointGroup.points[0];
        // The rotation starts after rotateDelay and lasts time minus rotateDelay, so it ends
        // together with the move. For example, time 2 and rotateDelay 0.5 rotate from 0.5 s to 2
        // s.
        transform.DORotate(curentPoint.targetRotation, curentPoint.time - curentPoint.rotateDelay).SetDelay(curentPoint.rotateDelay);
        // A target within 0.01 units counts as already reached, so the stay clip plays instead of
        // the run clip.
        if (Vector3.Distance(curentPoint.targetPosition, transform.position) > 0.01f)
        {
            PlayerRun();
        }
        else
        {
            PlayerStay();
        }
        transform.DOMove(curentPoint.targetPosition, curentPoint.time).OnComplete(
            delegate ()
            {
                PlayerStay();
                if (curentPointGroup.points.Count > 1)
                {

                    Sequence mySequence = DOTween.Sequence();
                    for (int i = 1; i < curentPointGroup.points.Count; i++)
                    {
                        Point tempPoint = curentPointGroup.points[i];
                        // Each later point becomes a linear move appended to the sequence, so the
                        // points play back to back.
                        mySequence.Append(transform.DOMove(tempPoint.targetPosition, tempPoint.time).SetEase(Ease.Linear)
                            .OnStart(delegate () { 
                            // Checked when this move starts, when the player stands at the
                            // previous point, so a zero-length move does not trigger running.
                            if (Vector3.Distance(tempPoint.targetPosition, transform.position) > 0.01f)
                            {
                                PlayerRun();
                            }
                        }));
                    }
                    if (curentPointGroup.isLoop)
                    {
                        // A loop count of -1 with Yoyo plays the points forward and back forever,
                        // so the OnComplete below never advances a looping group.
                        mySequence.SetLoops(-1, LoopType.Yoyo);
                    }
                    mySequence.Play().OnComplete(delegate () {
                    if (!curentPointGroup.isLoop)
                        {
                            // Idle is set before advancing, so a run started by the next group's
                            // first point is kept.
                            PlayerStay();
                            CheckNextGroup();
                        }
                    });
                }
                else
                {
                    // A single-point group advances as soon as its first move ends.
                    CheckNextGroup();
                }

            });
    }

    public void CheckNextGroup()
    {
        pointGroupIndex++;
        if (pointGroupIndex >= pointGroups.Count)
        {
            Debug.Log("OnPlayerStepOver");
            // The step index saved in UpdatePlayerStep tells the level controller which step has
            // finished.
            GameLevelController.Instance.OnPlayerStepOver(currentLevelStepIndex);
        }
        else
        {
            StartCurrentPointGroup();
        }
    }

    /// <summary>
    /// 随机一个弹孔点位
    /// </summary>
    /// <returns></returns>
    public Transform GetRandomHitPoint()
    {
        return hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)].transform;
    }

    /// <summary>
    /// 受伤方位指示
    /// </summary>
    /// <param name="enemyPos"></param>
    private void HurtInfo(Vector3 enemyPos)
    {
        // Direction is measured from viewTrans, the view transform, not from the player's root
        // transform.
        Vector3 dis = enemyPos - viewTrans.position;

        // The cross product's y component tells which side of the view direction the enemy is on.
        Vector3 chaji = Vector3.Cross(viewTrans.forward, dis);

        float angle = Vector3.Angle(viewTrans.forward, dis);

        // Vector3.Angle gives 0 to 180 only; the sign of the cross product's y (the up axis) picks
        // the side, so angle ends up between -180 and 180.
        if (chaji.y > 0)
        {
            angle *= -1;
        }

        // Index 0 is in front (within 45 degrees either way), 3 covers 45 to 135, 1 is behind and
        // 2 covers -135 to -45. For example, an enemy 90 degrees to the left (negative cross y)
        // gives angle 90 and index 3.
        if (angle > -45f && angle <= 45)
        {
            ToolController.Instance.PlayerHurt(0);
        }
        else if (angle > 45f && angle <= 135)
        {
            ToolController.Instance.PlayerHurt(3);
        }
        else if (((angle > 135f && angle <= 180f) || angle > -180f && angle <= -135f))
        {
            ToolController.Instance.PlayerHurt(1);
        }
        else if (angle > -135f && angle <= -45f)
        {
            ToolController.Instance.PlayerHurt(2);
        }
    }

    public int baotouCount;
    /// <summary>
    /// 初始化设置 血量 武器
    /// </summary>
    public void Init()
    {
        baotouCount = 0;
        alive = true;
        // 1 is full health, matching the fractional damage in PlayerHurt.
        HP = 1;
        currentGunIndex = GameData.Instance.usingGun - 1;
        // The previously shown gun is hidden before the newly selected one is activated.
        if (currentGun != null)
            currentGun.SetActive(false);
        usingGun = guns[currentGunIndex].GetComponent<BaseGun>();
        guns[currentGunIndex].SetActive(true);
        currentGun = guns[currentGunIndex];
    }

    public BaseGun usingGun;

    public bool moving;
    public bool shooting;

    public Transform viewTrans;

    public void GameInit()
    {
        // Passes the selected gun's BaseGun so the game UI can set itself up for it.
        GameUIManager.Instance.GameInit(guns[currentGunIndex].GetComponent<BaseGun>());
        shooting = false;
        moving = false;
        // Called after both flags are cleared, so the stay clip for the current gun type plays at
        // once.
        PlayerStay();
    }

    public void PlayRunSound()
    {
        SoundControl.Instance.PlaySound("pl_dirt2",1f);
    }
}

#region 点位操作
[Serializable]
public class PlayerStep
{
    /// <summary>
    /// 玩家运动指令
    /// </summary>
    public List<PointGroup> pointGroups;
}

/// <summary>
/// 玩家点位数据结构
/// </summary>
[Serializable]
public class Point
{
    /// <summary>
    /// 玩家行走方式
    /// </summary>
    public enum AniType
    {
        Stand,
        Move,
        Down,
        Left,
        Right,
        Jump,
        ReachGround,
        D_Left,
        D_Right,
        D_Move,
        D_GetUp,
        D_Stay
    }

    /// <summary>
    /// 射击状态
    /// </summary>
    public enum ShootType
    {
        standBy,
    }

    /// <summary>
    /// 行走方式
    /// </summary>
    public AniType aniType;

    /// <summary>
    /// 目标点
    /// </summary>
    public Vector3 targetPosition;
    public Vector3 targetRotation;
    public ShootType shootType;

    /// <summary>
    /// Duration of the move in seconds. For a group's first point it also bounds the rotation,
    /// which lasts time minus rotateDelay.
    /// </summary>
    public float time;

    public float rotateDelay;
}

[Serializable]
public class PointGroup
{
    /// <summary>
    /// When true, the group's points after the first repeat forward and back, and the group does
    /// not hand over to the next one.
    /// </summary>
    public bool isLoop;
    public List<Point> points;
}

#endregion

/// <summary>
/// 音效管理器
/// </summary>
public class SoundControl : MonoBehaviour
{
    private static SoundControl _instance;

    public static SoundControl Instance
    {
        get
        {
            if (_instance == null)
            {
                // Found on first use by looking for a scene object named Scripts; the result is
                // cached in _instance.
                _instance = GameObject.Find("Scripts").GetComponent<SoundControl>();
            }
            return _instance;
        }
    }

    private List<AudioSource> audioSources = new List<AudioSource>();
    /// <summary>
    /// 背景音乐
    /// </summary>
    private AudioSource BG;

    private AudioSource WeatherBG;

    /// <summary>
    /// 播放3D空间音效
    /// </summary>
    /// <param name="_gameobject"></param>
    /// <param name="s"></param>
    /// <param name="_pitch"></param>
    public void PlaySoundGO(GameObject _gameobject, string s, float _pitch = 1f)
    {
        // A SoundOpen value of 1 mutes effects, so nothing is loaded.
        if (GameData.SoundOpen == 1)
            return;
        ResourceManager.LoadRes(UtilTools.StringBuilder("AudioClip/", s), (args) =>
         {
             AudioClip res = args[0] as AudioClip;
             // Reuses one AudioSource on the target object, so a new call on the same object
             // replaces whatever clip it was playing.
             AudioSource aus = _gameobject.GetOrAddComponent<AudioSource>();

             aus.playOnAwake = false;
             aus.clip = res;
             aus.volume = 1f;
             aus.pitch = _pitch;
             // Full 3D blend, with rolloff between 10 and 100 units.
             aus.spatialBlend = 1;
             aus.minDistance = 10;
             aus.maxDistance = 100;
             aus.Play();
         });
    }

    /// <summary>
    /// 播放游戏内一般音效
    /// </summary>
    /// <param name="_pitch">默认音调</param>
    public void PlaySound(string s, float _pitch = 1f)
    {
        if (GameData.SoundOpen == 1)
            return;
        ResourceManager.LoadRes(UtilTools.StringBuilder("AudioClip/", s), (args) =>
         {
             AudioClip res = args[0] as AudioClip;
             // Each call adds a new AudioSource and lists it so Update can destroy it once
             // playback ends.
             AudioSource aus = this.gameObject.AddComponent<AudioSource>();
             audioSources.Add(aus);
             aus.clip = res;
             aus.volume = 0.5f;
             aus.pitch = _pitch;
             aus.Play();
         });
    }

    public void PlayOtherSound(string s, float _pitch = 1f)
    {
        if (GameData.SoundOpen == 1)
            return;
        ResourceManager.LoadRes(UtilTools.StringBuilder("其他音效/" , s), (args) =>
        {
            AudioClip res = args[0] as AudioClip;
            AudioSource aus = this.gameObject.AddComponent<AudioSource>();
            audioSources.Add(aus);
            aus.clip = res;
            aus.volume = 0.8f;
            aus.pitch = _pitch;
            aus.Play();
        });
    }

    /// <summary>
    /// 播放只在主页播放的声音
    /// </summary>
    /// <param name="s"></param>
    /// <param name="_pitch"></param>
    public void PlaySoundUI(string s, float _pitch = 1f)
    {
        if (GameData.SoundOpen == 1)
            return;
        // UI sounds are dropped while the main panel's canvas group is fully transparent.
        if (((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).mainCG.alpha == 0)
        {
            return;
        }
        ResourceManager.LoadRes(UtilTools.StringBuilder("AudioClip/", s), (args) =>
        {
            AudioClip res = args[0] as AudioClip;
            AudioSource aus = this.gameObject.AddComponent<AudioSource>();
            audioSources.Add(aus);
            aus.clip = res;
            aus.volume = 0.5f;
            aus.pitch = _pitch;
            aus.Play();
        });
    }

    public void StopSound(string s)
    {
        for (int i = 0; i < audioSources.Count; i++)
        {
            // Matches by clip name and stops every matching source; Update then removes them
            // because they are no longer playing.
            if (audioSources[i].clip.name.Equals(s))
            {
                audioSources[i].Stop();
            }
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="_pitch">默认音调</param>
    public void PlaySoundBG(string s, float _pitch = 1f)
    {
        // Background music follows MusicOpen, not SoundOpen.
        if(GameData.MusicOpen==1)
            return;
        if (this.BG != null)
        {
            // The old background source is destroyed before the new clip loads, so only one
            // background track plays.
            StopBG();
        }
        ResourceManager.LoadRes(UtilTools.StringBuilder("AudioClip/", s), (args) =>
        {
            AudioClip res = args[0] as AudioClip;
            this.BG = this.gameObject.AddComponent<AudioSource>();
            // Looping music keeps isPlaying true, and BG is not in audioSources, so Update's
            // cleanup never removes it.
            this.BG.loop = true;
            this.BG.clip = res;
            this.BG.pitch = _pitch;
            this.BG.Play();
        });
    }

    /// <summary>
    /// 获取背景音乐是否正在播放
    /// </summary>
    /// <returns></returns>
    public bool IsBGPlaying()
    {
        if (this.BG == null)
            return false;
        return BG.isPlaying;
    }

    /// <summary>
    /// 关闭背景音乐
    /// </summary>
    public void StopBG()
    {
        Destroy(this.BG);
    }

    private AudioSource needToDestroy;

    private void Update()
    {
        // Frees the components added by PlaySound, PlayOtherSound and PlaySoundUI once their clips
        // have stopped.
        for (int i = 0; i < audioSources.Count; i++)
        {
            needToDestroy = audioSources[i];
            if (!needToDestroy.isPlaying)
            {
                audioSources.Remove(needToDestroy);
                Destroy(needToDestroy);
            }
        }
    }

    public void PlaySoundWeatherBG(string s, float _pitch = 1f)
    {
        // Weather ambience is gated by the effects setting rather than the music setting.
        if(GameData.SoundOpen==1)
        {
            return;
        }
        StopWeatherBG();
        ResourceManager.LoadRes(UtilTools.StringBuilder("AudioClip/", s), (args) =>
        {
            AudioClip res = args[0] as AudioClip;
            this.WeatherBG = this.gameObject.AddComponent<AudioSource>();
            this.WeatherBG.loop = true;
            this.WeatherBG.clip = res;
            this.WeatherBG.pitch = _pitch;
            this.WeatherBG.Play();
        });
    }

    public void StopWeatherBG()
    {
        if (this.WeatherBG != null)
        {
            Destroy(this.WeatherBG);
        }
    }

    /// <summary>
    /// Changes only the background source's pitch; with no argument the pitch is set to 0.
    /// </summary>
    public void SetBGPitch(float _pitch = 0f)
    {
        if (this.BG == null)
            return;
        BG.pitch = _pitch;
    }
}
