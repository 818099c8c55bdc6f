/*
 * Pre-start boost popup opened through Display, which picks one of two rewards at random and shows
 * only its matching object. Closing it with either button writes
 * GameController.Instance.gameStrongType: the reward index if a rewarded video was watched, or -1
 * otherwise. After the shrink tween finishes, the main panel's MultiplayerGameRealStart runs, so
 * the game starts only once the popup is gone.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameStrongPanel : BasePanel
{
    public Button closeBtn;
    public Button adBtn;

    public GameObject[] rewardsObj;//0-降低障碍物  1-副本车辆

    [HideInInspector]
    public int rewardType;//0-降低障碍物  1-副本车辆

    private CanvasGroup CG;

    //缓动动画
    public Transform panelRoot;
    //正在关闭
    private bool Closing;

    //是否观看广告
    private bool isWatchedAd = false;

    private void Awake()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
        adBtn.onClick.AddListener(AdBtnClick);
    }

    public override void OnEnter()
    {
        this.gameObject.SetActive(true);
        panelRoot.DOKill();
        panelRoot.localScale = Vector3.zero;
        CG = this.gameObject.GetOrAddComponent<CanvasGroup>();
        CG.DOKill();
        CG.alpha = 0f;
        CG.DOFade(1f, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        Closing = false;
        MrAdManager.Instance.ShowBanner();
    }

    public override void OnExit()
    {
        if (Closing)
            return;

        Closing = true;
        CG.DOKill();
        CG.DOFade(0f, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
            Closing = false;

            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).MultiplayerGameRealStart();
        });

        //设置启动玩法模式
        if (isWatchedAd)
        {
            // gameStrongType is set right away, before the 0.2 s tween ends, so it is already in
            // place when the completion callback calls MultiplayerGameRealStart.
            GameController.Instance.gameStrongType = rewardType;
        }
        else
        {
            GameController.Instance.gameStrongType = -1;
        }

        MrAdManager.Instance.CloseBanner();
    }

    public void CloseBtnClick()
    {
        OnExit();
    }

    private void AdBtnClick()
    {
        MrAdManager.Instance.ShowIncent(() => 
        {
            // The flag is set before OnExit because OnExit reads it to choose the mode.
            isWatchedAd = true;
            OnExit();
            MrAdManager.Event("AD_superstart");
        });
    }

    public void Display()
    {
        isWatchedAd = false;
        // 奖励类型随机0/1
        rewardType = Random.Range(0, 2);

        // 降低障碍物怪兽图标or 变成双倍车辆
        for (int i = 0; i < rewardsObj.Length; i++)
        {
            if (i == rewardType)
                rewardsObj[i].SetActive(true);
            else
                rewardsObj[i].SetActive(false);
        }
        this.OnEnter();
    }
}
