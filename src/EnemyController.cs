/*
 * Drives one enemy along a scripted route. UpdateEnemyStep places the enemy and starts the first
 * point group, StartCurrentPointGroup tweens through that group's points, and CheckNextGroup moves
 * on to the next group or ends with the step's completion animation. StartShoot begins repeated
 * shots on a named timer; it is called at the end of the route, when a looping group starts, or
 * before the last group if the step asks for it. These callbacks share the route state
 * (pointGroups, pointGroupIndex, curentPointGroup, sequence), and OnKilled or OnKilledimmediately
 * stop the tweens and timers before the object is destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public bool isAlive = false;

    public Animation enemyAnimation;
    public Animator animator;
    public Transform headTrans;

    public AniState currentAniState;

    /// <summary>
    /// The step that supplied the route; CheckNextGroup reads its completion animation and
    /// end-group shooting flag from it.
    /// </summary>
    EnemyStep currentEnemyStep; 

    public int pointGroupIndex = 0;   //当前运行在哪个group

    /// <summary>
    /// Index of this enemy's step in the level, passed back to GameLevelController when the enemy
    /// is killed.
    /// </summary>
    public int currentLevelStepIndex;

    public List<PointGroup> pointGroups;

    PointGroup curentPointGroup;

    /// <summary>
    /// Tween sequence for the points after the first one in the current group; killed on death.
    /// </summary>
    Sequence sequence;

    /// <summary>
    /// Seconds between repeated shots after the first, immediate one.
    /// </summary>
    public float normalShootInterval;

    public GameObject fireEffect;
    public bool isShooting;

    /// <summary>
    /// 初始化敌人步骤
    /// </summary>
    public void UpdateEnemyStep(EnemyStep enemyStep,int stepIndex)
    {
        // Revives and repositions the enemy, so the same object can be sent on a new step.
        isAlive = true;
        currentLevelStepIndex = stepIndex;
        gameObject.transform.position = enemyStep.startPosition;
        gameObject.transform.eulerAngles = enemyStep.startRotation;
        gameObject.SetActive(true);
        currentEnemyStep = enemyStep;

      
        pointGroups = enemyStep.pointGroups;
        // With no point groups the enemy stands at its start pose, and nothing here starts
        // movement or shooting.
        if (pointGroups.Count > 0)
        {
            pointGroupIndex = 0;
            StartCurrentPointGroup();
        }
    }

    /// <summary>
    /// 开始当前步骤
    /// </summary>
    public void StartCurrentPointGroup()
    {
        // Each group needs at least one point. The first point is tweened on its own, and the
        // remaining points run in a sequence once it arrives.
        curentPointGroup = pointGroups[pointGroupIndex];
        var point1 = curentPointGroup.points[0];
        var _aniState = point1.aniType;
        // The rotation waits rotateDelay and then lasts time minus rotateDelay, so it ends
        // together with the move, e.g. time 2 and delay 0.5 rotate over 1.5 s after a 0.5 s wait.
        transform.DORotate(point1.targetRotation, point1.time - point1.rotateDelay).SetDelay(point1.rotateDelay);
        transform.DOMove(point1.targetPosition, point1.time).OnStart(() =>
        {
            PlayAni(_aniState);
            //Jump和落地，声音特别处理
            if (_aniState == Point.AniType.Jump)
            {
                // Fires the ReachGround trigger 0.3 s before the jump move ends, e.g. a 1.2 s jump
                // lands at 0.9 s.
                float time = point1.time - 0.3f;

                // Destroys any landing timer already queued under this instance's name before
                // adding the new one under the same name.
                TimerManager.Destroy("waitReachGround" + GetInstanceID());
                TimerManager.AddDelayTimer("waitReachGround" + GetInstanceID(), time,
                    (param) => {
                        PlayAni(Point.AniType.ReachGround);
                    });
            }
        }).OnComplete(() =>
        {
            if (curentPointGroup.points.Count > 1)
            {
                // Each group with more than one point gets a new sequence, which replaces the
                // previous group's sequence.
                sequence = DOTween.Sequence();
                for (int i = 1; i < curentPointGroup.points.Count; i++)
                {
                    // Declared inside the loop, so each tween's callbacks capture their own point
                    // rather than the last one.
                    var point = curentPointGroup.points[i];

                    sequence.Append(
                        transform.DOMove(point.targetPosition, point.time).SetEase(Ease.Linear).OnStart(() =>
                        {
                            var aniState = point.aniType;
                            PlayAni(aniState);

                            //Jump和落地，声音特别处理
                            if (aniState == Point.AniType.Jump)
                            {
                                float time = point.time - 0.3f;
                                
                                TimerManager.Destroy("waitReachGround" + GetInstanceID());
                                TimerManager.AddDelayTimer("waitReachGround" + GetInstanceID(), time,
                                    (param) => {
                                        PlayAni(Point.AniType.ReachGround);
                                    });
                            }
                        }).OnRewind(() =>
                        {
                            // Plays the point's animation again when this tween is rewound.
                            var aniState = point.aniType;
                            PlayAni(aniState);
                        }));
                }

                if (curentPointGroup.isLoop)
                {
                    // Infinite yoyo loops mean the sequence never completes, so the enemy starts
                    // shooting here and this group never reaches CheckNextGroup.
                    sequence.SetLoops(-1, LoopType.Yoyo);
                    StartShoot();
                }

                sequence.Play().OnComplete(() =>
                {
                    // Only a non-looping group moves on when the sequence completes.
                    if (!curentPointGroup.isLoop)
                    {
                        CheckNextGroup();
                    }
                });
            }
            else
            {
                // A group with one point moves on as soon as its single move ends.
                CheckNextGroup();
            }
        });
    }

    /// <summary>
    /// 播放动画-根据步骤
    /// </summary>
    /// <param name="aniState"></param>
    public void PlayAni(Point.AniType aniState)
    {
        //判断是否会切动画
        if (!isAlive)
        {
            // Dead enemies ignore route animations, so these cannot override the death trigger.
            return;
        }

        // The trigger name is the enum member's name, so the Animator needs a trigger for each
        // AniType used.
        animator.SetTrigger(aniState.ToString());
    }
    
    /// <summary>
    /// 在需要切换到下一个动作组合
    /// </summary>
    public void CheckNextGroup()
    {
        // Example with three groups: after group 1 the index becomes 2, the last one, so shooting
        // may start before it runs; after group 2 the index becomes 3 and the route ends.
        pointGroupIndex++;
        if (pointGroupIndex >= pointGroups.Count)//最后一个动作执行完了
        {
            // Route finished: play the step's completion animation and start shooting.
            PlayAni(currentEnemyStep.completeAniType);
            Debug.Log("completeAniType:"+currentEnemyStep.completeAniType.ToString());
            StartShoot();
        }
        else
        {
            if (pointGroupIndex == pointGroups.Count - 1)
            {
                if (currentEnemyStep.needShootAtTheEndGroup)
                {
                    StartShoot();
                }
            }
            StartCurrentPointGroup();
        }
        
    }

    /// <summary>
    /// 被玩家干掉
    /// </summary>
    public void OnKilled()
    {
        // Only the first kill call does anything; later calls are ignored.
        if (!isAlive)
        {
            return;
        }

        isAlive = false;

        // Integer Range excludes the maximum, so this picks 0 or 1 and each death animation has an
        // even chance.
        if (UnityEngine.Random.Range(0,2) == 0)
        {
            animator.SetTrigger("Dead");
        }
        else
        {
            animator.SetTrigger("Dead_Head");
        }

        fireEffect.SetActive(false);
        // Stops the repeating shot timer started by StartShoot.
        TimerManager.Destroy("RepeatShoot" + GetInstanceID());
        GameLevelController.Instance.OnEnemyBeKilled(currentLevelStepIndex);
        
        transform.DOKill();
        sequence.Kill();

        if (GameLevelController.Instance.enemysInLevel.Contains(this))
        {
            GameLevelController.Instance.enemysInLevel.Remove(this);
        }

        // Destruction waits 1.5 s, which gives the death animation time to play.
        TimerManager.AddDelayTimer("DelayDestory" + GetInstanceID(), 1.5f,
            (param) =>
            {
                Destroy(gameObject);
            });
    }
    
    public void OnKilledimmediately()
    {
        // Unlike OnKilled, this removes the object at once, with no death animation, no level
        // notification and no removal from enemysInLevel.
        TimerManager.Destroy("RepeatShoot" + GetInstanceID());
        TimerManager.Destroy("waitReachGround" + GetInstanceID());
        transform.DOKill();
        sequence.Kill();
        Destroy(gameObject);
    }

    public void StartShoot()
    {
        // This flag stops a second call from adding another repeating timer for the same enemy.
        if (isShooting)
        {
            return;
        }
        
        if (!isAlive)
        {
            return;
        }
        
        isShooting = true;
        fireEffect.SetActive(true);
        fireEffect.GetComponent<Animation>().Play();
        // The first shot hurts the player by 0.05 at once; later shots repeat every
        // normalShootInterval seconds.
        GameLevelController.Instance.playerControl.PlayerHurt(0.05f, gameObject.transform.position);


        TimerManager.AddTimerRepeat("RepeatShoot" + GetInstanceID(), normalShootInterval,
            (param) => {
                fireEffect.GetComponent<Animation>().Play();
                GameLevelController.Instance.playerControl.PlayerHurt(0.05f, gameObject.transform.position);

            });
    }
    
    public enum AniState
    {
        idle = 0,
        shoot = 1
    }
}

/// <summary>
/// 初始的时候都是匀速的
/// </summary>
[System.Serializable]
public class EnemyStep
{
    public Vector3 startPosition;         //出生位置
    public Vector3 startRotation;//启动的朝向

    public Point.AniType completeAniType;//完成路线后的动画
    public bool needShootAtTheEndGroup;//如果在循环播放的动作组中，是否在最后半段时间再开始射击
    public List<PointGroup> pointGroups;//移动动作组合
}
