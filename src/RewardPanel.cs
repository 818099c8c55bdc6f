/*
 * Shows a bonus worth thirty minutes of coin output and grants it when either button closes the
 * panel. Display chooses the reward layout and the reward type and then opens the panel. OnEnter
 * computes the amount from the current output speed and resets isGet. Both buttons pay only while
 * isGet is false, so the amount is added at most once per opening.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Engine;

public class RewardPanel : BasePanel
{
    public Text rewardCoinTxt;

    /// <summary>
    /// Coin amount recomputed by GetRewardHalfHour on each OnEnter and added by the buttons when
    /// rewardType is 1.
    /// </summary>
    decimal reward1;
    
    public Button closeBtn;
    public Button getBtn;

    public GameObject thirtyIncomeObj;
    public GameObject threeRewardObj;
    /// <summary>
    /// Reset in OnEnter and set once the reward has been handled, so a second button press pays
    /// nothing.
    /// </summary>
    bool isGet;

    /// <summary>
    /// A value of 1 pays the thirty-minute coins; 2 shows the triple-reward layout and adds nothing
    /// in this panel.
    /// </summary>
    int rewardType;

    private CanvasGroup CG;
    public Transform panelRoot;


    void Awake()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
        getBtn.onClick.AddListener(GetBtnClick);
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
        this.closing = false;
        rewardCoinTxt.text = GetRewardHalfHour();
        isGet = false;


        MrAdManager.Instance.ShowBanner();
    }

    bool closing = false;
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
        });
        MrAdManager.Instance.CloseBanner();
    }
    //当前金币每秒生产量*30min
    string GetRewardHalfHour()
    {
        // Multiplies per-second output by 1800 seconds and returns the formatted amount. For
        // example, 10 per second gives 18000.
        double temp = (double)SlotPanel.Instance.UpdateOutputSpeed();
        reward1 = (decimal)(temp * 1800);
        return reward1.FormatNum() ;
    }

    void CloseBtnClick()
    {
        // Closing also pays the reward unless GetBtnClick has already done so.
        if (!isGet)
        {
            if (rewardType == 1)
            {
                SoundControl.Instance.PlaySoundUI("GetAward", 1f);
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, getBtn.transform.position, 0f);
                GameData.Instance.coinNum +=(double) reward1;
                GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
            }
            isGet = true;
        }

        OnExit();
    }
    //获取按钮
    void GetBtnClick()
    {
        if (!isGet)
        {
            if (rewardType == 1)
            {
                SoundControl.Instance.PlaySoundUI("GetAward", 1f);
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, getBtn.transform.position, 0f);
                GameData.Instance.coinNum += (double)reward1;
                GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
            }
            // isGet is set before CloseBtnClick is called, so that method skips paying again and
            // only closes.
            isGet = true;
            CloseBtnClick();
        }
    }


    public void Display(bool threeRewardtoIncome)
    {
        threeRewardtoIncome = true;
        if (threeRewardtoIncome)
        {
            thirtyIncomeObj.SetActive(true);
            threeRewardObj.SetActive(false);
            rewardType = 1;
            Debug.Log("获取奖励：30分钟金币");
        }
        else
        {
            thirtyIncomeObj.SetActive(false);
            threeRewardObj.SetActive(true);
            rewardType = 2;
            Debug.Log("获取奖励：三倍奖励");
        }
        // OnEnter is called last, so the layout is set before the panel fades in and the amount is
        // recomputed.
        OnEnter();
    }
}
