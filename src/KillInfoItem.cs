using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 击杀信息预制体
/// </summary>
public class KillInfoItem : MonoBehaviour {

	public Text enemyNameTxt;			//敌人名称
	public Text playerNameTxt;			//玩家名称
	public Image headImg;				//是否爆头

	/// <summary>
	/// 击杀信息的 初始化
	/// </summary>
	public void KillInfoInit(string enemyName,string playerName,bool isKillByHead)
	{
		enemyNameTxt.text = enemyName;
		playerNameTxt.text = playerName;
		// The headshot icon shows only for head kills.
		headImg.enabled = isKillByHead;
		gameObject.SetActive(true);
		// Moved to last sibling so the newest notice draws on top of the others.
		this.transform.SetAsLastSibling();
	}
}
