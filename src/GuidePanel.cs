using DG.Tweening;
using UnityEngine;

/// <summary>
/// A first-play hint: a hand moving from one point to another (or pulsing where it is) until the
/// hinted action is done.
/// </summary>
public class GuidePanel : MonoBehaviour
{
    public Transform hand;
    public Transform handFrom;
    public Transform handTo;

    private Tweener handTweener;

    /// <summary>
    /// Shows the hint and starts the hand.
    /// </summary>
    public void FirstGuideAnim()
    {
        gameObject.SetActive(true);
        if (handTweener != null)
        {
            handTweener.Kill();
        }
        if (handFrom != null && handTo != null)
        {
            hand.position = handFrom.position;
            handTweener = hand.DOMove(handTo.position, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        }
        else
        {
            hand.localScale = Vector3.one;
            handTweener = hand.DOScale(1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    /// <summary>
    /// Hides the hint and marks the guide done.
    /// </summary>
    public void EndGuide()
    {
        if (handTweener != null)
        {
            handTweener.Kill();
            handTweener = null;
        }
        gameObject.SetActive(false);
        GameController.Instance.isGuide = 1;
        PlayerPrefs.SetInt("MergeGuide", 1);
    }
}
