/*
 * Confirmation popup for quitting a level. OnEnter fades and scales the panel in and shows a
 * banner ad. OnExit plays the reverse tween, hides the banner and deactivates the object when the
 * shrink ends. QuitGame closes the popup, then returns to the main panel and asks the level
 * controller to quit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CommitQuitPanel : BasePanel
{
    private CanvasGroup CG;

    //缓动动画
    public Transform panelRoot;
    //正在关闭
    private bool Closing;

    private void Awake()
    {

    }

    private void CloseBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01", 1f);
        OnExit();
    }

    public override void OnEnter()
    {
        this.gameObject.SetActive(true);
        panelRoot.DOKill();
        panelRoot.localScale = Vector3.zero;
        CG = this.gameObject.GetOrAddComponent<CanvasGroup>();
        CG.DOKill();
        CG.alpha = 0f;
        CG.DOFade(1f, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        Closing = false;
        MrAdManager.Instance.ShowBanner();
    }

    public override void OnExit()
    {
        if (Closing)
            return;

        // Set before tweening so that calls during the 0.2 s shrink return early; the completion
        // callback clears it.
        Closing = true;
        CG.DOKill();
        CG.DOFade(0f, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() => {
            gameObject.SetActive(false);
            Closing = false;
        });
        MrAdManager.Instance.CloseBanner();
    }

    public void QuitGame()
    {
        OnExit();
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).ShowMainPanel();
        GameLevelController.Instance.QuitGame();
    }
}
