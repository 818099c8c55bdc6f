using System;
using UnityEngine;
using UnityEngine.UI;

namespace VELMENEX.SDK.redsystem
{
    /// <summary>
    /// The icon of one promoted game: shows its name, reports shows and clicks under its tag, and
    /// hands the click on through onClick.
    /// </summary>
    public class ChannelPromoItem : MonoBehaviour
    {
        public Text nameText;
        public Action<ChannelPromoItem> onClick;
        public ChannelPromoData data;
        string eventTag;

        public void SetTag(string tag)
        {
            eventTag = tag;
        }

        public void Show(ChannelPromoData data)
        {
            this.data = data;
            if (nameText != null)
                nameText.text = data.promoPackageName;
            ChannelPromoData.Event(eventTag + "-Show-" + data.promoPackageName);
        }

        public void OnClick()
        {
            ChannelPromoData.Event(eventTag + "-Click-" + data.promoPackageName);
            if (onClick != null)
                onClick(this);
        }
    }
}
