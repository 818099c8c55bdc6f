/*
 * Empty MonoBehaviour base type; ChannelPromo1 derives from it.
 */
using UnityEngine;

using VELMENEX.APP;

namespace VELMENEX.SDK.redsystem
{
    public class ChannelPromo : MonoBehaviour{
    }
}
