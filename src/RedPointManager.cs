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

    /// <summary>
    /// The dots; when left unset, MainPanel's own dots are used once it has been made.
    /// </summary>
    public GameObject lotteryRedPoint;
    public GameObject shopRedPoint;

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

    public void SyncPointState(PointType type)
    {
        if ((lotteryRedPoint == null || shopRedPoint == null) && UIManager.Instance.IsGetPanel(PanelType.MainPanel))
        {
            MainPanel mainPanel = (MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel);
            if (lotteryRedPoint == null)
                lotteryRedPoint = mainPanel.lotteryRedPoint;
            if (shopRedPoint == null)
                shopRedPoint = mainPanel.shopRedPoint;
        }
        switch (type)
        {
            case PointType.freeLottery:
                if (lotteryRedPoint != null)
                    lotteryRedPoint.SetActive(GameData.Instance.freeLotteryCount > 0);
                break;
            case PointType.freeShop:
                if (shopRedPoint != null)
                    shopRedPoint.SetActive(CanBuyShopCar());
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
