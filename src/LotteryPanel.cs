/*
 * Runs a lottery wheel: a spin costs 10 diamonds, or a rewarded ad plus one of up to three free
 * spins. A weighted roll picks the prize first. Two tweens then step a highlight across eight
 * slots so it stops on that prize's slot. A short blink follows, and then the prize is granted.
 * While free spins are below three, a repeating timer named "LotteryPanelTime" counts down a
 * stored 8-hour deadline and refills them. lotteryGift is shared state: GetRewardIndex sets it,
 * and GetReward and getrewardOnEnter read it.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LotteryPanel : BasePanel
{
    public Transform nativeAdTrans;
    public Button rewardBtn;
    public Button doubleBtn;
    public Button closeBtn;
    public Button openDescBtn;

    public Button closeDescBtn;
    public Button getReward;
    public Text freeCount, freeTime;

    private MainPanel mainPanel;

    /// <summary>
    /// Slot transforms the highlight jumps between, indexed by randomCount % 8. Entries 0–7 must be
    /// in the same order as the LotteryGift values.
    /// </summary>
    public Transform[] items;
    public Transform selectItem;
    /// <summary>
    /// Values 0–7 double as slot indices into items and rewards. none (-1) is never produced by
    /// GetRewardIndex.
    /// </summary>
    public enum LotteryGift
    {
        none = -1,
        
        diamond40,
        
        oneDayCoin, 
        diamond20, 
        SpeedUpX5, 
        CarX12,
        
        forHoursCoin,
        CarX4,
        SpeedUpX2,
    }
    private CanvasGroup CG;
    public Transform panelRoot;
    private bool Closing = false;
    
    private CanvasGroup DescCG;
    public Transform DescpanelRoot;
    public GameObject descPanel;
    private bool DescClosing = false;
    
    private CanvasGroup getrewardCG;
    public Transform getrewardpanelRoot;
    public GameObject getrewardPanel;
    /// <summary>
    /// Result visuals indexed by LotteryGift value; getrewardOnEnter shows only the one matching
    /// the current gift.
    /// </summary>
    public GameObject[] rewards;
    
    private bool getrewardClosing = false;
    
    LotteryGift lotteryGift;
    private float startPosY = 2430;
    private float gridHigh = 270;
    private int gridNum = 12;
    private float moveTime = 2;

    public int resultIndex;
    /// <summary>
    /// Highlight step counter driven by the spin tweens. It carries over between spins, so each
    /// spin starts from the slot where the last one stopped.
    /// </summary>
    private int randomCount;
    private void Awake()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
        rewardBtn.onClick.AddListener(RewardBtnClick);
        doubleBtn.onClick.AddListener(DoubleBtnClick);
        openDescBtn.onClick.AddListener(DescOnEnter);
        
        closeDescBtn.onClick.AddListener(DescOnExit);
        
        getReward.onClick.AddListener(getrewardOnExit);
        // Registers the native ad container with GameController once, when the panel is first
        // created.
        GameController.Instance.OPPONativeAdObj(nativeAdTrans.gameObject);
    }

    /// <summary>
    /// Runs on every activation: it restores the buttons, hides both sub-popups and fetches the
    /// MainPanel that Shine and GetReward need.
    /// </summary>
    private void OnEnable()
    {
        rewardBtn.gameObject.SetActive(true);
        doubleBtn.gameObject.SetActive(true);
        closeBtn.gameObject.SetActive(true);
        
        descPanel.SetActive(false);
        getrewardPanel.SetActive(false);

        mainPanel = (MainPanel) UIManager.Instance.GetPanel(PanelType.MainPanel);
    }

    private void CloseBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01");
        OnExit();
    }
    /// <summary>
    /// DOKill comes first so a still-running close tween cannot finish later and deactivate the
    /// panel. SetUpdate(true) makes the 0.2 s fade and scale run on unscaled time, so they play
    /// even when timeScale is 0.
    /// </summary>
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
        SyncCount();
        GameController.Instance.AdObjActive(doubleBtn.gameObject);
        MrAdManager.Instance.ShowBanner();
    }

    /// <summary>
    /// When free spins are full, a fixed full-window text is shown and no timer runs. Otherwise any
    /// existing timer under the same key is destroyed before a new 1-second repeat is added, so
    /// only one countdown runs. It also ticks once right away so the label never shows stale text.
    /// </summary>
    public void SyncCount()
    {
        freeCount.text =
            UtilTools.StringBuilder("免费次数：", GameData.Instance.freeLotteryCount, "/3");
        if (GameData.Instance.freeLotteryCount == 3)
        {
            freeTime.text = "恢复时间：08：00：00";

        }
        else
        {
            TimerManager.Destroy("LotteryPanelTime");
            SetTimeTest();
            TimerManager.AddTimerRepeat("LotteryPanelTime", 1, SetTimeTest);
        }
    }
    
    /// <summary>
    /// args defaults to null so the method works both as a direct call and as the timer callback.
    /// </summary>
    public void SetTimeTest(object[] args= null)
    {
        if (string.IsNullOrEmpty(GameData.Instance.restorefreeTime))
        {
            // Missing deadline with spins below three: a new 8-hour window starts, stored as
            // DateTime ticks in a string.
            if (GameData.Instance.freeLotteryCount != 3)
            {
                GameData.Instance.restorefreeTime = DateTime.Now.AddHours(8).Ticks.ToString();
            }
            else
            {
                freeTime.text = "恢复时间：08：00：00";
                freeCount.text =
                    UtilTools.StringBuilder("免费次数：", GameData.Instance.freeLotteryCount, "/3");
                return;
            }
        }
        long ticksTime = UtilTools.LongParse(GameData.Instance.restorefreeTime);
        DateTime targetTime = new DateTime(ticksTime);
        // An expired deadline refills all three spins at once, however many were used. It clears
        // the deadline, saves, and stops the timer.
        if ((targetTime - DateTime.Now).TotalSeconds <= 0)
        {
            GameData.Instance.freeLotteryCount = 3;
            RedPointManager.Instance.SyncPointState(RedPointManager.PointType.freeLottery);
            freeCount.text =
                UtilTools.StringBuilder("免费次数：", GameData.Instance.freeLotteryCount, "/3");
            GameData.Instance.restorefreeTime = string.Empty;
            this.freeTime.text = "恢复时间：08：00：00";
            GameData.Instance.SaveData();
            TimerManager.Destroy("LotteryPanelTime");
            return;
        }
        else
        {
            // Example: a deadline 2 hours away passes 7200 seconds to the formatter.
            this.freeTime.text = UtilTools.StringBuilder("恢复时间：",
                UtilTools.TimeFormatWithoutHour((int)(targetTime - DateTime.Now).TotalSeconds));
        }
    }
    /// <summary>
    /// The Closing guard ignores repeat clicks during the 0.2 s close. CG is assigned in OnEnter,
    /// so that method must have run first.
    /// </summary>
    public override void OnExit()
    {
        if (Closing)
        {
            return;
        }

        Closing = true;
        CG.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InQuint);
        panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InQuint).OnComplete(() =>
        {
            gameObject.SetActive(false);
            Closing = false;
        });
        TimerManager.Destroy("LotteryPanelTime");
        MrAdManager.Instance.CloseBanner();
    }
    
    public void DescOnEnter()
    {
        descPanel.SetActive(true);
        DescpanelRoot.DOKill();
        DescpanelRoot.localScale = Vector3.zero;
        DescCG = descPanel.GetOrAddComponent<CanvasGroup>();
        DescCG.DOKill();
        DescCG.alpha = 0;
        DescCG.DOFade(1f, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        DescpanelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        DescClosing = false;
    }
    
    /// <summary>
    /// DescCG comes from DescOnEnter, which must run before this.
    /// </summary>
    public void DescOnExit()
    {
        if (DescClosing)
        {
            return;
        }

        DescClosing = true;
        DescCG.DOKill();
        DescCG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InQuint);
        DescpanelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InQuint).OnComplete(() =>
        {
            descPanel.SetActive(false);
            DescClosing = false;
        });
    }
    
    public void getrewardOnEnter()
    {
        getrewardPanel.SetActive(true);
        getrewardpanelRoot.DOKill();
        getrewardpanelRoot.localScale = Vector3.zero;
        getrewardCG = getrewardPanel.GetOrAddComponent<CanvasGroup>();
        getrewardCG.DOKill();
        getrewardCG.alpha = 0;
        getrewardCG.DOFade(1f, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        getrewardpanelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        getrewardClosing = false;
        
        for (int i = 0; i < rewards.Length; i++)
        {
            rewards[i].SetActive(i == (int)lotteryGift);
        }
    }
    
    /// <summary>
    /// The prize is granted here before the close animation starts. The getrewardClosing guard
    /// stops repeated clicks during the fade from granting it again. getrewardCG comes from
    /// getrewardOnEnter.
    /// </summary>
    public void getrewardOnExit()
    {
        if (getrewardClosing)
        {
            return;
        }
        GetReward();

        getrewardClosing = true;
        getrewardCG.DOKill();
        getrewardCG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InQuint);
        getrewardpanelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InQuint).OnComplete(() =>
        {
            getrewardPanel.SetActive(false);
            getrewardClosing = false;
        });
    }
    
    private void RewardBtnClick()
    {
        if (Closing)
        {
            return;
        }

        // The 10-diamond cost is deducted before the spin starts, and nothing is refunded.
        if (GameData.Instance.diamondsNum < 10)
        {
            TipManager.ins.ShowText("钻石不足");
            return;
        }
        GameData.Instance.diamondsNum -= 10;
        SoundControl.Instance.PlaySoundUI("GetAward");
        StartLottery();
        MrAdManager.Event("diaturnz");
    }

    private void DoubleBtnClick()
    {
        if (Closing)
        {
            return;
        }

        if (GameData.Instance.freeLotteryCount <= 0)
        {
            TipManager.ins.ShowText("免费次数不足");
            return;
        }
        
        // The free spin is used, and the spin started, only inside the ad-completion callback.
        // Dropping below three spins makes SyncCount start the refill countdown.
        MrAdManager.Instance.ShowIncent(()=>
        {
            GameData.Instance.freeLotteryCount--;
            RedPointManager.Instance.SyncPointState(RedPointManager.PointType.freeLottery);
            SyncCount();
            SoundControl.Instance.PlaySoundUI("GetAward");
            StartLottery();
            MrAdManager.Event("advturnz");
        });
    }
    /// <summary>
    /// Buttons are hidden for the whole animation so no second spin or close can start; Shine
    /// restores them.
    /// </summary>
    public void StartLottery()
    {
        rewardBtn.gameObject.SetActive(false);
        doubleBtn.gameObject.SetActive(false);
        closeBtn.gameObject.SetActive(false);
        openDescBtn.gameObject.SetActive(false);
        
        resultIndex = GetRewardIndex();
        // Random.Range with ints excludes the maximum, so the first leg runs 30–39 steps over
        // 3.0–3.9 s with OutQuad easing.
        int randomMax = UnityEngine.Random.Range(30, 40);
        // This reduces the carried-over counter to a slot index 0–7, so tween values stay small
        // and the highlight starts on a real slot.
        randomCount %= 8;
        selectItem.position = items[randomCount].position;
        DOTween.To(() => randomCount, (x) => randomCount = x, randomMax, randomMax /10f)
            .SetEase(Ease.OutQuad).OnUpdate(() =>
            {
                selectItem.position = items[randomCount % 8].position;
            }).OnComplete(() =>
            {
                // This extends the target so it ends on the prize's slot. Example: randomMax 35,
                // resultIndex 2 gives 35 + 10 − 3 = 42, and 42 % 8 = 2. The extra steps range from
                // 1 to 15, covered in 1.2 s with InQuad easing.
                randomMax += (resultIndex + 8) - randomMax % 8;
                DOTween.To(() => randomCount, (x) => randomCount = x, randomMax, 1.2f)
                    .SetEase(Ease.InQuad).OnUpdate(() =>
                    {
                        selectItem.position = items[randomCount % 8].position;
                    }).OnComplete(() =>
                    {
                        StartCoroutine(Shine());
                    });
            });
    }

    /// <summary>
    /// Toggles the highlight off and on three times at 0.05 s intervals, about 0.3 s in total. It
    /// then restores the buttons, grants the prize and lets MainPanel react. index is not read.
    /// </summary>
    public IEnumerator Shine(int index =0)
    {
        yield return new WaitForSeconds(0.05f);
        selectItem.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        selectItem.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        selectItem.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        selectItem.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        selectItem.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        selectItem.gameObject.SetActive(true);
        rewardBtn.gameObject.SetActive(true);
        GameController.Instance.AdObjActive(doubleBtn.gameObject);
        closeBtn.gameObject.SetActive(true);
        openDescBtn.gameObject.SetActive(true);
        GetReward();
        mainPanel.CheckShowAwardRoot();
    }
    /// <summary>
    /// Random.Range(0, 100) yields 0–99, so each band width is a percentage: diamond40 3, CarX12 1,
    /// diamond20 9, oneDayCoin 5, forHoursCoin 11, SpeedUpX5 22, CarX4 24, SpeedUpX2 25 (75–99).
    /// </summary>
    public int GetRewardIndex()
    {
        int randomIndex = UnityEngine.Random.Range(0, 100);
        if (randomIndex >= 0 && randomIndex < 3)
        {
            lotteryGift = LotteryGift.diamond40;
        }
        else if (randomIndex >= 3 && randomIndex < 4)
        {
            lotteryGift = LotteryGift.CarX12;
        }
        else if (randomIndex >= 4 && randomIndex < 13)
        {
            lotteryGift = LotteryGift.diamond20;
        }
        else if (randomIndex >= 13 && randomIndex < 18)
        {
            lotteryGift = LotteryGift.oneDayCoin;
        }
        else if (randomIndex >= 18 && randomIndex < 29)
        {
           lotteryGift = LotteryGift.forHoursCoin;
        }
        else if (randomIndex >= 29 && randomIndex < 51)
        {
           lotteryGift = LotteryGift.SpeedUpX5;
        }
        else if (randomIndex >= 51 && randomIndex < 75)
        {
            lotteryGift = LotteryGift.CarX4;
        }
        else
        {
            lotteryGift = LotteryGift.SpeedUpX2;
        }

        Debug.LogError(lotteryGift + "|" +randomIndex);
        
      
        // The enum value is returned as the slot index that the spin lands on.
        return (int) lotteryGift;
    }

    public void StopLottery()
    {
    }

    /// <summary>
    /// Applies whichever prize lotteryGift holds and then hands that gift to MainPanel. A none
    /// value only plays the sound and forwards none.
    /// </summary>
    private void GetReward()
    {
        SoundControl.Instance.PlaySoundUI("GetAward");
        switch (lotteryGift)
        {
            case LotteryGift.oneDayCoin:
                double createOneMinerInOneSec = (double)SlotPanel.Instance.UpdateOutputSpeed();
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, Vector3.zero);
                // A day's output is the current per-second output times 86400 seconds. At 5 per
                // second, that is 432,000 coins.
                GameData.Instance.coinNum += createOneMinerInOneSec * 24 * 60 * 60;
                break;
            
            case LotteryGift.CarX4:
                GameController.Instance.AddFreeCar(4,4);
                break;
            case LotteryGift.SpeedUpX5:
                GameController.Instance.Addup5SpeedTime();
                break;
            case LotteryGift.forHoursCoin:
                double createOneMinerInOneSec2 = (double)SlotPanel.Instance.UpdateOutputSpeed();
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, Vector3.zero);
                // Four hours is 14400 seconds. At 5 per second, that is 72,000 coins.
                GameData.Instance.coinNum += createOneMinerInOneSec2 * 4 * 60 * 60;
                break;
            case LotteryGift.diamond20:
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 20, Vector3.zero);
                GameData.Instance.diamondsNum += 20 ;
                MrAdManager.Event("gold_get", "fromturn", 20.ToString());
                break;
            case LotteryGift.SpeedUpX2:
                GameController.Instance.AddupSpeedTime();
                break;
            case LotteryGift.CarX12:
                GameController.Instance.AddFreeCar(12,4);
                break;

            case LotteryGift.diamond40:
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 40, Vector3.zero);
                GameData.Instance.diamondsNum += 40 ;
                MrAdManager.Event("gold_get", "fromturn", 40.ToString());
                break;
        }
        mainPanel.lotteryGift = lotteryGift;
    }
    
}
