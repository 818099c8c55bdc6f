/*
 * Keeps an enemy's health bar on screen: each frame it projects a point 1.5 units above the enemy
 * into the canvas, and ReduceBlood shows the bar, then hides it again one second after the last
 * hit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 敌人上方圆环
/// </summary>
public class Blood : MonoBehaviour {

	public Transform enemyTrans;

	public CanvasGroup CG;

	public Image bloodBgImg;

	public Image bloodImg;

	private float invisibleTimer;

	private RectTransform rectTrans;

	private Vector2 pos;

	private void Start()
	{
		rectTrans = GetComponent<RectTransform> ();
	}

	private void Update()
	{
		if (enemyTrans != null) 
		{
			// Camera.main gives the screen point, and UICam converts it into a local point of
			// GameUICanvas.
			RectTransformUtility.ScreenPointToLocalPointInRectangle (GameUIManager.Instance.GameUICanvas, Camera.main.WorldToScreenPoint(enemyTrans.position + Vector3.up * 1.5f), GameUIManager.Instance.UICam, out pos);

			rectTrans.anchoredPosition = pos;
		}

		if (invisibleTimer > 0) 
		{
			invisibleTimer -= Time.deltaTime;

			if (invisibleTimer <= 0)
				CG.alpha = 0;
		}
	}

	/// <summary>
	/// 敌人血条减少
	/// </summary>
	public void ReduceBlood(float remain)
	{
		bloodImg.fillAmount = remain;
		// The front fill jumps at once while the back fill tweens over 0.25 s, leaving a trailing
		// strip for the health just lost.
		bloodBgImg.DOFillAmount (remain, 0.25f);

		invisibleTimer = 1;
		CG.alpha = 1;
	}
}
