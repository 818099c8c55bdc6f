/*
 * Drives the in-level HUD. GameInit receives the level's BaseGun, initialises it and fills in
 * ammo, HP, gun images and the sensitivity slider; UpdateGunInfo and UpdatePlayerInfo then refresh
 * ammo and health. The slider writes straight into the gun's GunAim and stores the value in
 * PlayerPrefs; OpenMirrorSesitive halves it and InitSesitive restores it. ActiveGuide shows one
 * tutorial object per step for levels 1 to 5 using guide_step_temp, and hides the guide panel past
 * level 5. Instance is found lazily by the scene object name CSGame.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏界面管理类
/// </summary>
public class GameUIManager : MonoBehaviour {

	static GameUIManager _instance;

	public static GameUIManager Instance
	{
		get 
		{ 
			if(_instance == null)
			{
				_instance = GameObject.Find("CSGame").GetComponent<GameUIManager>();
			}

			return _instance;
		}
	}

	[HideInInspector]
	public BaseGun baseGun;		//枪支

	public Camera UICam;        //UI 摄像机
    
    public RectTransform GameUICanvas;  //游戏UI 画布

	public Button reLoadBtn;    //重装按钮

    public Button backBtn;      //返回按钮

    public Slider gunSlider;		//操控灵敏度滑动条

    public Text gunSliderTxt;		//操控灵敏度文本

    public Text GunBulletTxt;		//弹夹

	public Text playerHpTxt;		//  玩家生命值

	public Image playerHpImg;       // 玩家生命值

	public Image[] killInfoGunImgs;		//击杀信息栏 枪支图片

	public Image gunInfoImg;		//右上 枪支信息图片

	[Range(0,1)]
	public int guide_step1;

	[Range(0,1)]
	public int guide_step2;

	[Range(0,1)]
	public int guide_step3;

	[Range(0,1)]
	public int guide_step4;

	[Range(0,1)]
	public int guide_step5;

	public int guide_step_temp;

	public GameObject guidePanel;			//指引面板

	public GameObject[] guidelevel1Objs;

	public GameObject[] guidelevel2Objs;

	public GameObject[] guidelevel3Objs;

	public GameObject[] guidelevel4Objs;

	public GameObject[] guidelevel5Objs;

	private void Awake()
	{
		reLoadBtn.onClick.AddListener (ReLoadBtnClick);	//	重装弹药按钮

		backBtn.onClick.AddListener (BackBtnClick); //返回主菜单按钮

		// Any value change, including one made by GunSesitiveInit, runs GunSesitiveSlider, which
		// reads baseGun, so the slider should not change before a gun is assigned.
		gunSlider.onValueChanged.AddListener((float a) => { 
			GunSesitiveSlider (); 
		});			//灵敏度滑动条

		//指引脚本 

		guide_step1 = PlayerPrefs.GetInt ("Guide_level1", 0);
		// The stored guide flags are loaded into the guide_step fields; ActiveGuide itself reads
		// only guide_step_temp and the level ID.
		guide_step2 = PlayerPrefs.GetInt ("Guide_level2", 0);
		guide_step3 = PlayerPrefs.GetInt ("Guide_level3", 0);
		guide_step4 = PlayerPrefs.GetInt ("Guide_level4", 0);
		guide_step5 = PlayerPrefs.GetInt ("Guide_level5", 0);
	}

	/// <summary>
	/// 返回主菜单
	/// </summary>
	public void BackBtnClick () 
	{
        UIManager.Instance.GetPanel (PanelType.CommitQuitPanel).OnEnter();
    }

	/// <summary>
	/// 重装弹药按钮
	/// </summary>
	public void ReLoadBtnClick () 
	{
		if (baseGun)
		{
			baseGun.ReloadClip ();
		}
	}
		
	/// <summary>
	/// 每关游戏初始化
	/// </summary>
	public void GameInit(BaseGun baseGun)
	{
		// Resetting to step 1 before ActiveGuide makes the first guide object of the current level
		// the visible one.
		guide_step_temp = 1;		

		ActiveGuide ();

		this.baseGun = baseGun;

		this.baseGun.GunInit ();

		Debug.Log ("名称：" + baseGun.gun_Name +"--->:" + baseGun.bulletNum + "枪支ID："+GameData.Instance.usingGun);

		// Shows the clip capacity twice, so a 30-round gun starts at "30/30".
		GunBulletTxt.text = baseGun.bulletNum + "/" + baseGun.bulletNum;

		playerHpImg.fillAmount = 1f;			//游戏开始，玩家血条满值

		playerHpImg.color = Color.white;			//玩家血条白色

		// Starts at 100/100, the same scale UpdatePlayerInfo gets by multiplying HP by 100.
		playerHpTxt.text = 100 + "/" + 100;

		// The same sprite, loaded from Resources/Car/ by the gun ID in use, goes into the info
		// image and every kill-info image.
		gunInfoImg.sprite = Resources.Load<Sprite> ("Car/" + GameData.Instance.usingGun);

		for (int i = 0; i < killInfoGunImgs.Length; i++) 
		{
			killInfoGunImgs [i].sprite = Resources.Load<Sprite> ("Car/" + GameData.Instance.usingGun);
		}

		// The default is 0.6 on a 0.1 to 1.1 slider; the label subtracts 0.1, so the default reads
		// 0.5.
		float value = PlayerPrefs.GetFloat ("GunSesitive", 0.6f);

		GunSesitiveInit (value, 0.1f, 1.1f);	

		this.baseGun.gunAim.horSesitive = this.baseGun.gunAim.verSesitive = gunSlider.value;
    }

    /// <summary>
    /// 恢复灵敏度
    /// </summary>
    public void InitSesitive(){
        this.baseGun.gunAim.horSesitive = this.baseGun.gunAim.verSesitive = gunSlider.value;
    }

    /// <summary>
    /// 开镜，降低灵敏度
    /// </summary>
    public void OpenMirrorSesitive(){
        // Halves the slider value on both axes, e.g. 0.6 becomes 0.3; InitSesitive undoes this.
        this.baseGun.gunAim.horSesitive = this.baseGun.gunAim.verSesitive = gunSlider.value*0.5f;
    }

    /// <summary>
    /// 更新射击时弹夹数量
    /// </summary>
    public void UpdateGunInfo()
	{
		if (this.baseGun != null)
		GunBulletTxt.text = baseGun.curBulletNum + "/" + baseGun.bulletNum;
	}

	/// <summary>
	/// 更新玩家血量
	/// </summary>
	public  void UpdatePlayerInfo()
	{
		// HP is treated as a 0 to 1 fraction: HP 0.15 gives fill 0.15 and text "15/100", and turns
		// the bar red. Only GameInit sets it back to white.
		playerHpImg.fillAmount = GameLevelController.Instance.playerControl.HP / 1f;

		playerHpTxt.text = (int)(GameLevelController.Instance.playerControl.HP * 100) + "/" + 100 ;

		if (playerHpImg.fillAmount < 0.2f)
			playerHpImg.color = Color.red;
	}


	public void GunSesitiveInit(float value,float min,float max)
	{
		gunSlider.minValue = min;
		gunSlider.maxValue = max;
		gunSlider.value = value;
		gunSliderTxt.text = (value-0.1f).ToString ("f1");	//0.5 为默认的 瞄准速度

	}

	public void GunSesitiveSlider () 
	{
		baseGun.gunAim.horSesitive = baseGun.gunAim.verSesitive = gunSlider.value;

		gunSliderTxt.text = (gunSlider.value-0.1f).ToString ("f1");

		// Saved on every change, so the next GameInit restores it.
		PlayerPrefs.SetFloat ("GunSesitive", gunSlider.value);
	}

	/// <summary>
	/// 第五关 按钮后 隐藏指引
	/// </summary>
	public void ActiveGuide()
	{
		// Levels above 5 have no guide; IDs of 0 or below match no case and change nothing.
		if (GameData.Instance.currentLevelID > 5) 
		{
			if (guidePanel.activeInHierarchy)
			guidePanel.SetActive (false);

			return;
		}

		switch (GameData.Instance.currentLevelID) 
		{
		case 1:

			// Only the object at index guide_step_temp - 1 is active; a step past the end of the
			// array leaves every object hidden.
			for (int i = 0; i < guidelevel1Objs.Length; i++) 
			{
				if (i == guide_step_temp - 1)
				{
					guidelevel1Objs [i].SetActive (true);	
				}
				else 
				{
					guidelevel1Objs [i].SetActive (false);
				}
			}

			break;

		case 2:

			for (int i = 0; i < guidelevel2Objs.Length; i++) 
			{
				if (i == guide_step_temp - 1)
				{
					guidelevel2Objs [i].SetActive (true);	
				}
				else 
				{
					guidelevel2Objs [i].SetActive (false);
				}
			}

			// Level 2 steps also hide themselves after 3 seconds; the length check keeps the index
			// in range once the step passes the last object.
			if (guide_step_temp <= guidelevel2Objs.Length)
				StartCoroutine (GuideHide (guidelevel2Objs [guide_step_temp - 1], 3));

			break;

		case 3:

			for (int i = 0; i < guidelevel3Objs.Length; i++) 
			{
				if (i == guide_step_temp - 1)
				{
					guidelevel3Objs [i].SetActive (true);	
				}
				else 
				{
					guidelevel3Objs [i].SetActive (false);
				}
			}

			break;

		case 4:

			for (int i = 0; i < guidelevel4Objs.Length; i++) 
			{
				if (i == guide_step_temp - 1)
				{
					guidelevel4Objs [i].SetActive (true);	
				}
				else 
				{
					guidelevel4Objs [i].SetActive (false);
				}
			}


			break;

		case 5:

			if (guide_step_temp == 1) 
			{
				// On the first level-5 step the view turns to face the first enemy's head, then
				// gets a small fixed extra rotation.
				GameLevelController.Instance.playerControl.viewTrans.LookAt (GameLevelController.Instance.enemysInLevel [0].headTrans);

				GameLevelController.Instance.playerControl.viewTrans.localEulerAngles += new Vector3(-0.328f,0.819f,0);

			}

			for (int i = 0; i < guidelevel5Objs.Length; i++) 
			{
				if (i == guide_step_temp - 1)
				{
					guidelevel5Objs [i].SetActive (true);	
				}
				else 
				{
					guidelevel5Objs [i].SetActive (false);
				}
			}

			break;
		}
	}

	/// <summary>
	/// Deactivates the object after time seconds, even if a later step has changed the guide in the
	/// meantime.
	/// </summary>
	IEnumerator GuideHide(GameObject guideObj ,float time)
	{
		yield return new WaitForSeconds (time);
		guideObj.SetActive (false);
	}

	/// <summary>
	/// Hides all level-5 guide objects without changing guide_step_temp.
	/// </summary>
	public void GuideLevel5BtnClick()
	{
		for (int i = 0; i < guidelevel5Objs.Length; i++) 
		{
			guidelevel5Objs [i].SetActive (false);
		}
	}
}
