/*
 * Runs a reward popup that grants the same free car, via AddFreeCar(6, 1), either for 8 diamonds
 * or after a rewarded ad. OnEnter plays the open animation and shows the diamond button only when
 * AdObjActive returns true for the free button's object. Both grant paths end by calling OnExit.
 * Closing is shared by OnExit and both click handlers, so clicks during the close animation are
 * ignored.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SuperAirPanel : BasePanel
{
    public Transform nativeAdTrans;
    public Button rewardBtn;
    public Button freeBtn;
    public Button closeBtn;
    private CanvasGroup CG;
    public Transform panelRoot;
    private bool Closing = false;

    private void Awake()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
        rewardBtn.onClick.AddListener(RewardBtnClick);
        freeBtn.onClick.AddListener(FreeBtnClick);
        GameController.Instance.OPPONativeAdObj(nativeAdTrans.gameObject);
    }

    void CloseBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01");

        OnExit();
    }

    public override void OnEnter()
    {
        SoundControl.Instance.PlaySoundUI("level_up");
        gameObject.SetActive(true);
        panelRoot.DOKill();
        panelRoot.localScale = Vector3.zero;
        CG = gameObject.GetOrAddComponent<CanvasGroup>();
        CG.DOKill();
        CG.alpha = 0;
        CG.DOFade(1f, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        Closing = false;

        // The diamond option's visibility follows the result that AdObjActive gives for the free
        // button's object.
        if(GameController.Instance.AdObjActive(freeBtn.gameObject))
        {
            rewardBtn.gameObject.SetActive(true);
        }
        else
        {
            rewardBtn.gameObject.SetActive(false);
        }

        MrAdManager.Instance.ShowBanner();
    }

    public override void OnExit() {
        if(Closing) return;
        Closing = true;
        CG.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        
        panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() => {
            gameObject.SetActive(false);
            Closing = false;
        });      
        MrAdManager.Instance.CloseBanner();
    }

    private void RewardBtnClick()
    {
        if (Closing) return;

        // Diamonds are deducted only when at least 8 are held; e.g. a balance of 10 leaves 2,
        // while a balance of 7 only shows the shortage tip.
        if(GameData.Instance.diamondsNum >= 8)
        {
            GameData.Instance.diamondsNum -= 8;
            GameController.Instance.AddFreeCar(6, 1);
            // Broadcasts the coin total so that listeners refresh after the purchase.
            GameController.EventDispatcher.DispatchEvent("event_updatecoin", GameData.Instance.coinNum);
            SoundControl.Instance.PlaySoundUI("GetAward");
            OnExit();

            MrAdManager.Event("dio_gift", "", "");
        }
        else
        {
            TipManager.ins.ShowText("钻石不足");
        }
        
    }

    private void FreeBtnClick()
    {
        if (Closing) return;
        // The grant runs inside the callback, so nothing is given until ShowIncent invokes it;
        // this path leaves the diamond balance untouched.
        MrAdManager.Instance.ShowIncent(()=> {
            SoundControl.Instance.PlaySoundUI("GetAward");
            GameController.Instance.AddFreeCar(6, 1);
            OnExit();
            MrAdManager.Event("ad_gift", "", "");
        });
    }
}
