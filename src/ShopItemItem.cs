using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shop card for one item (itemData): bought with diamonds, it speeds up the income (type 1
/// x2, type 2 x5) or turns on auto-merge (type 3), each for value seconds.
/// </summary>
public class ShopItemItem : MonoBehaviour
{
    public Text nameTxt;
    public Text descTxt;
    public Text priceTxt;
    public Button buyBtn;

    private itemData data;
    private bool canBuy;

    public ShopItemItem Init(itemData data)
    {
        this.data = data;
        nameTxt.text = data.name;
        descTxt.text = data.desc;
        priceTxt.text = data.price.ToString();
        buyBtn.onClick.AddListener(BuyBtnClick);
        SyncItemState();
        return this;
    }

    /// <summary>
    /// Whether the diamonds cover the price; the shop sorts by it.
    /// </summary>
    public void SyncItemState()
    {
        canBuy = GameData.Instance.diamondsNum >= (decimal)data.price;
    }

    /// <summary>
    /// Affordable items first, each group by price.
    /// </summary>
    public float GetSortValue()
    {
        return (canBuy ? 0f : 100000f) + data.price;
    }

    private void BuyBtnClick()
    {
        if (GameData.Instance.diamondsNum < (decimal)data.price)
        {
            TipManager.ins.ShowText("钻石不足");
            return;
        }
        GameData.Instance.diamondsNum -= (decimal)data.price;
        // Each adds value seconds to the time left of its kind; GameController counts it down.
        switch (data.type)
        {
            case 1:
                GameController.Instance.AddupSpeedTime(data.value);
                break;
            case 2:
                GameController.Instance.Addup5SpeedTime(data.value);
                break;
            case 3:
                GameController.Instance.AddAutoComposeTime(data.value);
                break;
        }
        SoundControl.Instance.PlaySoundUI("GetAward");
        GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
        GameData.Instance.SaveData();
        SyncItemState();
    }
}
