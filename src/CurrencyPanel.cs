/*
 * Plain info panel: opening it activates it and shows a banner ad. The close button, wired in
 * Awake, deactivates it and closes the banner again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CurrencyPanel : BasePanel
{
    public Button closeBtn;

    private void Awake()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
    }

    private void CloseBtnClick()
    {
        OnExit();

    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        MrAdManager.Instance.ShowBanner();
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
        MrAdManager.Instance.CloseBanner();
    }
}
