/*
 * Shows the popup for a newly obtained car level. SetNewCar fills in the art, the level text and
 * the diamond amount, and then OnEnter animates the panel in. OnEnter also pauses auto-compose by
 * raising a shared open-panel counter, which OnExit lowers again. If a game is running when the
 * panel opens, it stays invisible and ignores clicks until Update sees the game end and reveals
 * it. The player claims through RewardBtnClick, or through FreeBtnClick after a rewarded ad, and
 * both routes close through OnExit.
 */
using Engine;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NewCarPanel : BasePanel
{
    public Text coinTxt;
    public Text currencyTxt;
    public Text diamondTxt;
    public Text CarNameTxt;
    public Text CarBilityTxt;
    public Image carImage;
    public GameObject diamondReward;
    public GameObject freeDiamondReward;
    /// <summary>
    /// Cached in Awake from the diamondReward object, so that object must carry a Text component.
    /// </summary>
    Text diamondrewardTxt;

    public Button rewardBtn;

    public Button freeBtn;

    /// <summary>
    /// Set for car IDs 7 and above by SetNewCar; it is read only by the log line in RewardBtnClick.
    /// </summary>
    bool isBigSeven;
    /// <summary>
    /// Snapshot of GameController.isGaming taken in SetNewCar. OnExit uses it to decide whether to
    /// call UpdateGameCar, so the decision reflects the state when the car was set, not when the
    /// panel closes.
    /// </summary>
    bool isGamingActive;

    public GuidePanel guideStart;
    public int carID;


    /// <summary>
    /// Diamond amount for the current car, taken from newcar_addiamond or newcar_diamond depending
    /// on the ID. FreeBtnClick adds it when the ad reward arrives.
    /// </summary>
    public int diamondreward;
    private CanvasGroup CG;
    public Transform panelRoot;
    /// <summary>
    /// True while the panel was opened during a game and is being kept hidden; Update polls it
    /// every frame.
    /// </summary>
    private bool isHide;

    private void Awake()
    {
        diamondrewardTxt = diamondReward.GetComponent<Text>();
        rewardBtn.onClick.AddListener(RewardBtnClick); 
        freeBtn.onClick.AddListener(FreeBtnClick);
    }

    private void OnEnable()
    {
        diamondTxt.text = GameData.Instance.diamondsNum.FormatNum();
        currencyTxt.text = GameData.Instance.currencyNum.FormatNum();
    }


    /// <summary>
    /// Reveals a panel that OnEnter hid during gameplay as soon as the game stops. Clearing isHide
    /// first makes the reveal happen once.
    /// </summary>
    void Update()
    {
        if (isHide && !GameController.isGaming)
        {
            isHide = false;
            ShowPanel();
        }
    }

    public void SetNewCar(CarItem carItem)
    {
        isGamingActive = GameController.isGaming;
        carImage.sprite = Resources.Load<Sprite>(carItem.SpritePath);
        carImage.SetNativeSize();
        CarNameTxt.text = "Lv." + carItem.ID;
        CarBilityTxt.text = "操控+" + carItem.desccontrol;
        carID = carItem.ID;

        // Car level 10 or higher unlocks the time prop on the main panel. This check runs on every
        // SetNewCar call.
        if (carItem.ID >= 10)
        {
            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UnlockTimeProp();
        }

        // For IDs of 7 and above the ad-gated diamond amount is shown.
        if (carItem.ID >= 7)
        {//钻石、广告
            isBigSeven = true;
            diamondreward = carItem.newcar_addiamond;
            // In this branch, visibility of the ad button and the diamond label is handed to
            // AdObjActive rather than set directly.
            GameController.Instance.AdObjActive(freeBtn.gameObject);
            GameController.Instance.AdObjActive(diamondReward);
        }
        else
        {
            isBigSeven = false;
            diamondreward = carItem.newcar_diamond;
            // Below ID 7 the ad button and the diamond label are hidden, so only the plain reward
            // button is offered. For example, ID 5 takes the newcar_diamond amount but shows no
            // free path.
            diamondReward.SetActive(false);
            freeBtn.gameObject.SetActive(false);
        }
        rewardBtn.gameObject.SetActive(true);
        diamondrewardTxt.text = diamondreward.ToString();
        // Analytics event recording the car level reached.
        MrAdManager.Event("car_level", "owncarlevel", carItem.ID.ToString());
    }

    void CloseBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01", 1f);
        OnExit();
    }


    public override void OnEnter()
    {
        // Each OnEnter raises the shared counter and OnExit lowers it. The pause is lifted only
        // when the count drops to zero, so overlapping panels keep auto-compose paused until the
        // last one closes.
        GameController.isAutoComposePause = true;
        GameController.isAutoCompPausePanelNum++;
        Debug.Log("1-------数目：" + GameController.isAutoCompPausePanelNum + "[-----状态]：" + GameController.isAutoComposePause.ToString());

        SoundControl.Instance.PlaySoundUI("level_up", 1f);
        gameObject.SetActive(true);
        // Running tweens are killed before scale and alpha are reset, so a half-finished close
        // animation cannot fight the new open animation.
        panelRoot.DOKill();
        panelRoot.localScale = Vector3.zero;
        CG = gameObject.GetOrAddComponent<CanvasGroup>();
        CG.DOKill();
        CG.alpha = 0.0f;
        // During gameplay the fade-in is skipped and HidePanel makes the panel transparent and
        // unclickable; Update later calls ShowPanel.
        if (!GameController.isGaming)
        {
            CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
            isHide = false;
            CG.blocksRaycasts = true;
        }
        else
        {
            isHide = true;
            HidePanel();
        }
        // SetUpdate(true) runs the tween on unscaled time, so it still plays when the time scale
        // is zero.
        panelRoot.DOScale(Vector3.one, .2f).SetUpdate(true).SetEase(Ease.OutBack);
        closing = false;
        MrAdManager.Instance.ShowBanner();
    }
    /// <summary>
    /// Set at the start of OnExit and cleared only when the scale-down tween completes. Both claim
    /// buttons check it, so taps during the fade-out are ignored.
    /// </summary>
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

            // Closing the car with ID 2 starts the first guide animation once the panel is fully
            // hidden.
            if (carID == 2)
            {
                GameController.Instance.guidePanel.FirstGuideAnim();
            }
        });
        if (isGamingActive)
        {
            GameController.Instance.UpdateGameCar();
        }
        GameController.isAutoCompPausePanelNum--;
        // The pause is lifted only when no counted panel remains open and auto-compose is switched
        // on.
        if (GameController.isAutoCompPausePanelNum <= 0 && GameController.isAutoCompose)
        {
            GameController.isAutoComposePause = false;
        }
        Debug.Log("2-------数目：" + GameController.isAutoCompPausePanelNum + "[-----状态]：" + GameController.isAutoComposePause.ToString());
        MrAdManager.Instance.CloseBanner();
    }



    public override void ShowPanel()
    {
        CG.alpha = 1;
        CG.blocksRaycasts = true;

    }

    public override void HidePanel()
    {
        CG.alpha = 0;
        CG.blocksRaycasts = false;
    }

    void RewardBtnClick()
    {
        if (closing) return;
        SoundControl.Instance.PlaySoundUI("GetAward", 1f);
        Debug.Log("++++++++++++"+diamondreward+"++++++++++"+isBigSeven);
        OnExit();
        // Broadcasts the current coin total through event_updatecoin so that listeners refresh
        // their display.
        GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
        MrAdManager.Event("unlock1", "", "");
    }


    void FreeBtnClick()
    {
        if (closing) return;
        // The reward runs inside the callback given to ShowIncent. The closing check happens
        // before the ad plays, not inside the callback.
        MrAdManager.Instance.ShowIncent(() =>
        {
            SoundControl.Instance.PlaySoundUI("GetAward", 1f);
            // The fly-in effect plays only for a positive amount, while the add below always runs.
            if (diamondreward > 0)
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100, diamondReward.transform.position, 0f);
            GameData.Instance.diamondsNum +=(decimal)diamondreward;
            OnExit();
            GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
            MrAdManager.Event("unlock2", "", "");
        });
    }

    public override void UpdateCoin(double coinnum)
    {
        // Updates are ignored while the panel is inactive in the hierarchy.
        if (gameObject.activeInHierarchy)
        {
            string tempStr = "";
            tempStr = ((decimal)coinnum).FormatNum();
            coinTxt.text = tempStr;
        }
    }
}
