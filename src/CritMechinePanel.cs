/*
 * Offer popup that sets the static Slot.goldNum to 20, either for a diamond price or after a
 * rewarded video. It then closes and asks the main panel to refresh its crit display. The price is
 * worked out on each OnEnter from a car five levels below the player's highest car.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CritMechinePanel : BasePanel
{
    private GameController gameController;

    //弹窗背景
    public Image panelBg;

    //缓动动画
    public Transform panel;

    //详情
    public Text diamondTxt;
    private int diamondNum;

    //广告
    public Button videoBtn;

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
        panelBg.gameObject.SetActive(true);
        panelBg.color = new Color(0, 0, 0, 0);
        panel.localScale = Vector3.zero;
        panelBg.DOFade(1, 0.2f);
        panel.DOScale(1, 0.2f).SetEase(Ease.OutBack).SetUpdate(true);

        // The car id is clamped to 1..45, so a max level of 3 gives id 1 and a max level of 60
        // gives id 45. The price is twice that car's buy_diamond, so 30 becomes 60.
        CarItem curCarItem = SlotManager.Instance.GetCarItemById(Mathf.Clamp(GameData.Instance.maxCarLevel - 5, 1, 45));
        diamondNum = curCarItem.buy_diamond * 2;
        diamondTxt.text = diamondNum.ToString();

        GameContrl.AdObjActive(videoBtn.gameObject);
    }

    public override void OnExit()
    {
        panelBg.DOFade(0, 0.2f);
        panel.DOScale(0, 0.2f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() => 
        {
            panelBg.gameObject.SetActive(false);
        });
    }

    public void BuyBtnClick()
    {
        // Diamonds are deducted only when the balance covers the price; otherwise a tip text is
        // shown and nothing changes.
        if(GameData.Instance.diamondsNum >= diamondNum)
        {
            GameData.Instance.diamondsNum -= diamondNum;
            Slot.goldNum = 20;
            GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
            OnExit();
            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateCritState();

            MrAdManager.Event("dio_crit");
        }
        else
        {
            TipManager.ins.ShowText("钻石不足");
        }
    }

    public void VideoBtnClick()
    {
        MrAdManager.Instance.ShowIncent(() => 
        {
            Slot.goldNum = 20;
            OnExit();
            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateCritState();

            MrAdManager.Event("ad_crit");
        });
    }
}
