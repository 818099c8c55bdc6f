/*
 * A bare panel that appears and disappears instantly, with no animation, when entered or exited,
 * or when its close button is pressed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LuckyPanel : BasePanel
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
    }
    public override void OnExit()
    {

        gameObject.SetActive(false);
    }
}
