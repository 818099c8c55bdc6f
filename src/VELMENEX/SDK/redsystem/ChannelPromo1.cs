/*
 * Shows a single promotion item and rotates which entry it displays, weighted by each entry's
 * promoValue. Start hides the object until TJCfg data arrives, then either activates it with the
 * least-shown entry or destroys it. Show counts live in a static dictionary, and each click on the
 * item picks the next entry. While enabled, the object shakes every 2.5 s.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VELMENEX.SDK.redsystem
{
    public class ChannelPromo1 : ChannelPromo
    {
        public ChannelPromoItem promoItem;
        static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        const string eventTag = "CP1";

        /// <summary>
        /// Static and filled only while null, so its keys come from the first list seen.
        /// </summary>
        static Dictionary<string, float> showDic;

        List<ChannelPromoData> channelPromoList;

        void Awake(){
            ChannelPromoData.Install();
            ChannelPromoData.Event("CP1-Awake");

            promoItem.SetTag(eventTag);
        }

        void Start(){
            gameObject.SetActive(false);
            TJCfg.WaitForData(delegate{
                // A destroyed Unity object compares equal to null, so the callback returns early
                // if this component is gone before the data arrives.
                if(this == null) return;
                channelPromoList = ChannelPromoData.GetList();
                if(TJCfg.adOpen && TJCfg.GetModuleState(eventTag.ToLower()) && channelPromoList.Count > 0)
                {
                    //init showDic
                    if(showDic == null){
                        showDic = new Dictionary<string, float>();
                        foreach(var item in channelPromoList){
                            string key = item.id;
                            if(string.IsNullOrEmpty(key)){
                                key = item.promoPackageName;
                            }
                            showDic [key] = 0;
                        }
                    }

                    ChannelPromoData.Event("CP1-Start");
                    gameObject.SetActive(true);
                    ShowIcon();
                }else{
                    Destroy(gameObject);
                }
            });
        }

        void ShowIcon(){
            var list = new List<KeyValuePair<string, float>>();
            foreach(var pair in showDic){
                list.Add(pair);
            }

            // Sorted ascending by show count, so list[0] is the least-shown key; ties fall in no
            // defined order because List.Sort is unstable.
            list.Sort(delegate(KeyValuePair<string, float> a, KeyValuePair<string, float> b)
            {
                if (a.Value > b.Value)
                    return 1;
                else if(a.Value < b.Value)
                    return -1;
                else
                    return 0;
            });

            foreach(var item in channelPromoList){
                string key = item.id;
                if(string.IsNullOrEmpty(key)){
                    key = item.promoPackageName;
                }

                if(key == list [0].Key){
                    
                    promoItem.Show(item);

                    promoItem.onClick = delegate(ChannelPromoItem obj)
                    {
                        ShowIcon();
                    };

                    // Each showing adds 1/promoValue: an entry with promoValue 2 gains 0.5 per
                    // showing and one with 1 gains 1, so the first is shown about twice as often.
                    showDic[key] += 1f/ float.Parse(item.promoValue, System.Globalization.CultureInfo.InvariantCulture);

                    break;
                }
            }
        }

        IEnumerator GetSprite(string url, Action<Sprite> action)
        {
            if (sprites.ContainsKey(url))
            {
                // Waits one frame even on a cache hit, so action always runs after GetSprite has
                // first yielded.
                yield return 1;

                action(sprites[url]);
            }
            else {

                WWW www = new WWW(url);
                yield return www;

                if (string.IsNullOrEmpty(www.error) && www.texture != null)
                {
                    sprites[url] = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
                    action(sprites[url]);
                }
                else {
                    // Failed downloads call action with null and are not cached, so a later call
                    // tries the URL again.
                    action(null);
                }
            }
        }

        void OnEnable(){
            StartCoroutine(CycleAnim());
        }

        IEnumerator CycleAnim()
        {
            while(true){
                StartCoroutine(ShakeAmin());
                yield return new WaitForSeconds(2.5f);
            }
        }

        IEnumerator ShakeAmin()
        {
            float time = 0.75f;
            for (float t = 0; t <= time; t += Time.deltaTime)
            {
                // The angle follows sin(6πt), one cycle every third of a second, while its 25°
                // amplitude shrinks linearly to 0 at 0.75 s; at t = 1/12 s it is about 22.2°.
                transform.localEulerAngles = Vector3.forward * Mathf.Sin(t * 6 * Mathf.PI) * 25 * (1 - t / time);

                yield return 1;
            }

            transform.localEulerAngles = Vector3.zero;
        }
    }
}
