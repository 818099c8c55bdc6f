/*
 * Ends a level with a win or loss screen. SetResult skips repeat calls while a result is showing
 * or when the level scene root is inactive; otherwise it fills in the level number and diamond
 * reward and advances the level on a win. It then calls OnEnter, which closes any quit-confirm
 * dialog, animates the panel in and closes the game scene once the fade ends. The reward, back and
 * ad buttons each close through OnExit and return to the main panel, granting the diamonds once,
 * not at all, or three times.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ResultPanel : BasePanel
{
    public Button rewardBtn;
    public Button freeBtn;
    public Button backBtn;
    public Transform diamondTrans;
    public GameObject failObj;
    public GameObject successObj;
    public Text LevelText;
    public Text headText;
    private CanvasGroup CG;
    public Transform panelRoot;
    public int rewardDiamondNum;
    public Text rewardDiamondTxt;
    /// <summary>
    /// Counts SetResult calls for the lifetime of this component, including calls that are ignored.
    /// </summary>
    private int adCount;
    void Awake()
    {
        rewardBtn.onClick.AddListener(RewardBtnClick);
        freeBtn.onClick.AddListener(FreeBtnClick);
        backBtn.onClick.AddListener(BackBtnClick);
    }

    void OnEnable()
    {
    }

    void CloseBtnClick()
    {
        SoundControl.Instance.PlaySound("umenucl01", 1f);
        OnExit();
    }

    public override void OnEnter()
    {
        // A quit-confirm dialog left open would sit over the result, so it is closed first.
        if (UIManager.Instance.IsGetPanel(PanelType.CommitQuitPanel))
        {
            UIManager.Instance.GetPanel(PanelType.CommitQuitPanel).OnExit();
        }
        gameObject.SetActive(true);
        panelRoot.DOKill();
        panelRoot.localScale = Vector3.zero;
        CG = gameObject.GetOrAddComponent<CanvasGroup>();
        CG.DOKill();
        CG.alpha = 0.0f;
        // The game scene is closed only after the fade-in completes, so the panel covers it first.
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() =>
        {
            GameLevelController.Instance.CloseGameScene();
        });
        panelRoot.DOScale(Vector3.one, .2f).SetUpdate(true).SetEase(Ease.OutBack);
        closing = false;
        GameController.Instance.AdObjActive(freeBtn.gameObject);
        MrAdManager.Instance.ShowBanner();
    }

    public void SetResult(bool isWin)
    {
        adCount++;
        // This check comes before the showing guard, so ignored calls still count. The 3rd, 6th
        // and later multiples show an interstitial.
        if (adCount % 3 == 0)
        {
            MrAdManager.Instance.ShowInsert();
        }
        if (showing)
        {
            return;
        }
        // No result is shown if the level scene root is not active.
        if (!GameLevelController.Instance.CSGameRoot.activeInHierarchy)
        {
            return;
        }
        showing = true;
        LevelText.text = "第 " + GameData.Instance.currentLevelID + " 关";
        if (isWin)
        {
            int baotouCountNum = GameLevelController.Instance.playerControl.baotouCount;
            headText.text = baotouCountNum.ToString();
            MrAdManager.Instance.EnableCommentPanel();
            TJGsa.LevelFinish(new TJGsa.Param { id = "level" + GameData.Instance.currentLevelID });
            SoundControl.Instance.PlayOtherSound("胜利/ctwin", 1f);
            SoundControl.Instance.PlaySound("level_up", 1f);
            // The level is advanced only after the label and the finish event have used the old
            // ID.
            GameData.Instance.currentLevelID++;
            // A win pays 2 plus the count from the player control. For example, a count of 3 gives
            // 5 diamonds and the label 2+3.
            rewardDiamondNum = 2;
            rewardDiamondNum += baotouCountNum;
            rewardDiamondTxt.text = "2+" + baotouCountNum;
        }
        else
        {
            TJGsa.LevelFail(new TJGsa.Param { id = "level" + GameData.Instance.currentLevelID });
            // A loss pays nothing.
            rewardDiamondNum = 0;
            rewardDiamondTxt.text = "0";
            SoundControl.Instance.PlayOtherSound("失败/terwin", 1f);
            GameLevelController.Instance.QuitGame();
        }
        // OnEnter runs before the fail and success objects are toggled, both within this call.
        OnEnter();
        failObj.SetActive(!isWin);
        successObj.SetActive(isWin);
    }


    bool closing = false;
    /// <summary>
    /// Set by SetResult and cleared at the start of OnExit. It blocks a second result until the
    /// panel closes.
    /// </summary>
    public bool showing;

    public override void OnExit()
    {
        if (closing) return;
        showing = false;
        base.OnExit();
        closing = true;
        CG.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        panelRoot.DOScale(Vector3.zero, .2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
            closing = false;

        });
        MrAdManager.Instance.CloseBanner();
    }

    void RewardBtnClick()
    {
        if (closing) return;
        OnExit();
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).ShowMainPanel();
        // Diamonds are added after the main panel is shown; after a loss the amount is zero.
        GameData.Instance.diamondsNum += rewardDiamondNum;
        CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100, diamondTrans.position, 0.2f);
    }
    void BackBtnClick()
    {
        if (closing) return;
        OnExit();
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).ShowMainPanel();
    }

    void FreeBtnClick()
    {
        if (closing) return;
        MrAdManager.Instance.ShowIncent(() =>
        {
            OnExit();
            // The ad reward triples the amount, so 5 becomes 15; after a loss it is still zero.
            GameData.Instance.diamondsNum += rewardDiamondNum * 3;
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100, diamondTrans.position, 0.2f);
            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).ShowMainPanel();
        });
    }


}
