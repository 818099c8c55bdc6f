using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shop card for one car: bought with coins or diamonds onto the first empty board slot. Cars
/// above the highest level reached are locked.
/// </summary>
public class ShopCarItem : MonoBehaviour
{
    public Image carImg;
    public Text levelTxt;
    public Text nameTxt;
    public Button goldBuyBtn;
    public Text goldPriceTxt;
    public Button diamondBuyBtn;
    public Text diamondPriceTxt;
    public GameObject lockObj;

    private CarItem carItem;

    public ShopCarItem Init(int id)
    {
        carItem = SlotManager.Instance.GetCarItemById(id);
        carImg.sprite = Resources.Load<Sprite>(carItem.SpritePath);
        levelTxt.text = "Lv." + carItem.ID;
        nameTxt.text = carItem.Name;
        goldPriceTxt.text = carItem.Buy_Gold.FormatNum();
        diamondPriceTxt.text = carItem.buy_diamond.ToString();
        goldBuyBtn.onClick.AddListener(GoldBuyBtnClick);
        diamondBuyBtn.onClick.AddListener(DiamondBuyBtnClick);
        SyncItemState();
        return this;
    }

    /// <summary>
    /// A locked card hides its buy buttons and shows the lock.
    /// </summary>
    public void SyncItemState()
    {
        bool locked = carItem.ID > GameData.Instance.maxCarLevel;
        lockObj.SetActive(locked);
        carImg.color = locked ? Color.black : Color.white;
        goldBuyBtn.gameObject.SetActive(!locked);
        diamondBuyBtn.gameObject.SetActive(!locked);
    }

    private void GoldBuyBtnClick()
    {
        Slot slot = FindEmptySlot();
        if (slot == null)
            return;
        if (GameData.Instance.coinNum < (double)carItem.Buy_Gold)
        {
            TipManager.ins.ShowText("金币不足");
            return;
        }
        GameData.Instance.coinNum -= (double)carItem.Buy_Gold;
        PutCar(slot);
    }

    private void DiamondBuyBtnClick()
    {
        Slot slot = FindEmptySlot();
        if (slot == null)
            return;
        if (GameData.Instance.diamondsNum < carItem.buy_diamond)
        {
            TipManager.ins.ShowText("钻石不足");
            return;
        }
        GameData.Instance.diamondsNum -= carItem.buy_diamond;
        PutCar(slot);
    }

    /// <summary>
    /// The first unlocked board slot with no car and no gift box; null when the car is locked, or
    /// when the board is full (with a tip).
    /// </summary>
    private Slot FindEmptySlot()
    {
        if (carItem.ID > GameData.Instance.maxCarLevel)
            return null;
        foreach (Slot slot in SlotPanel.Instance.slots)
        {
            if (!slot.isTrash && slot.isEmpty())
                return slot;
        }
        TipManager.ins.ShowText("没有空位");
        return null;
    }

    private void PutCar(Slot slot)
    {
        slot.CreateCarItem(carItem);
        SoundControl.Instance.PlaySoundUI("BuyCar");
        GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
        GameController.EventDispatcher.DispatchEvent<decimal>("event_outputspeed", SlotPanel.Instance.UpdateOutputSpeed());
        GameData.Instance.SaveData();
    }
}
