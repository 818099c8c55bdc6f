/*
 * Level-up reward popup. GetReward fills the coin, diamond and plane rows and stores the coin and
 * diamond amounts. The claim button adds those amounts to GameData once, and the double button
 * adds twice as much after a rewarded video. Open and close tween a CanvasGroup, toggle a banner
 * and adjust the shared static auto-compose pause counter. During gameplay the panel stays
 * invisible and click-through until Update sees isGaming become false.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpPanel : BasePanel
{
    public Text coinTxt;
    //汽车服务积分
    public Text currencyTxt;
    //钻石
    public Text diamondTxt;
    //等级
    public Text levelTxt;

    //奖励
    public GameObject coinReward;
    public GameObject diamondReward;
    public GameObject planeReward;

    /// <summary>
    /// Awake finds each one as the Text on child 0 of its reward object, so that child order must
    /// hold.
    /// </summary>
    private Text coinrewardTxt;
    private Text diamondrewardTxt;
    private Text planerewardTxt;

    public Button rewardBtn;
    public Button doubleBtn;

    private decimal coinNum;
    private decimal diamondNum;

    private CanvasGroup CG;

    //缓动动画
    public Transform panelRoot;
    //正在关闭
    private bool Closing;

    //需要隐藏弹窗
    bool isHide = false;

    private void Awake()
    {
        coinrewardTxt = coinReward.transform.GetChild(0).GetComponent<Text>();
        diamondrewardTxt = diamondReward.transform.GetChild(0).GetComponent<Text>();
        planerewardTxt=planeReward.transform.GetChild(0).GetComponent<Text>();

        rewardBtn.onClick.AddListener(RewardBtnClick);
        doubleBtn.onClick.AddListener(DoubleBtnClick);
    }

    private void OnEnable()
    {
        // Balances are read fresh on each activation. The coin balance is a double and is cast to
        // decimal for FormatNum.
        coinTxt.text = MyExtension.FormatNum((decimal)GameData.Instance.coinNum,2);
        diamondTxt.text = MyExtension.FormatNum(GameData.Instance.diamondsNum,2);
        currencyTxt.text = MyExtension.FormatNum(GameData.Instance.currencyNum,2);
    }

    public override void UpdateCoin(double coinnum)
    {
        // Coin updates that arrive while the panel is inactive are dropped; OnEnable reads the
        // current balance when the panel next opens.
        if (this.gameObject.activeInHierarchy)
        {
            string coin = "";
            coin = MyExtension.FormatNum((decimal)coinnum,2);
            coinTxt.text = coin;
        }
    }

    private void CloseBtnClick()
    {
        OnExit();
        SoundControl.Instance.PlaySoundUI("umenucl01", 1f);
    }

    public override void OnEnter()
    {
        GameController.isAutoComposePause = true;
        GameController.isAutoCompPausePanelNum += 1;
        Debug.Log("1-------数目：" + GameController.isAutoCompPausePanelNum + "[-----状态]：" + GameController.isAutoComposePause);

        SoundControl.Instance.PlaySoundUI("level_up", 1f);

        this.gameObject.SetActive(true);
        panelRoot.DOKill();
        panelRoot.localScale = Vector3.zero;
        CG = this.gameObject.GetOrAddComponent<CanvasGroup>();
        CG.DOKill();
        // Alpha starts at 0 in both branches. The fade-in runs only outside gameplay; during
        // gameplay HidePanel keeps alpha at 0 with raycasts off.
        CG.alpha = 0f;
        if (!GameController.isGaming)
        {
            CG.DOFade(1f, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
            isHide = false;
            CG.blocksRaycasts = true;
        }
        else
        {
            isHide = true;
            HidePanel();
        }

        panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        Closing = false;
        MrAdManager.Instance.ShowBanner();
    }

    public override void OnExit()
    {
        // A second exit during the shrink returns here, before the pause counter would be
        // decremented twice.
        if (Closing)
            return;

        Closing = true;
        CG.DOKill();
        CG.DOFade(0f, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() => {
            gameObject.SetActive(false);
            Closing = false;
        });

        // Pairs with the increment in OnEnter; auto-compose resumes only when no pausing panel is
        // left open and auto-compose is switched on.
        GameController.isAutoCompPausePanelNum -= 1;
        if (GameController.isAutoCompPausePanelNum <= 0 && GameController.isAutoCompose)
        {
            GameController.isAutoComposePause = false;
        }
        Debug.Log("2-------数目：" + GameController.isAutoCompPausePanelNum + "[-----状态]：" + GameController.isAutoComposePause);
        MrAdManager.Instance.CloseBanner();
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
        CG.alpha = 1;
        CG.blocksRaycasts = true;
    }

    public override void HidePanel()
    {
        CG.alpha = 0;
        CG.blocksRaycasts = false;
    }

    private void RewardBtnClick()
    {
        // Stops a click during the close tween from paying the reward a second time.
        if (Closing)
            return;
        SoundControl.Instance.PlaySoundUI("GetAward", 1f);

        // The coin total is a double, so the decimal amount is cast. event_updatecoin is
        // dispatched afterwards so that listeners show the new balance.
        GameData.Instance.coinNum += (double)coinNum;
        GameData.Instance.diamondsNum += diamondNum;

        if(coinNum > 0)
        {
            // The flying-currency effect starts at the pressed button, and each currency plays
            // only if its amount is positive.
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, this.rewardBtn.transform.position);
        }

        if (diamondNum > 0)
        {
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100, this.rewardBtn.transform.position);
        }

        GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);

        OnExit();

        MrAdManager.Event("gold_get","fromlevel",coinNum.ToString());
        MrAdManager.Event("dia_get", "fromlevel", diamondNum.ToString());
        MrAdManager.Event("levelup1");
    }

    private void DoubleBtnClick()
    {
        if (Closing)
            return;
        // Payout happens only inside the callback passed to ShowIncent. Amounts are doubled, so
        // 500 coins and 3 diamonds add 1000 and 6.
        MrAdManager.Instance.ShowIncent(() => 
        {
            SoundControl.Instance.PlaySoundUI("GetAward", 1f);

            GameData.Instance.coinNum += (double)coinNum*2d;
            GameData.Instance.diamondsNum += diamondNum*2;

            if (coinNum > 0)
            {
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, this.doubleBtn.transform.position);
            }

            if (diamondNum > 0)
            {
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100, this.doubleBtn.transform.position);
            }

            GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);

            OnExit();

            MrAdManager.Event("gold_get","fromlevel",(coinNum*2).ToString());
            MrAdManager.Event("dia_get","fromlevel",(diamondNum*2).ToString());
            MrAdManager.Event("levelup2");
        });
    }

    public void GetReward(int addPlaneNum,decimal coinNum,int diamondNum)
    {
        // Each reward row shows only for a non-zero amount; 0 coins, 0 planes and 5 diamonds show
        // only the diamond row.
        if (coinNum != 0)
        {
            coinReward.SetActive(true);
            coinrewardTxt.text =  MyExtension.FormatNum(coinNum,2);
        }
        else
        {
            coinReward.SetActive(false);
        }
        if (addPlaneNum!=0)
        {
            planeReward.SetActive(true);
            planerewardTxt.text = addPlaneNum.ToString();
        }
        else
        {
            planeReward.SetActive(false);
        }
        if (diamondNum !=0)
        {
            diamondReward.SetActive(true);
            diamondrewardTxt.text = diamondNum.ToString();
        }
        else
        {
            diamondReward.SetActive(false);
        }

        // The double button is offered only when coins or diamonds are awarded; a reward of planes
        // alone hides it.
        if (coinNum != 0 || diamondNum != 0)
        {
            GameController.Instance.AdObjActive(doubleBtn.gameObject);
        }
        else
        {
            doubleBtn.gameObject.SetActive(false);
        }

        // The parameters shadow the fields, so this. is needed to store the amounts that the claim
        // buttons pay out.
        this.coinNum = coinNum;
        this.diamondNum = diamondNum;

        if(this.coinNum > 0)
        {
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, this.rewardBtn.transform.position);
        }
        levelTxt.text = GameData.Instance.currentUserLevel.ToString();

        MrAdManager.Event("person_level",GameData.Instance.currentUserLevel.ToString());
    }
}
