/*
 * Fills an ad view with the SDK's next native ad each time the view is enabled or clicked. Text is
 * set at once, and the three images load through FileCache callbacks that first check the ad is
 * still current.
 */
using UnityEngine;
using UnityEngine.UI;

public class nativeTest : MonoBehaviour
{
    public Image icon;
    public Image image;
    public Image logo;
    public Text title;
    public Text desc;
    public string eventTypeName;
    private VELMENEX.SDK.oppo.mobad.NativeData data;

    private void OnEnable()
    {
        ShowNext();    
    }

    private void ShowNext()
    {
        // A null result leaves the previous text and images on screen.
        data = VELMENEX.SDK.oppo.mobad.Manager.GetNative();
        if (data != null)
        {
            data.OnShow();
            title.text = data.title;
            desc.text = data.desc;
            // Sprites arrive through callbacks, possibly after a newer ad has replaced this one;
            // those of a replaced ad are dropped.
            VELMENEX.SDK.oppo.mobad.NativeData shown = data;
            FileCache.Get(data.iconUrl, (Sprite sp) =>
            {
                if (shown == data) icon.sprite = sp;
            });
            FileCache.Get(data.imgUrl, (Sprite sp) =>{
                if (shown == data) image.sprite = sp;
            });
            FileCache.Get(data.logoUrl, (Sprite sp) =>
            {
                if (shown == data) logo.sprite = sp;
            });
        }
    }

    /// <summary>
    /// Reports the click on the current ad, swaps in the next one and logs an AD_new event tagged
    /// with eventTypeName.
    /// </summary>
    public void OnClick()
    {
        if (data != null)
        {
            data.OnClick();
        }         

        ShowNext();
        MrAdManager.Event("AD_new", eventTypeName, "");
    }


}
