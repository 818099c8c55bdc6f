using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Coin and diamond icons that fly from a point to their counter; when they arrive the counters
/// are refreshed. It lives on the "Canvas" object and is added there when missing.
/// </summary>
public class CurrencyEffect : MonoBehaviour
{
    public enum CurrencyType
    {
        coin,
        diamond,
    }

    private static CurrencyEffect _instance;
    private static CurrencyEffect Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.Find("Canvas").GetOrAddComponent<CurrencyEffect>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Icon prefabs; without one a plain Image object flies.
    /// </summary>
    public GameObject coinIcon;
    public GameObject diamondIcon;
    /// <summary>
    /// Where the icons fly; when left unset, MainPanel's counter icons once it has been made.
    /// </summary>
    public Transform coinTarget;
    public Transform diamondTarget;
    public float flyTime = 0.6f;

    /// <summary>
    /// One icon flies for each ten of count (1 to 10 icons), starting at pos after delay seconds.
    /// </summary>
    public static void PlayEffect(CurrencyType type, int count, Vector3 pos, float delay = 0f)
    {
        Instance.Play(type, count, pos, delay);
    }

    private void Play(CurrencyType type, int count, Vector3 pos, float delay)
    {
        if ((coinTarget == null || diamondTarget == null) && UIManager.Instance.IsGetPanel(PanelType.MainPanel))
        {
            MainPanel mainPanel = (MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel);
            if (coinTarget == null)
                coinTarget = mainPanel.coinIconTrans;
            if (diamondTarget == null)
                diamondTarget = mainPanel.diamondIconTrans;
        }
        GameObject icon = type == CurrencyType.coin ? coinIcon : diamondIcon;
        Transform target = type == CurrencyType.coin ? coinTarget : diamondTarget;
        int iconNum = Mathf.Clamp(count / 10, 1, 10);
        float gap = 0.05f;
        // Without a target nothing flies, but the counters still refresh at the same time.
        if (target != null)
        {
            for (int i = 0; i < iconNum; i++)
            {
                GameObject copy;
                if (icon != null)
                {
                    copy = Instantiate(icon);
                }
                else
                {
                    copy = new GameObject(type + "Icon", typeof(RectTransform), typeof(Image));
                }
                copy.transform.SetParent(transform, false);
                copy.transform.position = pos + new Vector3(Random.Range(-50f, 50f), Random.Range(-50f, 50f), 0);
                copy.SetActive(true);
                copy.transform.DOMove(target.position, flyTime).SetDelay(delay + i * gap).SetEase(Ease.InBack).OnComplete(() =>
                {
                    Destroy(copy);
                });
            }
        }
        int t = 0;
        // The counters show the balance once the last icon has arrived; the callers change the
        // balance right before or after this call.
        DOTween.To(() => t, x => t = x, 1, delay + (iconNum - 1) * gap + flyTime).OnComplete(() =>
        {
            GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin", GameData.Instance.coinNum);
        });
    }
}
