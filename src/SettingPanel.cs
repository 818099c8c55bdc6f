/*
 * Runs the settings popup: three toggles for sound, music and the ZD flag, plus a redeem-code box.
 * Each toggle flips a 0/1 value on GameData with 1 - x, then slides its knob to x = 84 for 0 or
 * -84 for 1. OnEnter loads the per-code redemption flags from PlayerPrefs into redeemType, syncs
 * the knobs and plays the open animation. RedeemCode reads and rewrites those flags, so OnEnter
 * must run before a code is redeemed. Closing stops OnExit from starting a second close while one
 * is animating.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : BasePanel
{
    public Button closeBtn;
    public Button changeSound;
    public Button changeMusic;
    public Button changeZD;

    public GameObject soundOpen;
    public GameObject musicOpen;
    public GameObject zdOpen;
    private RectTransform soundOpenTrans;
    private RectTransform musicOpenTrans;
    private RectTransform zdOpenTrans;

    private CanvasGroup CG;
    public Transform panelRoot;
    /// <summary>
    /// True from the start of a close until its scale-out completes; OnEnter also resets it.
    /// </summary>
    private bool Closing = false;

    public InputField redeemInput;
    
    private void Awake() {
        soundOpenTrans = soundOpen.GetComponent<RectTransform>();
        musicOpenTrans = musicOpen.GetComponent<RectTransform>();
        zdOpenTrans = zdOpen.GetComponent<RectTransform>();
        closeBtn.onClick.AddListener(CloseBtnClick);
        changeSound.onClick.AddListener(ChangeSound);
        changeMusic.onClick.AddListener(ChangeMusic);
        changeZD.onClick.AddListener(ChangeZD);
    }

    void CloseBtnClick() {
        SoundControl.Instance.PlaySoundUI("umenucl01");
        OnExit();
    }

    private int redeemRewardType = 0;
    private string redeemFile = "";
    /// <summary>
    /// One character per code group, with "n" for unused and "y" for redeemed, indexed 0 to 2 in
    /// the order the prefixes are checked in RedeemCode.
    /// </summary>
    private string[] redeemType = new string[3];

    public override void OnEnter()
    {
        if (PlayerPrefs.HasKey("REDEEM"))
        {
            redeemFile = PlayerPrefs.GetString("REDEEM");
        }
        else
        {
            // With nothing saved, all three code groups start unredeemed.
            redeemFile = "nnn";
        }
        // Splits the saved string into single characters, e.g. "nyn" becomes [n, y, n].
        redeemType = new string[redeemFile.Length];
        for (int i = 0; i < redeemType.Length; i++)
        {
            redeemType[i] = redeemFile.Substring(i, 1);
        }

        gameObject.SetActive(true);        
        SyncSoundBtnState();        
        SyncMusicBtnState();
        SyncZDBtnState();

        // Killing running tweens first stops any close still in progress, so its OnComplete never
        // deactivates the panel that was just reopened.
        panelRoot.DOKill();

        panelRoot.localScale = Vector3.zero;
        // CG is created on the first open and reused after that; OnExit relies on it having been
        // set here.
        CG = gameObject.GetOrAddComponent<CanvasGroup>();
        CG.DOKill();
        CG.alpha = 0;
        CG.DOFade(1f, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        Closing = false;
        MrAdManager.Instance.ShowBanner();
    }

    public void SyncSoundBtnState() {
        if(GameData.SoundOpen == 0) {
            // A value of 0 places the knob at +84 and any other value at -84; the music handler
            // treats 0 as playing.
            soundOpenTrans.DOAnchorPosX(84, 0.2f).SetEase(Ease.OutBack);
        } else {
            soundOpenTrans.DOAnchorPosX(-84, 0.2f).SetEase(Ease.OutBack);
        }
    }

    public void ChangeSound() {
        // 1 - x swaps between 0 and 1 as long as the stored value is one of those two.
        GameData.SoundOpen = 1 - GameData.SoundOpen;
        SyncSoundBtnState();
        SoundControl.Instance.PlaySoundUI("umenucl01");
    }

    public void SyncZDBtnState() {
        if(GameData.ZDOpen == 0) {
            zdOpenTrans.DOAnchorPosX(84, 0.2f).SetEase(Ease.OutBack);
        }
        else {
            zdOpenTrans.DOAnchorPosX(-84, 0.2f).SetEase(Ease.OutBack);
        }
    }

    public void SyncMusicBtnState() {
        if(GameData.MusicOpen == 0) {
            musicOpenTrans.DOAnchorPosX(84, 0.2f).SetEase(Ease.OutBack);
        } else {
            musicOpenTrans.DOAnchorPosX(-84, 0.2f).SetEase(Ease.OutBack);
        }
    }

    public void ChangeMusic() {
        GameData.MusicOpen = 1 - GameData.MusicOpen;
        SyncMusicBtnState();
        SoundControl.Instance.PlaySoundUI("umenucl01");
        // A value of 0 starts the background track, and 1 stops it.
        if(GameData.MusicOpen == 0) {
            SoundControl.Instance.PlaySoundBG("bensound-dance");
        } else {
            SoundControl.Instance.StopBG();
        }
    }

    public void ChangeZD() {
        GameData.ZDOpen = 1 - GameData.ZDOpen;
        SyncZDBtnState();
    }

    public override void OnExit() {
        // Ignores repeat calls, such as a double tap on close, until the running close finishes.
        if(Closing) return;
        Closing = true;
        CG.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() => {
            gameObject.SetActive(false);
            Closing = false;
            // Also cancels the timer registered under this name when the panel finishes closing.
            TimerManager.Destroy("UpSpeedPanelShowTime");
        });
        MrAdManager.Instance.CloseBanner();
    }

    /// <summary>
    /// Returns true only when a reward is granted; every failure shows a tip and returns false.
    /// </summary>
    public bool RedeemCode(string codeStr)
    {
        if (codeStr == "")
        {
            TipManager.ins.ShowText("兑换码不能为空");
            return false;
        }
        // A code is five prefix characters followed by six digits, 11 characters in all.
        if (codeStr.Length != 11)
        {
            TipManager.ins.ShowText("无效的兑换码");
            return false;
        }

        string qzStr = codeStr.Substring(0, 5);
        string hzStr = codeStr.Substring(5, 6);
        int hz = 0;
        // The six-character tail must parse as an int; a tail such as 12A456 fails here.
        if (!int.TryParse(hzStr,out hz))
        {
            TipManager.ins.ShowText("无效的兑换码");
            return false;
        }

        hz = int.Parse(hzStr);
        // Each of three fixed prefixes maps to one flag slot and one diamond amount (20, 50 or
        // 80). The number only has to fall between 1 and 999999, so 000000 is refused and any
        // other six-digit tail is accepted.
        if (qzStr == "AWPQZ")
        {
            if (hz >= 1 && hz <= 999999)
            {
                if (redeemType[0] == "n")
                {
                    redeemRewardType = 1;
                    TipManager.ins.ShowText("恭喜获得20钻石");
                    GameData.Instance.diamondsNum += 20;
                    redeemType[0] = "y";
                    // Saves all three flags together, so the slot stays redeemed across sessions.
                    PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);
                    return true;
                }
                else
                {
                    TipManager.ins.ShowText("该兑换码已失效");
                    return false;
                }
            }
        }
        else if (qzStr == "BWPQZ")
        {
            if (hz >= 1 && hz <= 999999)
            {
                if (redeemType[1] == "n")
                {
                    redeemRewardType = 2;
                    TipManager.ins.ShowText("恭喜获得50钻石");
                    GameData.Instance.diamondsNum += 50;
                    redeemType[1] = "y";
                    PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);
                    return true;
                }
                else
                {
                    TipManager.ins.ShowText("该兑换码已失效");
                    return false;
                }
            }
        }
        else if (qzStr == "CWPQZ")
        {
            if (hz >= 1 && hz <= 999999)
            {
                if (redeemType[2] == "n")
                {
                    redeemRewardType = 2;
                    TipManager.ins.ShowText("恭喜获得80钻石");
                    GameData.Instance.diamondsNum += 80;
                    redeemType[2] = "y";
                    PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);
                    return true;
                }
                else
                {
                    TipManager.ins.ShowText("该兑换码已失效");
                    return false;
                }
            }
        }
       
        // Reached with an unknown prefix or with a number outside 1 to 999999.
        TipManager.ins.ShowText("无效的兑换码");
        return false;
    }

    public void RedeemBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01");

        // The diamond effect plays only on a successful redemption.
        if (RedeemCode(redeemInput.text))
        {
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100 , redeemInput.transform.position, 0);
        }
    }
    //用户协议跳转方法
    public void yhxy()
    {
        VELMENEX.APP.Api.UserAgreement();
    }
    //隐私政策跳转方法
    public void yszc()
    {
        VELMENEX.APP.Api.PrivacyPolicy();
    }
}
