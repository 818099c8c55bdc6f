using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start of the game (on the "Scripts" object): loads the save, opens the main screen,
/// restores the board, pays the offline reward, then earns coins every second, runs the
/// speed-ups and auto-merge, and levels the user up.
/// </summary>
public class GameController : MonoBehaviour
{
    private static GameController _instance;
    public static GameController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.Find("Scripts").GetComponent<GameController>();
            }
            return _instance;
        }
    }

    public static Engine.EventDispatcher EventDispatcher = new Engine.EventDispatcher();

    //自动合成开启、暂停，以及暂停它的面板数
    public static bool isAutoCompose;
    public static bool isAutoComposePause;
    public static int isAutoCompPausePanelNum;
    //关卡进行中
    public static bool isGaming;

    //新手引导：guidePanelB 提示合成，guidePanel 提示开始游戏
    public GuidePanel guidePanel;
    public GuidePanel guidePanelB;
    //0 引导未完成，1 已完成
    [HideInInspector]
    public int isGuide;

    //关卡加成：-1 无，0 削弱敌人，1 副本车辆
    [HideInInspector]
    public int gameStrongType = -1;

    //关卡伤害系数：按最高级枪解锁后经过的关卡数
    [HideInInspector]
    public List<float> gunsSingleDamageList = new List<float>
    {
        1f, 0.96f, 0.92f, 0.88f, 0.84f, 0.8f, 0.76f, 0.72f, 0.68f, 0.64f, 0.6f, 0.56f, 0.52f, 0.48f,
        0.45f, 0.42f, 0.39f, 0.36f, 0.33f, 0.3f, 0.27f, 0.24f, 0.21f, 0.18f, 0.16f, 0.14f, 0.12f
    };
    //使用中的枪比最高级枪低几级时的伤害系数
    [HideInInspector]
    public List<float> gunsCurDamagePercentList = new List<float>
    {
        1f, 0.98f, 0.96f, 0.94f, 0.92f, 0.9f, 0.88f, 0.86f, 0.84f, 0.82f, 0.8f, 0.78f, 0.76f,
        0.74f, 0.72f, 0.7f, 0.68f, 0.66f, 0.64f, 0.62f, 0.6f, 0.58f, 0.56f, 0.54f, 0.52f, 0.5f
    };

    /// <summary>
    /// The gun in use (the previewed one).
    /// </summary>
    public int currentCarId
    {
        get { return GameData.Instance.usingGun; }
    }

    //等待空格子的礼盒类型
    private List<int> pendingBoxes = new List<int>();
    private float nextSecond;
    private Vibrator vibrator;

    void Awake()
    {
        _instance = this;
        // A new scene starts with fresh flags.
        isAutoCompose = false;
        isAutoComposePause = false;
        isAutoCompPausePanelNum = 0;
        isGaming = false;
        EventDispatcher.AddEventListener<double>("event_updatecoin", OnUpdateCoin);
        EventDispatcher.AddEventListener<decimal>("event_outputspeed", OnOutputSpeed);
        EventDispatcher.AddEventListener<int>("event_getexp", OnGetExp);
    }

    void OnDestroy()
    {
        EventDispatcher.RemoveEventListener<double>("event_updatecoin", OnUpdateCoin);
        EventDispatcher.RemoveEventListener<decimal>("event_outputspeed", OnOutputSpeed);
        EventDispatcher.RemoveEventListener<int>("event_getexp", OnGetExp);
    }

    void OnApplicationQuit()
    {
        GameData.Instance.SaveData();
    }

    void Start()
    {
        GameData data = GameData.Instance;
        data.LoadData();
        isGuide = PlayerPrefs.GetInt("MergeGuide", 0);
        int[] carIds = data.slotCarIds;

        MainPanel mainPanel = (MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel);
        mainPanel.OnEnter();
        SlotPanel.Instance.UpdateLockState();
        SlotPanel.Instance.RestoreCars(carIds);
        if (data.maxCarLevel >= 10)
        {
            mainPanel.UnlockTimeProp();
        }
        if (data.autoComposeTime > 0)
        {
            isAutoCompose = true;
        }
        EventDispatcher.DispatchEvent<decimal>("event_outputspeed", SlotPanel.Instance.UpdateOutputSpeed());
        EventDispatcher.DispatchEvent<double>("event_updatecoin", data.coinNum);
        mainPanel.CheckShowAwardRoot();

        GiveOfflineReward();

        guidePanel.gameObject.SetActive(false);
        if (isGuide == 0)
        {
            guidePanelB.FirstGuideAnim();
        }
        else
        {
            guidePanelB.gameObject.SetActive(false);
        }
        SoundControl.Instance.PlaySoundBG("bensound-dance");
        UpdataCarPreView(SlotManager.Instance.GetCarItemById(data.usingGun), true);
        data.SaveData();
        nextSecond = Time.time + 1;
    }

    void Update()
    {
        // Income, timers and the save run once a game second.
        while (Time.time >= nextSecond)
        {
            nextSecond += 1;
            OneSecond();
        }
    }

    private void OneSecond()
    {
        GameData data = GameData.Instance;
        data.OutputCoin(SlotPanel.Instance.UpdateOutputSpeed() * GetSpeedMultiple());
        data.speedX2Time = Mathf.Max(0, data.speedX2Time - 1);
        data.speedX5Time = Mathf.Max(0, data.speedX5Time - 1);
        if (data.autoComposeTime > 0)
        {
            data.autoComposeTime = Mathf.Max(0, data.autoComposeTime - 1);
            if (data.autoComposeTime <= 0)
            {
                isAutoCompose = false;
                isAutoComposePause = false;
            }
        }
        PlacePendingBoxes();
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).CheckShowAwardRoot();
        EventDispatcher.DispatchEvent<double>("event_updatecoin", data.coinNum);
        data.SaveData();
    }

    /// <summary>
    /// The income multiple now: 5 while the x5 speed-up runs, else 2 while the x2 one runs, else 1.
    /// </summary>
    public int GetSpeedMultiple()
    {
        if (GameData.Instance.speedX5Time > 0)
            return 5;
        if (GameData.Instance.speedX2Time > 0)
            return 2;
        return 1;
    }

    /// <summary>
    /// Coin income x2 for the given seconds, added to the time left.
    /// </summary>
    public void AddupSpeedTime(float seconds = 600)
    {
        GameData.Instance.speedX2Time += seconds;
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).CheckShowAwardRoot();
        GameData.Instance.SaveData();
    }

    /// <summary>
    /// Coin income x5 for the given seconds, added to the time left.
    /// </summary>
    public void Addup5SpeedTime(float seconds = 300)
    {
        GameData.Instance.speedX5Time += seconds;
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).CheckShowAwardRoot();
        GameData.Instance.SaveData();
    }

    /// <summary>
    /// Auto-merge for the given seconds, added to the time left.
    /// </summary>
    public void AddAutoComposeTime(float seconds)
    {
        GameData.Instance.autoComposeTime += seconds;
        isAutoCompose = true;
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).CheckShowAwardRoot();
        GameData.Instance.SaveData();
    }

    /// <summary>
    /// Puts count gift boxes of boxType on empty slots; those that find no room wait for one.
    /// </summary>
    public void AddFreeCar(int count, int boxType)
    {
        for (int i = 0; i < count; i++)
        {
            pendingBoxes.Add(boxType);
        }
        PlacePendingBoxes();
    }

    private void PlacePendingBoxes()
    {
        while (pendingBoxes.Count > 0)
        {
            Slot slot = SlotPanel.Instance.GetEmptySlot();
            if (slot == null)
                return;
            slot.AddBox(pendingBoxes[0]);
            pendingBoxes.RemoveAt(0);
        }
    }

    /// <summary>
    /// Shows the object when ads are on, hides it otherwise; returns whether it is shown.
    /// </summary>
    public bool AdObjActive(GameObject go)
    {
        go.SetActive(TJCfg.adOpen);
        return TJCfg.adOpen;
    }

    /// <summary>
    /// Shows a native-ad object only on the oppo channel.
    /// </summary>
    public void OPPONativeAdObj(GameObject go)
    {
        go.SetActive(VELMENEX.APP.Api.channel == "oppo");
    }

    /// <summary>
    /// A short vibration of the given seconds.
    /// </summary>
    public void NativeShock(float seconds)
    {
        if (vibrator == null)
        {
            vibrator = new Vibrator();
        }
        vibrator.vibrate((long)(seconds * 1000));
    }

    /// <summary>
    /// Makes the car the gun in use and shows it in the preview; isInit skips the save.
    /// </summary>
    public void UpdataCarPreView(CarItem item, bool isInit)
    {
        GameData.Instance.usingGun = item.ID;
        if (!isInit)
        {
            GameData.Instance.SaveData();
        }
        PreviewController.Instance.UpdatePreviewGun();
    }

    /// <summary>
    /// Gives the level's player the gun in use.
    /// </summary>
    public void UpdateGameCar()
    {
        GameLevelController.Instance.playerControl.Init();
    }

    private void GiveOfflineReward()
    {
        GameData data = GameData.Instance;
        if (data.quitTime <= 0)
            return;
        double seconds = (DateTime.Now - new DateTime(data.quitTime)).TotalSeconds;
        float multiple = 0;
        foreach (offlinerewardData row in Table<offlinerewardData>.Rows)
        {
            if (seconds >= row.min_time && seconds < row.max_time)
            {
                multiple = row.revenue_multiple;
            }
        }
        double reward = (double)SlotPanel.Instance.UpdateOutputSpeed() * seconds * multiple;
        if (reward <= 0)
            return;
        OfflineRewardPanel panel = (OfflineRewardPanel)UIManager.Instance.GetPanel(PanelType.OfflineRewardPanel);
        panel.SetReward(Math.Floor(reward));
        panel.OnEnter();
    }

    private void OnUpdateCoin(double coinnum)
    {
        foreach (BasePanel panel in UIManager.Instance.GetCreatedPanels())
        {
            panel.UpdateCoin(coinnum);
        }
    }

    private void OnOutputSpeed(decimal speed)
    {
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateOutputSpeed(speed);
    }

    /// <summary>
    /// Adds exp; each level's exp passed raises the user level, opens LevelUpPanel with the new
    /// level's rewards and unlocks its slots.
    /// </summary>
    private void OnGetExp(int exp)
    {
        GameData data = GameData.Instance;
        data.userExp += exp;
        LevelData current = SlotManager.Instance.GetLevelDataById(data.currentUserLevel);
        LevelData next = SlotManager.Instance.GetLevelDataById(data.currentUserLevel + 1);
        bool levelUp = false;
        while (current != null && next != null && data.userExp >= current.exp)
        {
            data.userExp -= current.exp;
            data.currentUserLevel++;
            levelUp = true;
            current = next;
            next = SlotManager.Instance.GetLevelDataById(data.currentUserLevel + 1);
        }
        if (levelUp)
        {
            SlotPanel.Instance.UpdateLockState();
            LevelUpPanel panel = (LevelUpPanel)UIManager.Instance.GetPanel(PanelType.LevelUpPanel);
            panel.OnEnter();
            panel.GetReward(current.addPlaneNum, current.coinNum, current.diamondNum);
        }
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateUserLevel();
        data.SaveData();
    }
}
