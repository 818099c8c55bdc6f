using UnityEngine;

/// <summary>
/// 死亡迷雾
/// </summary>
public class KillFog : MonoBehaviour {

	private void Awake () {
        // Removed 0.7 seconds after creation, whatever the effect shows at that moment.
        Destroy(gameObject,0.7f);
	}
}
