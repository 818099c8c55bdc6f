/*
 * Shows a horizontally scrolling strip of 33 car entries and snaps it so one entry sits at a fixed
 * offset, enlarged 1.5 times. Init builds the entries once in Awake, placing them 350 units apart
 * starting at x = 540. OnEnable jumps to the car GameController marks as current. Each button
 * release in Update rounds the strip position to the nearest entry. currentCarIndex is the
 * zero-based index shared by UpdateCarInfo, UpdateRader and SelectBtnClick, and lastCarIndex lets
 * the stats refresh only when that index changes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SelectCarPanel : BasePanel
{
    public Image PanelBg;
    public RectTransform panel;
    private UIManager uiMng;
    public Button closeBtn;
    public GameObject itemCopy;
    public RectTransform content;
    public Text carLeveTxt;
    public Text infoTxt;
    public Text conditionTxt;
    public Text currentUsedTxt;
    public Button selectBtn;
    [HeaderAttribute("->雷达图<-")]
    public PolygonImage polygonImg;
    public Text damageTxt;    
    public Text clipTxt;
    public Text stabilityTxt;
    public Text fireSpeedTxt;
    public Text fireForceTxt;
    /// <summary>
    /// Zero-based position in itemList; the car ID is this plus one, so the valid range is 0 to 32.
    /// </summary>
    private int currentCarIndex;
    /// <summary>
    /// Index at the previous snap; it is compared with currentCarIndex so that UpdateRader runs
    /// only on a change.
    /// </summary>
    private int lastCarIndex;
    
    public UIManager UIMng
    {
        get
        {
            if(uiMng == null)
            {
                uiMng = UIManager.Instance;
            }
            return uiMng;
        }
    }

    private SlotManager slotMng;
    public SlotManager SlotMng {
        get {
            if(slotMng == null) {
                slotMng = SlotManager.Instance;
            }
            return slotMng;
        }
    }

    public System.Collections.Generic.List<SelectItem> itemList = new System.Collections.Generic.List<SelectItem>();
    void Awake()
    {
        Init();
        closeBtn.onClick.AddListener(CloseBtnClick);
        selectBtn.onClick.AddListener(SelectBtnClick);
    }

    private void Init()
    {
        itemList.Clear();
        // Car IDs run from 1 to 33, giving 33 entries and indexes 0 to 32, which is the clamp
        // range used in UpdateDisplay.
        for(int i = 1; i < 34; i++)
        {
            SelectItem item = Instantiate(itemCopy).GetComponent<SelectItem>();
            item.transform.SetParent(content, false);
            CarItem carItem = SlotMng.GetCarItemById(i);
            // An entry counts as unlocked when its ID is at most maxCarLevel; x grows by 350 per
            // entry, e.g. ID 3 sits at 540 + 2 * 350 = 1240.
            item.SetItem(Resources.Load<Sprite>(carItem.SpritePath), i <= GameData.Instance.maxCarLevel, new Vector2(540 + (i - 1) * 350, 0), carItem);
            itemList.Add(item);
        }
    }

    void OnEnable()
    {
        Debug.Log("+++++++++++++当前车辆ID++++++++++++" + GameController.Instance.currentCarId);
        int id = GameController.Instance.currentCarId;
        // Negating the entry's x brings it to the strip's anchor; for ID 3 the content moves to
        // -1240.
        float Posx =-(540 + (id - 1) * 350);
        // Resets the scale of whichever entry was enlarged when the panel was last hidden, before
        // the index moves to the current car.
        itemList[currentCarIndex].transform.localScale = Vector3.one;
        currentCarIndex = id-1;
        lastCarIndex = currentCarIndex;
        // Called unconditionally here because lastCarIndex was just set equal to currentCarIndex,
        // so the change check would otherwise skip the refresh.
        UpdateRader();
        
        
        content.anchoredPosition = new Vector2(Posx, content.anchoredPosition.y);
        itemList[currentCarIndex].transform.localScale = Vector3.one * 1.5f;
        UpdateCarInfo();
    }

    void Update()
    {
        // Snapping runs on every release of button 0, whether or not the strip was dragged.
        if(Input.GetMouseButtonUp(0))
        {
            UpdateDisplay();
            
        }
    }

    private void UpdateDisplay()
    {
        // Any position at or right of zero lies before the first entry, so the strip snaps
        // straight to index 0 at x = -540.
        if(content.anchoredPosition.x >= 0) {
            itemList[currentCarIndex].transform.localScale = Vector3.one;
            itemList[0].transform.localScale = Vector3.one * 1.5f;
            currentCarIndex = 0;
            if(currentCarIndex != lastCarIndex)
                UpdateRader();
            lastCarIndex = currentCarIndex;
            content.DOAnchorPosX(-540, 0.2f);
            UpdateCarInfo();
            return;
        }
        itemList[currentCarIndex].transform.localScale = Vector3.one;
        // Inverts the layout formula to get a fractional index; e.g. x = -1300 gives 760 / 350 ≈
        // 2.17, which rounds to 2 and snaps to -1240.
        float exactIndex = -(content.anchoredPosition.x + 540) / 350f;
        float tempnum = Mathf.Floor(exactIndex);
        if(exactIndex - tempnum >= 0.5f) {
            currentCarIndex = (int)tempnum + 1;
        }
        else {
            currentCarIndex = (int)tempnum;
        }
        // Keeps the rounded index within the 33 entries; x between -540 and 0 gives a negative
        // index, e.g. -300 gives -0.69, which rounds to -1 and is clamped to 0.
        currentCarIndex = Mathf.Clamp(currentCarIndex, 0, 32);

        if(currentCarIndex != lastCarIndex)
            UpdateRader();

        lastCarIndex = currentCarIndex;

        // Animates over 0.2 s to the exact layout position of the chosen entry, while that entry
        // is enlarged at once.
        content.DOAnchorPosX(-(540 + currentCarIndex * 350), 0.2f);
        itemList[currentCarIndex].transform.localScale = Vector3.one * 1.5f;

        UpdateCarInfo();
    }
    /// <summary>
    /// Picks one of three states. A locked car (ID above maxCarLevel) shows the condition text and
    /// disables select. The car already in use disables select and shows the in-use text. Any other
    /// unlocked car enables select.
    /// </summary>
    private void UpdateCarInfo() {
        CarItem item = itemList[currentCarIndex].carItem;
        carLeveTxt.text = "Lv." + item.ID.ToString();
        infoTxt.text = "操控+" + item.desccontrol;
        if(item.ID > GameData.Instance.maxCarLevel) {
            conditionTxt.enabled = true;
            selectBtn.interactable = false;
            currentUsedTxt.enabled = false;
            return;
        }
        conditionTxt.enabled = false;
        if(item.ID == GameController.Instance.currentCarId) {
            selectBtn.interactable = false;
            currentUsedTxt.enabled = true;
            return;
        }
        selectBtn.interactable = true;
        conditionTxt.enabled = false;
        currentUsedTxt.enabled = false;
    }

    /// <summary>
    /// carId is 1-based, matching the IDs given out in Init.
    /// </summary>
    public void UnlockCar(int carId)
    {
        itemList[carId - 1].UnLockCar();
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        // Starts the backdrop fully transparent so DOFade can bring it up to 0.9 alpha.
        PanelBg.color = new Color(0.098f, 0.098f, 0.098f, 0);
        panel.localScale = Vector3.zero;
        PanelBg.DOFade(0.9f, 0.2f);
        // SetUpdate(true) lets the scale-in run regardless of Time.timeScale; the background fade
        // has no such setting.
        panel.DOScale(1, 0.2f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() => {
        });
        
        MrAdManager.Instance.ShowBanner();
    }

    public override void OnExit()
    {
        PanelBg.DOFade(0, 0.2f);
        
        panel.DOScale(0, 0.2f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() => {
            // The object is deactivated only once the scale-out finishes, so the closing animation
            // stays visible.
            gameObject.SetActive(false);
        });
        MrAdManager.Instance.CloseBanner();
    }

    private void CloseBtnClick()
    {
        OnExit();
    }

    public void SelectBtnClick()
    {
        CarItem item = itemList[currentCarIndex].carItem;
        // Sends the car at the current snap; per UpdateCarInfo, the button is interactable only
        // for an unlocked car that is not already in use.
        GameController.Instance.UpdataCarPreView(item,false);
        
        
    }

    private void UpdateRader()
    {
        // Stats are looked up by car ID only for unlocked cars; locked ones get an empty polygon
        // and "??" for each value.
        if(currentCarIndex + 1 <= GameData.Instance.maxCarLevel) {
            GunsInspectorData gunsInspectorData = Table<GunsInspectorData>.Find(currentCarIndex + 1);
            polygonImg.UpdatePolygon(gunsInspectorData);
            damageTxt.text = "伤害："+gunsInspectorData.damage;
            fireForceTxt.text = "后坐力：" + gunsInspectorData.recoil;
            fireSpeedTxt.text = "射速：" + gunsInspectorData.fire;
            stabilityTxt.text = "稳定性：" + gunsInspectorData.stability;
            clipTxt.text = "弹夹容量：" + gunsInspectorData.capacity;
        }
        else {
            polygonImg.UpdatePolygon(null);
            damageTxt.text = "伤害：??";
            fireForceTxt.text = "后坐力：??";
            fireSpeedTxt.text = "射速：??";
            stabilityTxt.text = "稳定性：??";
            clipTxt.text = "弹夹容量：??";
        }
    }
}
