using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main screen: counters, user level, crit state, speed-up and auto-merge times, the board,
/// the buttons that open the other panels, and the start of a level.
/// </summary>
public class MainPanel : BasePanel
{
    public CanvasGroup mainCG;
    public Button startBtn;

    //金币、钻石、产出速度、玩家等级
    public Text coinTxt;
    public Text diamondTxt;
    public Text speedTxt;
    public Text levelTxt;
    public Image expImg;
    //金币、钻石图标（货币飞行特效的终点）
    public Transform coinIconTrans;
    public Transform diamondIconTrans;

    //暴击保底进度和暴击加成剩余次数
    public Text critRateTxt;
    public Image critRateImg;
    public Text critStateTxt;

    //加速和自动合成
    public GameObject speedUpRoot;
    public Text speedUpTxt;
    public GameObject autoComposeRoot;
    public Text autoComposeTxt;

    //打开各面板的按钮
    public Button shopBtn;
    public Button lotteryBtn;
    public Button settingBtn;
    public Button selectCarBtn;
    public Button critMechineBtn;
    public Button currencyBtn;
    public Button luckyBtn;
    public Button rewardBtn;
    //时间道具，最高级枪达到 10 级后出现
    public Button timePropBtn;

    //抽奖、商店按钮上的红点
    public GameObject lotteryRedPoint;
    public GameObject shopRedPoint;

    //格子区
    public SlotPanel slotPanel;

    //上次抽奖所得
    [HideInInspector]
    public LotteryPanel.LotteryGift lotteryGift = LotteryPanel.LotteryGift.none;

    void Awake()
    {
        startBtn.onClick.AddListener(StartBtnClick);
        shopBtn.onClick.AddListener(() => OpenPanel(PanelType.ShopPanel));
        lotteryBtn.onClick.AddListener(() => OpenPanel(PanelType.LotteryPanel));
        settingBtn.onClick.AddListener(() => OpenPanel(PanelType.SettingPanel));
        selectCarBtn.onClick.AddListener(() => OpenPanel(PanelType.SelectCarPanel));
        critMechineBtn.onClick.AddListener(() => OpenPanel(PanelType.CritMechinePanel));
        currencyBtn.onClick.AddListener(() => OpenPanel(PanelType.CurrencyPanel));
        luckyBtn.onClick.AddListener(() => OpenPanel(PanelType.LuckyPanel));
        rewardBtn.onClick.AddListener(RewardBtnClick);
        timePropBtn.onClick.AddListener(() => OpenPanel(PanelType.FastSpeedPanel));
        timePropBtn.gameObject.SetActive(false);
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        ShowMainPanel();
        UpdateUserLevel();
        UpdateCritRateState();
    }

    private void OpenPanel(PanelType type)
    {
        SoundControl.Instance.PlaySoundUI("umenucl01");
        UIManager.Instance.GetPanel(type).OnEnter();
    }

    private void RewardBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01");
        ((RewardPanel)UIManager.Instance.GetPanel(PanelType.RewardPanel)).Display(true);
    }

    private void StartBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01");
        if (GameController.Instance.guidePanel != null && GameController.Instance.guidePanel.gameObject.activeSelf)
        {
            GameController.Instance.guidePanel.EndGuide();
        }
        ((GameStrongPanel)UIManager.Instance.GetPanel(PanelType.GameStrongPanel)).Display();
    }

    public override void UpdateCoin(double coinnum)
    {
        coinTxt.text = ((decimal)coinnum).FormatNum();
        diamondTxt.text = GameData.Instance.diamondsNum.FormatNum();
    }

    /// <summary>
    /// Re-reads coins and diamonds into the counters.
    /// </summary>
    public void RefreshCurrency()
    {
        UpdateCoin(GameData.Instance.coinNum);
    }

    /// <summary>
    /// Shows the board's coin output per second.
    /// </summary>
    public void UpdateOutputSpeed(decimal speed)
    {
        speedTxt.text = speed.FormatNum() + "/秒";
    }

    /// <summary>
    /// Shows the user level and the share of its exp gained.
    /// </summary>
    public void UpdateUserLevel()
    {
        levelTxt.text = "Lv." + GameData.Instance.currentUserLevel;
        LevelData levelData = SlotManager.Instance.GetLevelDataById(GameData.Instance.currentUserLevel);
        expImg.fillAmount = levelData == null || levelData.exp <= 0 ? 1f : Mathf.Clamp01((float)GameData.Instance.userExp / levelData.exp);
    }

    /// <summary>
    /// Shows the crit pity counter (out of 100) and the boosted merges left.
    /// </summary>
    public void UpdateCritRateState()
    {
        critRateTxt.text = Slot.basevalue + "/100";
        critRateImg.fillAmount = Mathf.Clamp01(Slot.basevalue / 100f);
        UpdateCritState();
    }

    /// <summary>
    /// Shows the boosted merges left (bought in CritMechinePanel).
    /// </summary>
    public void UpdateCritState()
    {
        critStateTxt.text = Slot.goldNum.ToString();
    }

    /// <summary>
    /// Shows the running speed-up and auto-merge with their time left.
    /// </summary>
    public void CheckShowAwardRoot()
    {
        GameData data = GameData.Instance;
        int multiple = GameController.Instance.GetSpeedMultiple();
        speedUpRoot.SetActive(multiple > 1);
        if (multiple > 1)
        {
            float time = multiple == 5 ? data.speedX5Time : data.speedX2Time;
            speedUpTxt.text = "x" + multiple + " " + UtilTools.TimeFormatWithoutHour((int)time);
        }
        autoComposeRoot.SetActive(GameController.isAutoCompose);
        autoComposeTxt.text = data.autoComposeTime > 0 ? UtilTools.TimeFormatWithoutHour((int)data.autoComposeTime) : "";
    }

    /// <summary>
    /// Shows the time prop, which opens FastSpeedPanel.
    /// </summary>
    public void UnlockTimeProp()
    {
        timePropBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the main screen and starts the current level.
    /// </summary>
    public void MultiplayerGameRealStart()
    {
        mainCG.alpha = 0;
        mainCG.blocksRaycasts = false;
        GameController.isGaming = true;
        GameLevelController.Instance.StartGame(GameData.Instance.currentLevelID);
    }

    /// <summary>
    /// Brings the main screen back after a level.
    /// </summary>
    public void ShowMainPanel()
    {
        GameController.isGaming = false;
        mainCG.alpha = 1;
        mainCG.blocksRaycasts = true;
        RefreshCurrency();
    }
}
