/*
 * Holds the car and level tables parsed from Resources in Awake, and the shared drag state that
 * Slot drop handlers read. PickUpItem records the source slot and its ItemUI and shows a floating
 * copy. The target slot reads pickSlot and PickItemUI in OnDrop, and DropDownItem clears all of it
 * and hides the copy. During auto-compose the copy is moved by a tween that ends in
 * SlotPanel.AutoSlotOnDrop, and BreakAutoCompose can cut that tween short.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SlotManager : MonoBehaviour
{
    private List<CarItem> carItemList;
    private List<LevelData> levelDataList;
    private static SlotManager _instance;
    public static SlotManager Instance
    {
        get
        {
            // Found lazily on the GameObject named Scripts the first time it is read, then cached.
            if (_instance == null)
            {
                _instance = GameObject.Find("Scripts").GetComponent<SlotManager>();
            }
            return _instance;
        }
    }

    public ItemUI pickItem;
    public CanvasGroup pickItemCG;

    //拖动组件区
    public ItemUI PickItemUI { get; private set; }
    public Slot pickSlot { get; private set; }
    public RectTransform canvaRecttrans;
    public Camera UICamera;
    private bool isPickedItem;
    public bool IsPickedItem { get => isPickedItem; set => isPickedItem = value; }
    Tweener autoTweener;
    void Awake()
    {
        // Both tables are filled in Awake, before any Start in the scene, so lookups are ready
        // from then on.
        ParseItemTxt();
        ParseLevelDataTxt();
    }

    void Update()
    {
        // The floating copy follows the pointer only while an item is picked and the auto-compose
        // pause flag is set.
        if (isPickedItem&&GameController.isAutoComposePause)
        {
            Vector2 localPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvaRecttrans,
                Input.mousePosition, UICamera, out localPos);
            pickItem.SetLocalPosition(localPos);
        }
    }

    public void AutoComposeMoveAnim(Vector3 start,Vector3 end)
    {
        pickItem.transform.position = start;
        // autoTweener is kept so BreakAutoCompose can kill the move; on completion the drop is
        // applied through SlotPanel.
        autoTweener= pickItem.transform.DOMove(end, 0.4f).OnComplete(() =>
        {
            SlotPanel.Instance.AutoSlotOnDrop();
        });
    }

    public void BreakAutoCompose()
    {
        // Only a tween that is still playing is killed, so SlotPanel is told to break only when a
        // move was actually in flight.
        if(autoTweener!=null&&autoTweener.IsPlaying())
        {
            autoTweener.Kill();
            SlotPanel.Instance.BreakAutoCompose();
        }
    }

    public void PickUpItem(ItemUI itemUI, Slot slot)
    {

        pickSlot = slot;
        PickItemUI = itemUI;
        // The floating copy takes the item's look; the original stays in its slot until a drop
        // moves, merges or sells it.
        pickItem.SetItem(itemUI);
        
        isPickedItem = true;
        // In auto-compose the copy's position comes from AutoComposeMoveAnim instead of the
        // pointer.
        if (!GameController.isAutoCompose)
        {
            Vector2 localPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvaRecttrans,
            Input.mousePosition, UICamera, out localPos);
            pickItem.SetLocalPosition(localPos);
        }
        pickItem.Show();
    }

    /// <summary>
    /// Sets the flag only, without recording a source slot or item.
    /// </summary>
    public void PickUpItem()
    {
        isPickedItem = true;
    }

    public void DropDownItem()
    {
        isPickedItem = false;
        pickItem.Hide();
        pickSlot = null;
        PickItemUI = null;
    }

    public CarItem GetCarItemById(int id)
    {
        // IDs are 1-based, so ID 1 is the first data row; an ID outside 1 to the row count throws.
        return carItemList[id - 1];
    }
    public LevelData GetLevelDataById(int levelid)
    {
        // Returns null for an ID past the last row.
        if (levelid - 1 < levelDataList.Count)
            return levelDataList[levelid - 1];
        else
            return null;
    }

    //解析人物数据
    private void ParseItemTxt()
    {
        carItemList = new List<CarItem>();
        var carDataAsset = Resources.Load<CheDataAsset>("CheDataAsset");
        string[] carDates = carDataAsset.carData;
        List<string> dataRows = new List<string>();
        for(int i=0;i< carDates.Length; i++)
        {
            // Row 0 is a header and is skipped.
            if (i != 0)
                dataRows.Add(carDates[i]);
        }
        string[] lines = dataRows.ToArray();
        CarItem item = null;
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = lines[i].Trim();
            // Tabs become spaces and empty entries are dropped, so any run of whitespace separates
            // columns; a field containing spaces would shift every later column.
            lines[i] = lines[i].Replace("\t", " ");
            string[] line = lines[i].Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            decimal cost = 0;
            decimal sell = 0;
            // decimal.Parse with default styles rejects exponents, so the mantissa and exponent
            // are split on e+ and combined: 1.5e+20 gives 1.5 * 10^20. A power of ten above 10^28
            // cannot be cast to decimal and throws.
            if (line[26].Contains("e+"))
            {
                string[] sp2 = { "e+" };
                string[] BigNumStr = line[26].Split(sp2, System.StringSplitOptions.RemoveEmptyEntries);
                cost = decimal.Parse(BigNumStr[0], CultureInfo.InvariantCulture) * (decimal)System.Math.Pow(10, int.Parse(BigNumStr[1]));
            }
            else
            {
                cost = decimal.Parse(line[26], CultureInfo.InvariantCulture);
            }
            if (line[19].Contains("e+"))
            {
                string[] sp2 = { "e+" };
                string[] BigNumStr = line[19].Split(sp2, System.StringSplitOptions.RemoveEmptyEntries);
                sell = decimal.Parse(BigNumStr[0], CultureInfo.InvariantCulture) * (decimal)System.Math.Pow(10, int.Parse(BigNumStr[1]));
            }
            else
            {
                sell = decimal.Parse(line[19], CultureInfo.InvariantCulture);
            }
            // Columns are read by fixed position, and column 36 is passed both as text and as an
            // integer.
            item = new CarItem(int.Parse(line[0]), line[1], float.Parse(line[28], CultureInfo.InvariantCulture), sell, cost, float.Parse(line[20], CultureInfo.InvariantCulture), line[36], "",
                decimal.Parse(line[15], CultureInfo.InvariantCulture), int.Parse(line[36]),line[35], int.Parse(line[24]), int.Parse(line[17]),line[9], int.Parse(line[21]), int.Parse(line[22]));

            carItemList.Add(item);
        }
    }

    //解析LevellInfo数据
    private void ParseLevelDataTxt()
    {
        levelDataList = new List<LevelData>();

        var levelDataAsset = Resources.Load<LevelDataAsset>("LevelDataAsset");
        string[] levelRows = levelDataAsset.levelData;
        List<string> dataRows = new List<string>();
        for (int i = 0; i < levelRows.Length; i++)
        {
            if (i != 0)
                dataRows.Add(levelRows[i]);
        }
        string[] lines = dataRows.ToArray();
        LevelData item = null;
        Debug.Log(levelRows.Length);
        Debug.Log(dataRows.Count);
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = lines[i].Trim();
            lines[i] = lines[i].Replace("\t", " ");
            string[] line = lines[i].Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

            // Column 3 is parsed with the current culture, unlike the invariant parsing used for
            // the car table.
            item = new LevelData(int.Parse(line[0]), int.Parse(line[1]), int.Parse(line[2]), decimal.Parse(line[3]),int.Parse(line[4]));

            levelDataList.Add(item);
        }
    }
}
