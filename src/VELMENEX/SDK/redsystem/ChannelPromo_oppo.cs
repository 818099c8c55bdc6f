/*
 * Destroys itself in Awake unless Api.channel contains its channel tag; OnClick calls
 * JumpGameRecommend on a static Java object through AndroidJavaClass.
 */
using UnityEngine;

using VELMENEX.APP;

namespace VELMENEX.SDK.redsystem
{
    public class ChannelPromo_oppo : MonoBehaviour
    {
        void Awake()
        {
            if(!Api.channel.Contains("oppo")){
                Destroy(gameObject);
            }
        }

        public void OnClick()
        {
            using(var cs = new AndroidJavaClass("tj.sdk.nearme.game.Act"))
            {
                cs.GetStatic<AndroidJavaObject>("ins").Call("JumpGameRecommend");
            }
        }
    }    
}
