/*
 * Destroys its GameObject destroyTime seconds after Start; Update does nothing.
 */
using UnityEngine;

/// <summary>
/// 爆炸特效
/// </summary>
public class BoomEffect : MonoBehaviour {

    public float destroyTime;

	void Start () {
        Destroy(this.gameObject, destroyTime);
	}
	
	void Update () {
		
	}
}
