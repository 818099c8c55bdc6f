/*
 * Offers the coins earned while the game was closed. SetReward stores and shows the amount, and
 * OnEnter animates the panel in and shows a banner. The player can take the amount, double it
 * through a rewarded ad, or close without claiming. All three routes end in OnExit, whose closing
 * flag both claim buttons check, so a second tap during the fade-out cannot add coins again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class OfflineRewardPanel : BasePanel
{
    public Button rewardBtn;
    public Button doubleBtn;
    public Button closeBtn;
    public Text rewardText;
    public Transform coinFactory;
    private CanvasGroup CG;
    public Transform panelRoot;
    /// <summary>
    /// Set by SetReward, which must run before a claim. Otherwise a claim adds the previous or
    /// default value.
    /// </summary>
    private double reward;

    void Awake()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
        rewardBtn.onClick.AddListener(RewardBtnClick);
        doubleBtn.onClick.AddListener(DoubleBtnClick);
    }

    void OnEnable()
    {
    }

    void CloseBtnClick()
    {
        // Closing this way adds no coins.
        OnExit();
        SoundControl.Instance.PlaySoundUI("umenucl01", 1f);
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        panelRoot.DOKill();
        panelRoot.localScale = Vector3.zero;
        CG = gameObject.GetOrAddComponent<CanvasGroup>();
        CG.DOKill();
        CG.alpha = 0.0f;
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        panelRoot.DOScale(Vector3.one, .2f).SetUpdate(true).SetEase(Ease.OutBack);
        closing = false;
        // Whether the ad button shows is left to AdObjActive.
        GameController.Instance.AdObjActive(doubleBtn.gameObject);
        MrAdManager.Event("downprofit4", "", "");
        MrAdManager.Instance.ShowBanner();
    }

    private bool closing;
    public override void OnExit()
    {
        if (closing) return;
        closing = true;
        CG.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        panelRoot.DOScale(Vector3.zero, .2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
            closing = false;
            // Removes the named timer only once the panel has fully closed.
            TimerManager.Destroy("UpSpeedPanelShowTime");
        });
        MrAdManager.Event("downprofit3", "", "");
        MrAdManager.Instance.CloseBanner();
    }


    public void SetReward(double _reward)
    {
        reward = _reward;
        rewardText.text = ((decimal)reward).FormatNum();
    }
    void RewardBtnClick()
    {
        if (closing) return;
        SoundControl.Instance.PlaySoundUI("GetAward", 1f);
        CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, coinFactory.position, 0f);
        GameData.Instance.coinNum += reward;
        OnExit();
        MrAdManager.Event("downprofit1", "", "");
    }

    void DoubleBtnClick()
    {
        if (closing) return;
        MrAdManager.Instance.ShowIncent(() =>
        {
            SoundControl.Instance.PlaySoundUI("GetAward", 1f);
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, coinFactory.position, 0f);
            // Watching the ad grants twice the stored amount; for example, 500 becomes 1000.
            GameData.Instance.coinNum += reward * 2;
            OnExit();
            MrAdManager.Event("downprofit2", "", "");
        });
    }


    /// <summary>
    /// Abbreviates a number by powers of 1000 with two decimals. For example, 1234567 falls in the
    /// million band and gives 1.23m. Anything from 1e15 upward is shown as 999.00t.
    /// </summary>
    string NumToString(double num)
    {
        string value = "";
        if (num < 1000)
        {
            value = num.ToString();
        }
        else if (num < 1000 * 1000)
        {
            value = (num / 1000).ToString("f2") + "k";
        }
        else if (num < 1000 * 1000 * 1000)
        {
            value = (num / (1000 * 1000)).ToString("f2") + "m";
        }
        else if (num < 1.0e12)
        {
            value = (num / (1000 * 1000 * 1000)).ToString("f2") + "b";
        }
        else if (num < 1.0e15)
        {
            value = (num / (1.0e12)).ToString("f2") + "t";
        }
        else
        {
            value = 999.ToString("f2") + "t";
        }
        return value;
    }
}
