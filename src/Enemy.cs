/*
 * Holds an enemy's HP and a health bar (Blood) spawned under ToolController's bloodTrans. Each
 * Hurt call lowers HP and updates the bar. The first time HP reaches 0 it runs the death steps
 * once: it notifies the controller, shows kill info, plays sounds, counts a headshot and advances
 * the guide on early levels. The bar is destroyed with the enemy.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public EnemyController enemyController;
    public float HP;
    public string enemyName;

    public Blood bloodPerfab;

    public Blood blood;

    private bool isDead;

    private void Awake()
    {
            blood = Instantiate(bloodPerfab, ToolController.Instance.bloodTrans);
            blood.enemyTrans = this.transform;
        // The bar starts invisible.
        blood.CG.alpha = 0;
    }

    public virtual void Hurt(float hurtHp, bool isHurtHead = false)
    {
        // In a level taken with the doubled-gun boost (gameStrongType 1) every shot, hitscan or
        // blast, hurts twice as hard.
        if (GameController.isGaming && GameController.Instance.gameStrongType == 1)
        {
            hurtHp *= 2;
        }
        HP -= hurtHp;

        // isDead makes the death steps run once; HP is set to 0 on the killing hit only.
        if (HP <= 0 && !isDead)
        {
            HP = 0;
            isDead = true;

            enemyController.OnKilled();

            ToolController.Instance.DisplayKillInfo(NameCreater.GetRandomName(), isHurtHead);

            if (blood != null)
            {
                // Delayed destroy, so the ReduceBlood call below still reaches the bar.
                Destroy(blood.gameObject,0.5f);
            }
                
            if (isHurtHead)
            {
                GameLevelController.Instance.playerControl.baotouCount++;
                // Integer Random.Range excludes the upper bound, so clips 1 to 3 are chosen.
                SoundControl.Instance.PlayOtherSound("敌人受到伤害/headshot" + Random.Range(1, 4), 1f);
            }
            SoundControl.Instance.PlayOtherSound("死亡/die" + Random.Range(1, 4), 1f);

            Debug.Log("Guide -->:" + GameData.Instance.currentLevelID);
            // On levels 1 to 5 each kill advances one guide step.
            if (GameData.Instance.currentLevelID <= 5)
            {
                GameUIManager.Instance.guide_step_temp++;
                GameUIManager.Instance.ActiveGuide();
            }
        }

        if (blood != null)
        {
            blood.ReduceBlood(HP);
        }
    }

    private void OnDestroy()
    {
        // Removes the bar if it was not already destroyed on death.
        if (blood != null)
        {
            Destroy(blood.gameObject);
        }
    }
}
