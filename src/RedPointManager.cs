using UnityEngine;

/// <summary>
/// Red dots on the main screen: free lottery spins left, and a shop car the coins can pay for.
/// It is found on the "Scripts" object the first time Instance is used.
/// </summary>
public class RedPointManager : MonoBehaviour
{
    public enum PointType
    {
        freeLottery,
        freeShop,
    }

    private static RedPointManager _instance;
    public static RedPointManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.Find("Scripts").GetComponent<RedPointManager>();
            }
            return _instance;
        }
    }

    void Start()
    {
        SyncPointState(PointType.freeLottery);
        SyncPointState(PointType.freeShop);
        GameController.EventDispatcher.AddEventListener<double>("event_updatecoin", OnUpdateCoin);
    }

    void OnDestroy()
    {
        GameController.EventDispatcher.RemoveEventListener<double>("event_updatecoin", OnUpdateCoin);
    }

    /// <summary>
    /// Coins change every second, so the shop dot follows the counter; the lottery dot is refreshed
    /// too, since its object may only exist after Start (MainPanel is made at the game's start).
    /// </summary>
    private void OnUpdateCoin(double coin)
    {
        SyncPointState(PointType.freeLottery);
        SyncPointState(PointType.freeShop);
    }

    /// <summary>
    /// Shows or hides one of MainPanel's dots, once MainPanel has been made.
    /// </summary>
    public void SyncPointState(PointType type)
    {
        if (!UIManager.Instance.IsGetPanel(PanelType.MainPanel))
            return;
        MainPanel mainPanel = (MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel);
        switch (type)
        {
            case PointType.freeLottery:
                mainPanel.lotteryRedPoint.SetActive(GameData.Instance.freeLotteryCount > 0);
                break;
            case PointType.freeShop:
                mainPanel.shopRedPoint.SetActive(CanBuyShopCar());
                break;
        }
    }

    /// <summary>
    /// The shop sells the cars up to maxCarLevel; true when the coins cover one of their prices.
    /// </summary>
    private bool CanBuyShopCar()
    {
        for (int id = 1; id <= GameData.Instance.maxCarLevel && id <= GameData.MaxCount; id++)
        {
            if (GameData.Instance.coinNum >= (double)SlotManager.Instance.GetCarItemById(id).Buy_Gold)
                return true;
        }
        return false;
    }
}
