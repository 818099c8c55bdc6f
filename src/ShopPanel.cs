/*
 * Runs the shop popup, which holds two lists: one car entry per ID from 1 to GameData.MaxCount,
 * and one item entry per element of BuyCarManager.activeItems. Awake builds both lists once and
 * registers two native-ad holders with GameController. On each enable, RefreshItemState re-syncs
 * every entry, reorders the item entries by sort value and repositions the two ad holders. OnEnter
 * and OnExit share the fade-and-scale animation pattern, with Closing blocking a second close
 * while one runs.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : BasePanel
{
    public Transform nativeAdTrans;
    public Transform nativeAdItemTrans;
    public Button closeBtn;
    public Transform panelRoot;
    private CanvasGroup CG;
    private bool Closing = false;

    public GameObject shopCarItem;
    public Transform shopCarItemRoot;
    public List<ShopCarItem> shopCarItems;

    public GameObject shopItemItem;
    public Transform shopItemRoot;
    public List<ShopItemItem> shopItemItems;
    void Awake()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
        CreateShopCarItem();
        CreateShopItemItems();
        GameController.Instance.OPPONativeAdObj(nativeAdTrans.gameObject);
        GameController.Instance.OPPONativeAdObj(nativeAdItemTrans.gameObject);
    }

    void CloseBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01");
        OnExit();
    }

    void OnEnable()
    {
        // Builds the item list if it does not exist yet; otherwise only refreshes the existing
        // entries.
        if (shopItemItems == null)
        {
            CreateShopItemItems();
        }
        else
        {
            RefreshItemState();
        }
    }

    public void RefreshItemState()
    {
        foreach(ShopItemItem item in shopItemItems) {
            item.SyncItemState();
        }

        // Sorts ascending by GetSortValue, then copies the list order into the hierarchy so the
        // layout shows the sorted order.
        shopItemItems.Sort(SortshopItemItems);
        foreach(ShopItemItem item in shopItemItems) {
            item.transform.SetSiblingIndex(shopItemItems.IndexOf(item));
        }

        foreach (ShopCarItem carItem in shopCarItems)
        {
            carItem.SyncItemState();
        }
        // Requires at least three cars reached; e.g. maxCarLevel 5 puts the ad two siblings before
        // the fifth car entry (index 4).
        if(GameData.Instance.maxCarLevel >= 3)
        {
            nativeAdTrans.SetSiblingIndex(shopCarItems[GameData.Instance.maxCarLevel - 1].transform.GetSiblingIndex() - 2);//隔三车固定放，因为车不排序不然会位移
        }
        // The item-list ad always ends up first, above the sorted entries.
        nativeAdItemTrans.SetAsFirstSibling();
    }

    /// <summary>
    /// Equal sort values return 0; List.Sort is unstable, so such entries may swap places between
    /// refreshes.
    /// </summary>
    private int SortshopItemItems(ShopItemItem itemA , ShopItemItem itemB) 
    {
        if(itemA.GetSortValue() < itemB.GetSortValue()) {
            return -1;
        }else if(itemA.GetSortValue() > itemB.GetSortValue()) {
            return 1;
        }
        return 0;
    }

    public override void OnEnter()
    {
        

        gameObject.SetActive(true);
        panelRoot.DOKill();
        panelRoot.localScale = Vector3.zero;
        CG = gameObject.GetOrAddComponent<CanvasGroup>();
        CG.DOKill();
        CG.alpha = 0;
        CG.DOFade(1f, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        Closing = false;
        MrAdManager.Instance.ShowBanner();
    }

    public override void OnExit()
    {
        if (Closing) return;
        Closing = true;
        CG.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        SoundControl.Instance.PlaySound("winClose");
        panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
            Closing = false;
        });
        MrAdManager.Instance.CloseBanner();
    }

    private void CreateShopCarItem()
    {
        for (int i = 0; i < GameData.MaxCount; i++)
        {
            GameObject copy = Instantiate(shopCarItem) as GameObject;
            copy.transform.SetParent(shopCarItemRoot, false);
            ShopCarItem itemScript = copy.GetComponent<ShopCarItem>();
            // Init receives 1-based IDs and returns the component that gets stored in the list.
            shopCarItems.Add(itemScript.Init(i + 1));
        }
    }

    private void CreateShopItemItems()
    {
        shopItemItems = new List<ShopItemItem>();
        for (int i = 0; i < BuyCarManager.Instance.activeItems.Count; i++)
        {
            GameObject copy = Instantiate(shopItemItem) as GameObject;
            copy.transform.SetParent(shopItemRoot, false);
            ShopItemItem item = copy.GetComponent<ShopItemItem>();
            shopItemItems.Add(item.Init(BuyCarManager.Instance.activeItems[i]));
        }

        // Sorts and positions the new entries at once instead of waiting for OnEnable.
        RefreshItemState();
    }

    public override void UpdateCoin(double coinnum)
    {
        // Acts only while the panel is active in the hierarchy.
        if (gameObject.activeInHierarchy)
        {
            MyExtension.FormatNum((decimal)coinnum, 2);
        }
        
    }
}
