using UnityEngine;

namespace DevKit
{
    /// <summary>
    /// Base of an SDK bridge component: DoInit runs OnInit once.
    /// </summary>
    public abstract class KBI<T> : MonoBehaviour where T : KBI<T>
    {
        bool inited;

        public abstract void OnInit();

        public void DoInit()
        {
            if (inited)
                return;
            inited = true;
            OnInit();
        }
    }
}
