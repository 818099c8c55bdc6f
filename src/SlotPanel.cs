using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The board on the main screen: the slots and the trash slot, their locks by user level, the
/// coin output, same-car highlights, effects, a free gift box now and then, and auto-merge.
/// </summary>
public class SlotPanel : MonoBehaviour
{
    private static SlotPanel _instance;
    public static SlotPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).slotPanel;
            }
            return _instance;
        }
    }

    //格子，第 i 个（从 1 数）在玩家 i-3 级解锁
    public Slot[] slots;
    //废铁回收点
    public Slot trashSlot;
    //宝箱图片，按宝箱类型 1..5
    public Sprite[] slotBoxSprites;

    //回收点：平时和拖动时的样子，回收特效
    public GameObject trashImg;
    public GameObject trashOpenImg;
    public ParticleSystem trashPs;
    //开宝箱特效、合成动画
    public ParticleSystem boxPs;
    public Image mergeImg;

    //免费宝箱间隔（秒）和其中超级空投（类型 5）的机率（%）
    public float freeBoxInterval = 20f;
    public int superAirChance = 20;

    private float nextBoxTime;
    private float nextAutoTime;
    private bool wasAutoCompose;
    private Slot autoFrom;
    private Slot autoTo;
    private List<Slot> selectSlots = new List<Slot>();

    void Awake()
    {
        _instance = this;
        foreach (Slot slot in slots)
        {
            Slot s = slot;
            s.Box.onClick.AddListener(s.ClickBox);
            s.Box.gameObject.SetActive(false);
        }
        trashOpenImg.SetActive(false);
        mergeImg.gameObject.SetActive(false);
        nextBoxTime = Time.time + freeBoxInterval;
    }

    void Update()
    {
        if (Time.time >= nextBoxTime)
        {
            nextBoxTime = Time.time + freeBoxInterval;
            Slot slot = GetEmptySlot();
            if (slot != null)
            {
                // A SuperAir box waits to be clicked, so only one is on the board at a time.
                slot.AddBox(!HasSuperAirBox() && Random.Range(0, 100) < superAirChance ? 5 : 1);
            }
        }
        // When auto-merge is switched on, a pause left over from a panel that closed while it was
        // off is dropped; only open pausing panels keep it paused.
        if (GameController.isAutoCompose && !wasAutoCompose)
        {
            GameController.isAutoComposePause = GameController.isAutoCompPausePanelNum > 0;
        }
        wasAutoCompose = GameController.isAutoCompose;
        TryAutoCompose();
    }

    private bool HasSuperAirBox()
    {
        foreach (Slot slot in slots)
        {
            if (slot.IsDisplayBox() && slot.boxImg.sprite == slotBoxSprites[4])
                return true;
        }
        return false;
    }

    /// <summary>
    /// Locks the slots the user level has not reached and unlocks the others.
    /// </summary>
    public void UpdateLockState()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            int index = i + 1;
            if (index - 3 > GameData.Instance.currentUserLevel)
            {
                slots[i].SetLock(index);
            }
            else
            {
                slots[i].UnLock();
            }
        }
    }

    /// <summary>
    /// Puts the saved cars back on their slots (0 = empty).
    /// </summary>
    public void RestoreCars(int[] carIds)
    {
        for (int i = 0; i < slots.Length && i < carIds.Length; i++)
        {
            if (carIds[i] >= 1 && carIds[i] <= GameData.MaxCount && slots[i].isEmpty())
            {
                slots[i].CreateCarItem(SlotManager.Instance.GetCarItemById(carIds[i]));
            }
        }
    }

    /// <summary>
    /// The car id on each slot, 0 where there is none.
    /// </summary>
    public int[] GetCarIds()
    {
        int[] ids = new int[slots.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            ids[i] = Mathf.Max(0, slots[i].GetItemId());
        }
        return ids;
    }

    /// <summary>
    /// A random unlocked slot with no car and no box, or null.
    /// </summary>
    public Slot GetEmptySlot()
    {
        List<Slot> empty = new List<Slot>();
        foreach (Slot slot in slots)
        {
            if (slot.isEmpty())
            {
                empty.Add(slot);
            }
        }
        return empty.Count == 0 ? null : empty[Random.Range(0, empty.Count)];
    }

    /// <summary>
    /// Coins per second of all the cars on the board.
    /// </summary>
    public decimal UpdateOutputSpeed()
    {
        decimal speed = 0;
        foreach (Slot slot in slots)
        {
            if (slot.carItemUI != null)
            {
                speed += slot.carItemUI.item.OutputGold_second;
            }
        }
        return speed;
    }

    /// <summary>
    /// Highlights the other slots holding the same car.
    /// </summary>
    public void FindSelectSameSlot(Slot pickSlot, CarItem item)
    {
        StopAnimSelectSameSlot();
        foreach (Slot slot in slots)
        {
            if (slot != pickSlot && slot.GetItemId() == item.ID)
            {
                slot.PlaySelectAnim();
                selectSlots.Add(slot);
            }
        }
    }

    /// <summary>
    /// Ends the highlights; also marks the end of a drop, so auto-merge waits a moment.
    /// </summary>
    public void StopAnimSelectSameSlot()
    {
        foreach (Slot slot in selectSlots)
        {
            if (slot != null)
            {
                slot.StopSelectAnim();
            }
        }
        selectSlots.Clear();
        nextAutoTime = Time.time + 1f;
    }

    /// <summary>
    /// The trash slot as a drop target, while a car is dragged.
    /// </summary>
    public void RevertTrashImg()
    {
        trashImg.SetActive(false);
        trashOpenImg.SetActive(true);
    }

    /// <summary>
    /// The trash slot at rest.
    /// </summary>
    public void DiplayTrashImg()
    {
        trashImg.SetActive(true);
        trashOpenImg.SetActive(false);
    }

    public void PlayTrashPs()
    {
        trashPs.Play();
    }

    /// <summary>
    /// The box-opening effect at a position.
    /// </summary>
    public void playEffect(Vector3 pos)
    {
        boxPs.transform.position = pos;
        boxPs.Play();
    }

    /// <summary>
    /// The merge flash with the merged car's picture at a position.
    /// </summary>
    public void PlaySpriteAnim(Vector3 pos, CarItem item)
    {
        mergeImg.transform.position = pos;
        mergeImg.sprite = Resources.Load<Sprite>(item.SpritePath);
        mergeImg.transform.localScale = Vector3.one;
        mergeImg.gameObject.SetActive(true);
        mergeImg.transform.DOScale(1.5f, 0.4f).OnComplete(() =>
        {
            mergeImg.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// While auto-merge runs and is not paused, picks a car that has a twin and moves it there.
    /// </summary>
    private void TryAutoCompose()
    {
        if (!GameController.isAutoCompose || GameController.isAutoComposePause || autoFrom != null
            || SlotManager.Instance.IsPickedItem || Time.time < nextAutoTime)
            return;
        for (int i = 0; i < slots.Length; i++)
        {
            int id = slots[i].GetItemId();
            if (id < 1 || id >= GameData.MaxCount || slots[i].locked)
                continue;
            for (int j = i + 1; j < slots.Length; j++)
            {
                if (slots[j].GetItemId() == id && !slots[j].locked)
                {
                    autoTo = slots[i];
                    autoFrom = slots[j];
                    autoTo.isAutoComposing = true;
                    autoFrom.isAutoComposing = true;
                    SlotManager.Instance.PickUpItem(autoFrom.carItemUI, autoFrom);
                    autoFrom.carItemUI.PickedState();
                    SlotManager.Instance.AutoComposeMoveAnim(autoFrom.transform.position, autoTo.transform.position);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The auto move arrived: drops the car on its twin.
    /// </summary>
    public void AutoSlotOnDrop()
    {
        Slot from = autoFrom;
        Slot to = autoTo;
        EndAutoCompose();
        if (from == null || to == null)
            return;
        if (SlotManager.Instance.IsPickedItem && SlotManager.Instance.pickSlot == from && from.GetItemId() == to.GetItemId())
        {
            to.OnDrop(null);
        }
        else if (SlotManager.Instance.IsPickedItem)
        {
            SlotManager.Instance.DropDownItem();
        }
        RevertPick(from);
        RevertPick(to);
        nextAutoTime = Time.time + 1f;
    }

    /// <summary>
    /// The auto move was stopped by a touch: the car goes back.
    /// </summary>
    public void BreakAutoCompose()
    {
        RevertPick(autoFrom);
        RevertPick(autoTo);
        EndAutoCompose();
        if (SlotManager.Instance.IsPickedItem)
        {
            SlotManager.Instance.DropDownItem();
        }
    }

    private void EndAutoCompose()
    {
        if (autoFrom != null)
            autoFrom.isAutoComposing = false;
        if (autoTo != null)
            autoTo.isAutoComposing = false;
        autoFrom = null;
        autoTo = null;
    }

    private void RevertPick(Slot slot)
    {
        if (slot != null && slot.carItemUI != null)
        {
            slot.carItemUI.RevertPickState();
        }
    }
}
