/*
 * Holds the player's save in one shared instance. The first read of Instance creates it and fills
 * it from PlayerPrefs through LoadData, and SaveData writes every field back under the same keys.
 * Coins, diamonds, service points and the quit time are stored as invariant-culture strings. The
 * first three are read back with TryParse, so a missing or unreadable value becomes zero. Sound,
 * music and vibration switches are read and written in PlayerPrefs directly, without a field. The
 * crit values kept as statics on Slot are saved and loaded with the rest.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's save: currencies, levels, the board's cars and timers, kept in PlayerPrefs by
/// SaveData and read back by LoadData.
/// </summary>
public class GameData
{
    /// <summary>
    /// The number of cars (guns); ids run 1..MaxCount.
    /// </summary>
    public const int MaxCount = 33;

    private static GameData _instance;
    public static GameData Instance
    {
        get
        {
            // Created and loaded once; later reads return the same object without reading
            // PlayerPrefs again.
            if (_instance == null)
            {
                _instance = new GameData();
                _instance.LoadData();
            }
            return _instance;
        }
    }

    //声音、音乐、震动开关：0 开，1 关
    public static int SoundOpen
    {
        // The default is 0, so a new install starts with all three switches on.
        get { return PlayerPrefs.GetInt("SoundOpen", 0); }
        set { PlayerPrefs.SetInt("SoundOpen", value); }
    }

    public static int MusicOpen
    {
        get { return PlayerPrefs.GetInt("MusicOpen", 0); }
        set { PlayerPrefs.SetInt("MusicOpen", value); }
    }

    public static int ZDOpen
    {
        get { return PlayerPrefs.GetInt("ZDOpen", 0); }
        set { PlayerPrefs.SetInt("ZDOpen", value); }
    }

    public double coinNum;
    public decimal diamondsNum;
    //汽车服务积分
    public decimal currencyNum;
    //拥有的最高等级车辆
    public int maxCarLevel;
    //当前关卡
    public int currentLevelID;
    //玩家等级和经验
    public int currentUserLevel;
    public int userExp;
    //使用中的枪
    public int usingGun;
    //免费抽奖次数及恢复时间（Ticks）
    public int freeLotteryCount;
    public string restorefreeTime;
    //格子上的车辆id，0 为空
    public int[] slotCarIds = new int[0];
    //上次存档的时间（Ticks），0 为从未存档
    public long quitTime;
    //加速、自动合成剩余秒数
    public float speedX2Time;
    public float speedX5Time;
    public float autoComposeTime;

    /// <summary>
    /// Adds coins.
    /// </summary>
    public void OutputCoin(decimal num)
    {
        // The decimal is turned into a double, so only about 15 to 17 significant digits of the
        // sum are kept.
        coinNum += (double)num;
    }

    /// <summary>
    /// Reads the save; a missing key gives the new-game value.
    /// </summary>
    public void LoadData()
    {
        // Coins are saved with the round-trip format R, so a count like 0.1 reads back as the same
        // double.
        coinNum = ParseDouble(PlayerPrefs.GetString("CoinNum", "0"));
        diamondsNum = ParseDecimal(PlayerPrefs.GetString("DiamondsNum", "0"));
        currencyNum = ParseDecimal(PlayerPrefs.GetString("CurrencyNum", "0"));
        maxCarLevel = PlayerPrefs.GetInt("MaxCarLevel", 1);
        currentLevelID = PlayerPrefs.GetInt("CurrentLevelID", 1);
        currentUserLevel = PlayerPrefs.GetInt("UserLevel", 1);
        userExp = PlayerPrefs.GetInt("UserExp", 0);
        usingGun = PlayerPrefs.GetInt("UsingGun", 1);
        freeLotteryCount = PlayerPrefs.GetInt("FreeLotteryCount", 3);
        restorefreeTime = PlayerPrefs.GetString("RestoreFreeTime", "");
        // A new game starts with two level-1 cars for the first merge.
        slotCarIds = ParseIds(PlayerPrefs.GetString("SlotCars", "1,1"));
        quitTime = UtilTools.LongParse(PlayerPrefs.GetString("QuitTime", "0"));
        speedX2Time = PlayerPrefs.GetFloat("SpeedX2Time", 0);
        speedX5Time = PlayerPrefs.GetFloat("SpeedX5Time", 0);
        autoComposeTime = PlayerPrefs.GetFloat("AutoComposeTime", 0);
        Slot.basevalue = PlayerPrefs.GetInt("CritBaseValue", 0);
        Slot.goldNum = PlayerPrefs.GetInt("CritGoldNum", 0);
    }

    /// <summary>
    /// Writes the save, with the board's cars as they are now and now as the quit time.
    /// </summary>
    public void SaveData()
    {
        // The board is read only while MainPanel and SlotPanel exist; otherwise the cars last
        // loaded are written back unchanged.
        if (UIManager.Instance.IsGetPanel(PanelType.MainPanel) && SlotPanel.Instance != null)
        {
            slotCarIds = SlotPanel.Instance.GetCarIds();
        }
        // Ticks of the local clock, taken at each save.
        quitTime = DateTime.Now.Ticks;
        PlayerPrefs.SetString("CoinNum", coinNum.ToString("R", CultureInfo.InvariantCulture));
        PlayerPrefs.SetString("DiamondsNum", diamondsNum.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.SetString("CurrencyNum", currencyNum.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt("MaxCarLevel", maxCarLevel);
        PlayerPrefs.SetInt("CurrentLevelID", currentLevelID);
        PlayerPrefs.SetInt("UserLevel", currentUserLevel);
        PlayerPrefs.SetInt("UserExp", userExp);
        PlayerPrefs.SetInt("UsingGun", usingGun);
        PlayerPrefs.SetInt("FreeLotteryCount", freeLotteryCount);
        PlayerPrefs.SetString("RestoreFreeTime", restorefreeTime ?? "");
        // An empty board is saved as an empty string; since the key then exists, the next load
        // gets no cars rather than the new-game pair.
        PlayerPrefs.SetString("SlotCars", string.Join(",", slotCarIds));
        PlayerPrefs.SetString("QuitTime", quitTime.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.SetFloat("SpeedX2Time", speedX2Time);
        PlayerPrefs.SetFloat("SpeedX5Time", speedX5Time);
        PlayerPrefs.SetFloat("AutoComposeTime", autoComposeTime);
        PlayerPrefs.SetInt("CritBaseValue", Slot.basevalue);
        PlayerPrefs.SetInt("CritGoldNum", Slot.goldNum);
    }

    private static double ParseDouble(string s)
    {
        double value;
        // On failure value is 0; NumberStyles.Float also accepts an exponent, as in 1.5E+20.
        double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        return value;
    }

    private static decimal ParseDecimal(string s)
    {
        decimal value;
        // Text that is unreadable or out of decimal's range gives 0.
        decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        return value;
    }

    private static int[] ParseIds(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return new int[0];
        }
        string[] parts = s.Split(',');
        int[] ids = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            // A part that is not a whole number becomes 0, an empty slot: "1,,3" gives [1, 0, 3].
            int.TryParse(parts[i], out ids[i]);
        }
        return ids;
    }
}
