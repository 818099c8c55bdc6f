/*
 * Shows a first-launch consent panel. Start hides it when a stored flag says consent was given,
 * and FirstStartGame stores that flag only when the toggle is on; otherwise it shows a moving tip.
 * yhxy and yszc open the two agreement pages through the app API.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FirstStart : MonoBehaviour
{
    public Toggle hasRead;
    public GameObject tiptext;
    public GameObject tipMoveTarget;
    // Start is called before the first frame update
    void Start()
    {
        // Any nonzero FirstStart value skips the panel; a missing key reads as 0.
        if (PlayerPrefs.GetInt("FirstStart",0) != 0)
        {
            gameObject.SetActive(false);
        }
    }

    public void FirstStartGame()
    {
        if (hasRead.isOn)
        {
            this.gameObject.SetActive(false);
            PlayerPrefs.SetInt("FirstStart", 1);
        }
        else
        {
            ShowText("需要先同意用户协议和隐私政策");
        }
    }

    public void yhxy()
    {
        VELMENEX.APP.Api.UserAgreement();
    }

    public void yszc()
    {
        VELMENEX.APP.Api.PrivacyPolicy();
    }
    public void ShowText(string text)
    {
        GameObject tipObj =  Instantiate(tiptext);
        tipObj.GetComponentInChildren<Text>().text = text;
        tipObj.transform.SetParent(transform, false);
        // The tip copy slides to tipMoveTarget's local position over 1 s and is then destroyed.
        tipObj.transform.DOLocalMove(tipMoveTarget.transform.localPosition, 1f).OnComplete(() =>
        {
            Destroy(tipObj);
        });
        tipObj.SetActive(true);
    }
}
