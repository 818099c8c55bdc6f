/*
 * Popup that shows a crit jump from one car level to a higher one, opened through TriggerCritCar.
 * While open it pauses auto-compose through a static counter in GameController. OnEnter increments
 * the counter and OnExit decrements it, so auto-compose resumes only after every such panel has
 * closed and auto-compose is enabled. If a game is running when it opens, the panel stays
 * transparent and click-through, and Update reveals it once GameController.isGaming turns false.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CritPanel : BasePanel
{
    private GameController gameController;
    
    public CanvasGroup CG;

    //弹窗背景
    public Image panelBg;

    //缓动动画
    public Transform panel;

    //当前显示
    public Image nowImg;
    //目标显示
    public Image targetImg;
    //等级显示
    public Text nowTxt;
    public Text targetTxt;

    //当前车模型
    private CarItem nowItem;
    //目标车
    private CarItem targetItem;

    //需要隐藏弹窗
    bool isHide = false;

    public GameController GameContrl
    {
        get
        {
            if (gameController == null)
            {
                gameController = GameController.Instance;
            }
            return gameController;
        }
    }

    public override void OnEnter()
    {
        // Each OnEnter needs one matching OnExit; otherwise the counter stays above zero and
        // auto-compose remains paused.
        GameController.isAutoComposePause = true;
        GameController.isAutoCompPausePanelNum += 1;
        Debug.Log("1-------数目：" + GameController.isAutoCompPausePanelNum + "[-----状态]：" + GameController.isAutoComposePause);
        panelBg.gameObject.SetActive(true);
        panelBg.color = new Color(0, 0, 0, 0);
        panel.localScale = Vector3.zero;

        if (!GameController.isGaming)
        {
            panelBg.DOFade(1, 0.2f);
            isHide = false;
            CG.blocksRaycasts = true;
        }
        else
        {
            isHide = true;
            HidePanel();
        }

        panel.DOScale(1, 0.2f).SetEase(Ease.OutBack).SetUpdate(true);
    }

    public override void OnExit()
    {
        panelBg.DOFade(0, 0.2f);
        panel.DOScale(0, 0.2f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() =>
        {
            panelBg.gameObject.SetActive(false);
        });

        GameController.isAutoCompPausePanelNum -= 1;
        if (GameController.isAutoCompPausePanelNum <= 0 && GameController.isAutoCompose)
        {
            GameController.isAutoComposePause = false;
        }
        Debug.Log("2-------数目：" + GameController.isAutoCompPausePanelNum + "[-----状态]：" + GameController.isAutoComposePause);
    }

    private void Update()
    {
        if (isHide && !GameController.isGaming)
        {
            isHide = false;
            ShowPanel();
        }
    }

    public override void ShowPanel()
    {
        // The delayed reveal sets the backdrop straight to 0.9 alpha with no tween.
        panelBg.color = new Color(0, 0, 0, 0.9f);
        CG.blocksRaycasts = true;
    }

    public override void HidePanel()
    {
        panelBg.color = new Color(0, 0, 0, 0f);
        CG.blocksRaycasts = false;
    }

    public void GetBtnClick()
    {
        OnExit();
        MrAdManager.Instance.ShowInsert();
    }

    /// <summary>
    /// 出现连击车
    /// </summary>
    public void TriggerCritCar(int currentCarId, int targetCarId)
    {
        SoundControl.Instance.PlaySound("Victory01", 1f);

        // OnEnter runs first; the sprites and level texts below are set in the same call, before
        // the next frame renders.
        this.OnEnter();

        nowItem = SlotManager.Instance.GetCarItemById(currentCarId);
        targetItem = SlotManager.Instance.GetCarItemById(targetCarId);

        // Sprites load from Resources by each car's SpritePath. SetNativeSize resizes the Image to
        // the sprite's pixel size, so each car's art keeps its own dimensions.
        nowImg.sprite = Resources.Load<Sprite>(nowItem.SpritePath);
        nowImg.SetNativeSize();
        nowTxt.text = "Lv" + currentCarId;

        targetImg.sprite = Resources.Load<Sprite>(targetItem.SpritePath);
        targetImg.SetNativeSize();
        targetTxt.text = "Lv" + targetCarId;

        MrAdManager.Event("trigger_crit");
    }
}
