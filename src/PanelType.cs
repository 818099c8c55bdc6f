/// <summary>
/// One value per panel class; the name is also the prefab's name under Resources/UIPrefab.
/// </summary>
public enum PanelType
{
    MainPanel,
    CommitQuitPanel,
    CritMechinePanel,
    CritPanel,
    CurrencyPanel,
    FastSpeedPanel,
    GameStrongPanel,
    LevelUpPanel,
    LotteryPanel,
    LuckyPanel,
    NewCarPanel,
    OfflineRewardPanel,
    ResultPanel,
    RewardPanel,
    SelectCarPanel,
    SettingPanel,
    ShopPanel,
    SuperAirPanel,
}
