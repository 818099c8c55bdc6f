using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short floating tips on the "Canvas" object: each tip rises, fades and destroys itself.
/// </summary>
public class TipManager : MonoBehaviour
{
    private static TipManager _ins;
    /// <summary>
    /// Found on the "Canvas" object the first time it is used, and added there when missing.
    /// </summary>
    public static TipManager ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = GameObject.Find("Canvas").GetOrAddComponent<TipManager>();
            }
            return _ins;
        }
    }

    /// <summary>
    /// A tip object with a Text in it; without one a plain Text object is made.
    /// </summary>
    public GameObject tipPrefab;
    public float riseDistance = 200f;
    public float duration = 1f;

    public void ShowText(string text)
    {
        GameObject tipObj;
        if (tipPrefab != null)
        {
            tipObj = Instantiate(tipPrefab);
        }
        else
        {
            tipObj = new GameObject("Tip", typeof(RectTransform), typeof(Text));
        }
        tipObj.GetComponentInChildren<Text>().text = text;
        tipObj.transform.SetParent(transform, false);
        tipObj.transform.localPosition = Vector3.zero;
        tipObj.transform.SetAsLastSibling();
        tipObj.SetActive(true);

        // Rises for the whole duration and fades out over its second half.
        CanvasGroup cg = tipObj.GetOrAddComponent<CanvasGroup>();
        cg.alpha = 1;
        cg.DOFade(0, duration * 0.5f).SetDelay(duration * 0.5f);
        tipObj.transform.DOLocalMove(Vector3.up * riseDistance, duration).OnComplete(() =>
        {
            Destroy(tipObj);
        });
    }
}
