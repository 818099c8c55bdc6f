/*
 * Represents one cell of the merge grid. A cell holds at most one car ItemUI, can be locked, can
 * show a gift box that turns into a car, or can act as a trash cell that sells cars. A drag starts
 * on the source cell's OnDrag, which registers the car with SlotManager. The target cell's OnDrop
 * then moves, merges, swaps or sells the car using SlotManager.pickSlot and PickItemUI, and
 * DropDownItem clears that shared pick state. A merge upgrades the target after a 0.4 s delay by a
 * step from getUpgradeNum, whose crit values and pity counter are static and shared by all cells.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.Events;

public class Slot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler, IDragHandler, IDropHandler, IEndDragHandler
{
    //是否开启
    public bool locked;
    //卡车及信息
    public GameObject carItemPrefab;
    /// <summary>
    /// The car shown in this cell; null means no car. Drops move, swap or destroy this reference.
    /// </summary>
    public ItemUI carItemUI;
    public Image slotSelectImg;
    /// <summary>
    /// Set on the first OnDrag call of a gesture so pick-up runs once per drag; cleared again by
    /// OnPointerUp and OnEndDrag.
    /// </summary>
    public bool isDrag;
    //是否是废铁点
    public bool isTrash;
    [HideInInspector]
    public bool isAutoComposing;
    //选中动画
    Tweener selectImgTweener;

    //宝箱
    public Button Box;
    public Image boxImg;
    public Transform boxStart;
    public Transform boxEnd;
    /// <summary>
    /// True from the start of a merge on this cell until its 0.4 s delay ends; meanwhile the car
    /// here cannot be picked up and nothing can be swapped in.
    /// </summary>
    private bool isCombining = false;
    // Merges still pending on any slot; the start button comes back when the last one ends.
    private static int combiningCount = 0;

    //锁
    public Image lockImage;
    //宝箱类型
    private int isbox = 1;
    //暴击机率设置
    public static int basevalue = 0;//车辆暴击保底值-2-2-5-100
    /// <summary>
    /// Amount added to the shared pity counter basevalue on each merge that does not crit: 1
    /// normally, 3 while goldNum boosts remain.
    /// </summary>
    public static int baseTimes = 1;
    /// <summary>
    /// Number of upcoming merges that use the boosted values; getUpgradeNum spends one per merge.
    /// </summary>
    public static int goldNum = 0;//合成次数里最高等级的次数的次数
    /// <summary>
    /// Crit rate in percent, set by getUpgradeNum just before CanCrit reads it: 2 normally, 6 when
    /// boosted.
    /// </summary>
    private float critRate = 0;
    private void Awake()
    {

    }

    /// <summary>
    /// Locks the cell and labels the lock with index minus 3, so index 8 shows 5 before the suffix
    /// text.
    /// </summary>
    public void SetLock(int index)
    {
        locked = true;
        lockImage.gameObject.SetActive(true);
        lockImage.GetComponentInChildren<Text>().text = (index - 3) + "级解锁";
    }

    public void UnLock()
    {
        locked = false;
        lockImage.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        //选中动画
        selectImgTweener = slotSelectImg.DOFade(1, 0.8f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).Pause();
        //人物宝箱
        if (Box != null)
        {
            // The box stays hidden until AddBox; isEmpty only treats the cell as free while the
            // box is hidden.
            Box.gameObject.SetActive(false);
        }
    }

    //添加人物宝箱
    public void AddBox(int boxType = 1)
    {
        // boxType is 1-based: it picks sprite boxType - 1 and is kept in isbox for ClickBox; type
        // 5 never opens by itself.
        isbox = boxType;
        boxImg.sprite = SlotPanel.Instance.slotBoxSprites[boxType - 1];
        boxImg.SetNativeSize();
        Box.transform.position = boxStart.position;
        // The Animator is off while the box flies from boxStart to boxEnd over 0.2 s, and is
        // switched on once the box lands.
        Box.GetComponent<Animator>().enabled = false;
        Box.gameObject.SetActive(true);
        Box.transform.DOMove(boxEnd.transform.position, 0.2f).OnComplete(() =>
        {
            Box.transform.position = boxEnd.transform.position;
            Box.GetComponent<Animator>().enabled = true;
            if (boxType != 5)
            {
                // The timer name includes the instance ID, so each cell has its own auto-open
                // timer, and ClickBox removes it by the same name; after 10 s the box opens by
                // itself.
                TimerManager.AddDelayTimer("DelayOpen" + gameObject.GetInstanceID(), 10f, (param) => {
                    ClickBox();
                });
            }

        });
    }
    //打开人物宝箱
    public void ClickBox()
    {
        // Cancels the auto-open timer, and the entry tween that would register it, so a manual
        // click does not open the box twice.
        Box.transform.DOKill();
        TimerManager.Destroy("DelayOpen" + gameObject.GetInstanceID());
        // The box must be hidden before CreateCarItem runs, since isEmpty reports a cell with a
        // visible box as occupied.
        Box.gameObject.SetActive(false);
        CarItem carItem = null;
        if (isbox != 5)
        {

            // Types 1 and 3 draw the free car ID and any other type except 5 draws the ad car ID;
            // type 5 opens a panel instead of placing a car.
            if (isbox == 1 || isbox == 3)//免费
            {
                carItem = SlotManager.Instance.GetCarItemById(BuyCarManager.Instance.GetFreeCarID());
            }
            else
            {
                carItem = SlotManager.Instance.GetCarItemById(BuyCarManager.Instance.GetADCarID());
            }
            CreateCarItem(carItem);
        }
        else
        {
            UIManager.Instance.GetPanel(PanelType.SuperAirPanel).OnEnter();
        }
        SlotPanel.Instance.playEffect(transform.position);
        SoundControl.Instance.PlaySoundUI("Merge");
    }

    //格子是否为空
    public bool isEmpty()
    {
        //Box
        if (!locked && carItemUI == null && Box != null && !Box.gameObject.activeInHierarchy)
            return true;
        else
            return false;
    }
    /// <summary>
    /// Unlike isEmpty, this ignores the lock and the box and only checks whether a car reference is
    /// held.
    /// </summary>
    public bool isHaveCar()
    {
        return carItemUI != null;
    }
    //是否显示人物宝箱
    public bool IsDisplayBox()
    {
        if (Box != null && Box.gameObject.activeInHierarchy)
            return true;
        else
            return false;
    }
    //获取该格子物品id
    public int GetItemId()
    {
        // Returns -1 when the cell has no car.
        if (carItemUI != null)
            return carItemUI.item.ID;
        else
            return -1;
    }
    public void CreateCarItem(CarItem item)
    {
        // Only places a car in an empty cell; otherwise it logs and drops the request.
        if (isEmpty())
        {
            GameObject itemGo = Instantiate(carItemPrefab);
            // worldPositionStays false keeps the prefab's local layout under the cell before the
            // car is centred.
            itemGo.transform.SetParent(transform, false);
            itemGo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
            itemGo.GetComponent<ItemUI>().SetItem(item);
            carItemUI = itemGo.GetComponent<ItemUI>();
        }
        else
        {
            Debug.Log("位置已被占用，创建失败");
        }
    }
    //开始拖拽
    public void OnDrag(PointerEventData eventData)
    {
        // OnDrag fires on every pointer move. The isDrag check makes pick-up happen once, and
        // isCombining stops a car that is mid-merge from being lifted.
        if (carItemUI != null && !isDrag && !isCombining)
        {
            isDrag = true;
            SlotManager.Instance.PickUpItem(carItemUI, this);

            // Highlighting of matching cells is skipped during auto-compose.
            if (!GameController.isAutoCompose)
            {
                SlotPanel.Instance.FindSelectSameSlot(this, carItemUI.item);
            }

            carItemUI.PickedState();
            SlotPanel.Instance.RevertTrashImg();
        }
    }
    //放下
    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log("----1");
        // OnDrop runs on the cell under the pointer, while the dragged car still belongs to
        // SlotManager.pickSlot; nothing happens unless a pick is active.
        if (SlotManager.Instance.IsPickedItem)
        {
            if (carItemUI == null)
            {
                if (!isTrash)
                {
                    // Locked cells and cells with a visible box refuse the move, so the car stays
                    // in its source cell.
                    if (isEmpty())
                    {
                        Debug.Log("移动");
                        //移动
                        carItemUI = SlotManager.Instance.PickItemUI;
                        // Parenting first and then zeroing localPosition centres the car. The
                        // source cell's reference is cleared so only one cell owns the item.
                        carItemUI.transform.SetParent(transform);
                        carItemUI.transform.localPosition = new Vector3(0, 0, 0);
                        SlotManager.Instance.pickSlot.carItemUI = null;
                    }
                }
                else
                {
                    //废铁回收
                    GameData.Instance.OutputCoin(SlotManager.Instance.pickSlot.carItemUI.item.Sell_Gold);
                    // The sale credits the picked car's Sell_Gold and announces the new coin
                    // total. It then destroys the car and clears its source cell before output
                    // speed is recomputed, so the sold car no longer counts.
                    GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
                    Destroy(SlotManager.Instance.pickSlot.carItemUI.gameObject);
                    SlotManager.Instance.pickSlot.carItemUI = null;
                    SlotPanel.Instance.PlayTrashPs();
                    GameController.EventDispatcher.DispatchEvent<decimal>("event_outputspeed", SlotPanel.Instance.UpdateOutputSpeed());
                    SoundControl.Instance.PlaySoundUI("BuyCar");

                }
            }
            else if (carItemUI.item.ID == SlotManager.Instance.PickItemUI.item.ID)
            {
                Debug.Log("合成");
                //合成下一级车辆
                if (carItemUI.item.ID < GameData.MaxCount && carItemUI != SlotManager.Instance.PickItemUI && !isCombining)
                {
                    // A merge needs an ID below GameData.MaxCount, a drop onto a different item
                    // than the one dragged, and no merge already pending on this cell.
                    isCombining = true;
                    // Each pending merge adds one here. The completion callback subtracts one and
                    // re-enables the start button only when the count reaches zero.
                    combiningCount++;
                    ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).startBtn.interactable = false;
                    SlotPanel.Instance.PlaySpriteAnim(this.carItemUI.transform.position, this.carItemUI.item);
                    // Experience and mission events use the level before the upgrade. Mission
                    // progress for ID+1 is sent only when the result is above level 2, and a
                    // mission event with 1 is always sent.
                    GameController.EventDispatcher.DispatchEvent<int>("event_getexp", carItemUI.item.Merge_Exp);
                    if (carItemUI.item.ID + 1 > 2)
                        GameController.EventDispatcher.DispatchEvent<int>("event_updatemission", carItemUI.item.ID + 1);
                    GameController.EventDispatcher.DispatchEvent<int>("event_updatemission", 1);

                    // Tweening a dummy int from 0 to 1 acts as a 0.4 s delay before the upgrade is
                    // applied, leaving time for the merge animation.
                    int i = 0;
                    DOTween.To(() => i, x => i = x, 1, 0.4f).OnComplete(() =>
                    {
                        // The step comes from getUpgradeNum: usually 1, larger on a crit. Example:
                        // with maxCarLevel 10, two level 5 cars that crit on roll 40 get a step of
                        // 3, so the car becomes level 8.
                        carItemUI.SetItem(SlotManager.Instance.GetCarItemById(carItemUI.item.ID + getUpgradeNum(carItemUI.item.ID)));
                        GameController.EventDispatcher.DispatchEvent<decimal>("event_outputspeed", SlotPanel.Instance.UpdateOutputSpeed());

                        // A level above the best so far is recorded. It is unlocked in the select
                        // panel if that panel exists, the new-car panel is shown, and the current
                        // level ID is stored under a GunLocked key.
                        if (carItemUI.item.ID > GameData.Instance.maxCarLevel)
                        {
                            GameController.Instance.UpdataCarPreView(carItemUI.item,false);

                            if (UIManager.Instance.IsGetPanel(PanelType.SelectCarPanel))
                                ((SelectCarPanel)UIManager.Instance.GetPanel(PanelType.SelectCarPanel)).UnlockCar(carItemUI.item.ID);
                            GameData.Instance.maxCarLevel = carItemUI.item.ID;
                            RedPointManager.Instance.SyncPointState(RedPointManager.PointType.freeShop);
                            UIManager.Instance.GetPanel(PanelType.NewCarPanel).OnEnter();
                            ((NewCarPanel)UIManager.Instance.GetPanel(PanelType.NewCarPanel)).SetNewCar(SlotManager.Instance.GetCarItemById(carItemUI.item.ID));
                            PlayerPrefs.SetInt("GunLocked" + GameData.Instance.maxCarLevel, GameData.Instance.currentLevelID);
                        }
                        // Saves after every merge, whether or not a new best level was reached.
                        GameData.Instance.SaveData();
                        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).startBtn.interactable = --combiningCount == 0;
                        isCombining = false;
                    });
                    // An isGuide value of 0 ends the second guide on this merge.
                    if (GameController.Instance.isGuide == 0)
                    {
                        GameController.Instance.guidePanelB.EndGuide();
                    }
                    // The source car is destroyed at once, before the delay ends. This must come
                    // before DropDownItem below, which clears pickSlot.
                    SlotManager.Instance.pickSlot.DestroyCarItemUI();
                    SoundControl.Instance.PlaySoundUI("Merge");
                }
                else
                {
                    // Dropping a car onto its own cell lands here without a tip; only a real pair
                    // at the top level shows it.
                    if (carItemUI != SlotManager.Instance.PickItemUI)
                        TipManager.ins.ShowText("无法合成更高等级车辆");
                    Debug.Log("已是最高级车辆，无法合成更高等级车辆");
                }
            }
            else
            {
                // A swap is refused while this cell is mid-merge, and a trash cell sells the
                // dragged car instead.
                if (!isTrash && !isCombining)
                {
                    Debug.Log("交换位置");
                    //交换位置
                    ItemUI carItem_temp = this.carItemUI;
                    Slot pickSlot_temp = SlotManager.Instance.pickSlot;
                    // The two references are exchanged first, then each cell reparents and centres
                    // whatever it now holds.
                    this.carItemUI = pickSlot_temp.carItemUI;
                    pickSlot_temp.carItemUI = carItem_temp;
                    pickSlot_temp.ResetPosItemUI();
                    this.ResetPosItemUI();
                }
                else if (isTrash)
                {
                    Debug.Log("销毁");
                    //销毁
                    GameData.Instance.OutputCoin(SlotManager.Instance.pickSlot.carItemUI.item.Sell_Gold);
                    // Same sale as on an empty trash cell; a trash cell that holds a car sells the
                    // dragged one and keeps its own.
                    GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
                    Destroy(SlotManager.Instance.pickSlot.carItemUI.gameObject);
                    SlotManager.Instance.pickSlot.carItemUI = null;
                    SlotPanel.Instance.PlayTrashPs();
                    GameController.EventDispatcher.DispatchEvent<decimal>("event_outputspeed", SlotPanel.Instance.UpdateOutputSpeed());
                    SoundControl.Instance.PlaySoundUI("BuyCar");
                }
            }
            // Clears the shared pick state for every branch, including refused moves.
            SlotManager.Instance.DropDownItem();
        }

        // Highlights are cleared even when no pick was active.
        SlotPanel.Instance.StopAnimSelectSameSlot();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Touching any cell during auto-compose pauses it and cancels a move in flight;
        // OnPointerUp lifts the pause.
        if (eventData != null && GameController.isAutoCompose)
        {
            GameController.isAutoComposePause = true;
            SlotManager.Instance.BreakAutoCompose();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {

    }



    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing the pointer resumes auto-compose and takes this cell's car out of its picked
        // look.
        if (eventData != null && GameController.isAutoCompose)
        {
            GameController.isAutoComposePause = false;
        }
        if (carItemUI != null)
        {
            isDrag = false;
            carItemUI.RevertPickState();

            SlotPanel.Instance.DiplayTrashImg();

        }
    }


    /// <summary>
    /// Used after swaps: worldPositionStays false keeps the local layout while the car is centred.
    /// </summary>
    public void ResetPosItemUI()
    {
        if (carItemUI != null)
        {
            carItemUI.transform.SetParent(transform, false);
            carItemUI.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("----2");
        isDrag = false;
        // If the drop landed on no cell, the pick is still active here and is cleared so the
        // floating copy hides; the car never left its source cell.
        if (SlotManager.Instance.IsPickedItem)
        {
            SlotManager.Instance.DropDownItem();
        }
        if (!GameController.isAutoCompose)
        {
            SlotPanel.Instance.StopAnimSelectSameSlot();
        }
    }

    //销毁
    public void DestroyCarItemUI()
    {
        Debug.Log("开始销毁：" + !isEmpty());
        // DestroyImmediate removes the car at once rather than at frame end, so the object and the
        // reference are cleared together.
        if (!isEmpty())
        {
            Debug.Log("开始销毁：---");
            DestroyImmediate(carItemUI.gameObject);
            carItemUI = null;
        }
    }

    //选中动画
    public void PlaySelectAnim()
    {
        // Restarts the paused yoyo fade built in Start, which stays reusable because AutoKill was
        // turned off.
        selectImgTweener.Restart();
    }
    public void StopSelectAnim()
    {
        // Pausing leaves the image at whatever alpha the fade had reached, so alpha is forced back
        // to 0.
        selectImgTweener.Pause();
        slotSelectImg.color = new Color(1, 1, 1, 0);
    }


    //暴击机率函数
    public int getUpgradeNum(int currentID)
    {
        
        // Each merge spends one boosted charge if any remain, which triples the pity increment and
        // the base crit rate.
        if (goldNum > 0)
        {
            goldNum--;
            baseTimes = 3;
            critRate = 6f;
        }
        else
        {
            baseTimes = 1;
            critRate = 2f;
        }
        // Within 3 levels of the best car, or above it, no crit is possible. The pity counter
        // still grows and a plain +1 step is returned, and goldNum is spent either way.
        if (GameData.Instance.maxCarLevel - currentID <= 3)
        {
            basevalue += baseTimes;
            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateCritRateState();
            Debug.Log("暴击车辆保底值：" + basevalue);
            return 1;
        }
        if (CanCrit(currentID))
        {
            // On a crit the target is set relative to the best level. Rolls 0-64 give maxCarLevel
            // - 2, 65-94 give maxCarLevel - 1, and 95-99 give maxCarLevel itself. The gap is above
            // 3 here, so the step is at least 2.
            int rand = Random.Range(0, 100);
            int type;
            if (rand < 65)//65%的机率使+2
            {
                type = GameData.Instance.maxCarLevel - currentID - 2;
            }
            else if (rand < 95)//95-65=30%的机率使+1
            {
                type = GameData.Instance.maxCarLevel - currentID - 1;
            }
            else//100-95=5%的机率使+0
            {
                type = GameData.Instance.maxCarLevel - currentID;
            }
            ((CritPanel)UIManager.Instance.GetPanel(PanelType.CritPanel)).TriggerCritCar(currentID, type + currentID);
            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateCritRateState();
            Debug.Log("暴击车辆：" + type);
            Debug.Log("暴击车辆保底值：" + basevalue);

            return type;
        }
        else
        {
            return 1;
        }

    }

    /// <summary>
    /// A pity counter of 100 or more forces a crit and resets the counter. Otherwise the chance is
    /// critRate scaled by (60 - gap) / 60. With critRate 2 and a gap of 6 the threshold is 0.018,
    /// which only integer rolls 0 and 1 meet, so about 2%. A gap of 60 or more leaves only the pity
    /// path, and a miss adds baseTimes to the counter.
    /// </summary>
    public bool CanCrit(int currentID)
    {

        if (basevalue >= 100)//保底机制
        {
            basevalue = 0;
            return true;
        }

        if (Random.Range(0, 100) / 100f < (critRate / 100) * (60 - (GameData.Instance.maxCarLevel - currentID)) / 60f)
        {

            basevalue = 0;
            return true;
        }
        else
        {
            basevalue += baseTimes;
            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateCritRateState();
            Debug.Log("暴击车辆保底值：" + basevalue);
            return false;
        }
    }
}
