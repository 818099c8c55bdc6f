using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Ui;

/// <summary>
/// The scene Unity would load, built with the game's components: "Scripts" (the managers),
/// "Canvas" (the UI root the panels are made under), "TopCanvas" (hints, the dragged car, the
/// consent gate), "CSGame" (the level: player, camera, guns, HUD), "Preview", "Directional
/// Light"; the prefabs are registered as assets (Prefabs). Build wakes it all, as loading the
/// scene would, and runs the first frame.
/// </summary>
public static class Scene
{
	/// <summary>What look shows by default: the UI and, during a level, the game's HUD.</summary>
	public static readonly string[] Screens = { "Canvas", "CSGame/CSGameRoot/HUD", "TopCanvas" };

	/// <param name="rig">The rigs' test scene (BuildRig) in place of the game's.</param>
	public static void Build(bool rig = false)
	{
		Player.BeginScene();
		Prefabs.Register();
		if (rig)
			BuildRig();
		else
			BuildMain();
		Player.EndScene();
		// The first frame: the scripts start (the main screen opens) before any input.
		Player.Frame();
	}

	static void BuildMain()
	{
		new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
		Camera uiCamera = new GameObject("UICamera").AddComponent<Camera>();
		RectTransform canvas = ScreenCanvas("Canvas");
		canvas.gameObject.AddComponent<TipManager>().tipPrefab = Prefabs.Tip;
		// Drawn over the panels: the first-play hints, the dragged car and the consent gate.
		RectTransform top = ScreenCanvas("TopCanvas");

		new GameObject("Directional Light").AddComponent<Light>();

		GameObject scripts = new GameObject("Scripts");
		ToolController tools = scripts.AddComponent<ToolController>();
		BuildGame(uiCamera, tools);
		BuildScripts(scripts, canvas, top, uiCamera);

		GameObject preview = new GameObject("Preview");
		PreviewController previewController = preview.AddComponent<PreviewController>();
		previewController.previewGunRoot = Child(preview.transform, "previewGunRoot").transform;
		previewController.previewGunRoot.gameObject.AddComponent<PreviewRotate>().speed = new Vector3(0, 1, 0);

		BuildGate(top);
	}

	/// <summary>
	/// The rigs' test scene, played with the keyboard and mouse: a body that RunTest walks and
	/// turns, its camera holding a BaseGunTest rifle, an enemy ahead with one hit zone and its
	/// blood ring; "Scripts" (sounds, the crosshair and scope on the HUD) and "CSGame" (the level
	/// guide a kill advances), as the enemy's death calls them.
	/// </summary>
	static void BuildRig()
	{
		GameObject scripts = new GameObject("Scripts");
		scripts.AddComponent<SoundControl>();
		GameObject csGame = new GameObject("CSGame");
		RectTransform hud = ScreenCanvas("HUD");
		hud.SetParent(Child(csGame.transform, "CSGameRoot").transform, true);
		GameUIManager ui = csGame.AddComponent<GameUIManager>();
		ui.GameUICanvas = hud;
		Hud(scripts.AddComponent<ToolController>(), ui, hud);
		Fill(ui);

		GameObject body = new GameObject("Player");
		RunTest run = body.AddComponent<RunTest>();
		run.characterController = body.AddComponent<CharacterController>();
		run.speed = 6;
		GameObject camGo = Child(body.transform, "Camera");
		camGo.tag = "MainCamera";
		camGo.AddComponent<Camera>();
		camGo.transform.localPosition = new Vector3(0, 1.5f, 0);
		GameObject gunGo = Child(camGo.transform, "Rifle", false);
		BaseGunTest gun = gunGo.AddComponent<BaseGunTest>();
		gun.gunType = GunType2.AutoRifle;
		gun.bulletNum = 5;
		gun.fireRate = 600;
		// The view is the body's, turned by RunTest: the gun's aim follows no drag, it only kicks the gun.
		gun.gunAim = gunGo.AddComponent<GunAim>();
		gun.gunAim.head = gunGo.transform;
		gun.gunAim.horSesitive = gun.gunAim.verSesitive = 0;
		gunGo.SetActive(true);

		GameObject enemyGo = new GameObject("Enemy");
		enemyGo.SetActive(false);
		enemyGo.transform.position = new Vector3(0, 0, 10);
		Enemy enemy = enemyGo.AddComponent<Enemy>();
		enemy.enemyController = enemyGo.AddComponent<EnemyController>();
		enemy.HP = 1f;
		enemy.bloodPerfab = Resources.Load<GameObject>("Blood").GetComponent<Blood>();
		Prefabs.HitZone(enemyGo, enemy, "Body", 1.5f, 0.45f, false);
		enemyGo.SetActive(true);
	}

	/// <summary>The player quits: Unity tells every active script, then the program ends.</summary>
	public static void Quit()
	{
		foreach (GameObject go in Object.FindObjectsOfType<MonoBehaviour>().Select(m => m.gameObject).Distinct().ToList())
			if (go != null)
				go.SendMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>A UI root over the whole 1080x1920 screen: its children's positions are screen pixels.</summary>
	static RectTransform ScreenCanvas(string name)
	{
		RectTransform canvas = new GameObject(name).AddComponent<RectTransform>();
		canvas.position = new Vector3(540, 960, 0);
		canvas.sizeDelta = new Vector2(1080, 1920);
		return canvas;
	}

	/// <summary>"Scripts": the managers found by that name.</summary>
	static void BuildScripts(GameObject scripts, RectTransform canvas, RectTransform top, Camera uiCamera)
	{
		scripts.AddComponent<SoundControl>();
		SlotManager slots = scripts.AddComponent<SlotManager>();
		slots.canvaRecttrans = canvas;
		slots.UICamera = uiCamera;
		scripts.AddComponent<RedPointManager>();
		slots.pickItem = Child<ItemUI>(top, "pickItem", false);
		Fill(slots.pickItem);
		slots.pickItemCG = slots.pickItem.gameObject.AddComponent<CanvasGroup>();
		slots.pickItemCG.blocksRaycasts = false;

		// The first-play hints: drag two equal guns together, then start a level.
		GameController game = scripts.AddComponent<GameController>();
		game.guidePanelB = Guide(top, "mergeGuide", "拖动两把相同的枪合成", Prefabs.SlotPosition(0), Prefabs.SlotPosition(1));
		game.guidePanel = Guide(top, "startGuide", "点击开始游戏", null, null);
	}

	static GuidePanel Guide(RectTransform canvas, string name, string hint, Vector3? from, Vector3? to)
	{
		GuidePanel guide = Child<GuidePanel>(canvas, name, false);
		Child<Text>(guide.transform, "hint").text = hint;
		guide.hand = Child<Image>(guide.transform, "hand").transform;
		if (from.HasValue)
		{
			guide.handFrom = Child(guide.transform, "handFrom").transform;
			guide.handFrom.position = from.Value;
			guide.handTo = Child(guide.transform, "handTo").transform;
			guide.handTo.position = to.Value;
		}
		return guide;
	}

	/// <summary>
	/// "CSGame": the level controller and HUD manager, and the game scene (CSGameRoot, shown in
	/// a level): the player with its camera and 33 guns, and the HUD.
	/// </summary>
	static void BuildGame(Camera uiCamera, ToolController tools)
	{
		GameObject csGame = new GameObject("CSGame");
		GameObject root = Child(csGame.transform, "CSGameRoot", false);
		// The level's weather: the light flashes now and then, with thunder.
		Lightning lightning = root.AddComponent<Lightning>();
		lightning.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
		lightning.startValue = 1;
		lightning.endValue = 3;
		lightning.singletime = 0.1f;

		// The player: its animations, where enemies' bullets hit, its view (turned by the gun's
		// aim) holding the camera and the guns.
		GameObject playerGo = Child(root.transform, "Player");
		PlayerControl player = playerGo.AddComponent<PlayerControl>();
		player.playerAnimator = playerGo.AddComponent<Animation>();
		foreach (PlayerControl.AniState s in System.Enum.GetValues(typeof(PlayerControl.AniState)))
		{
			string n = s.ToString();
			AnimationClip clip = new AnimationClip { name = n, length = n.EndsWith("Shoot") ? 0.2f : 0.6f, wrapMode = n.EndsWith("Shoot") ? WrapMode.Once : WrapMode.Loop };
			if (n.EndsWith("Shoot"))
				clip.AddEvent(new AnimationEvent { time = 0.2f, functionName = "OnShootOver" });
			if (n.EndsWith("Run"))
				clip.AddEvent(new AnimationEvent { time = 0.3f, functionName = "PlayRunSound" });
			player.playerAnimator.AddClip(clip, n);
		}
		player.hitPoints = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			player.hitPoints[i] = Child(playerGo.transform, "hitPoint" + i);
			player.hitPoints[i].transform.localPosition = new Vector3(i - 1, 1.3f, 0.5f);
		}
		Transform head = Child(playerGo.transform, "Head").transform;
		head.localPosition = new Vector3(0, 1.5f, 0);
		player.viewTrans = head;
		GameObject camGo = Child(head, "Camera");
		camGo.tag = "MainCamera";
		Camera cam = camGo.AddComponent<Camera>();
		GameObject fire = Child(camGo.transform, "GunFire");
		player.gunFireAnim = fire.AddComponent<Animation>();
		player.gunFireAnim.clip = new AnimationClip { name = "GunFire", length = 0.1f };
		player.guns = Guns.Build(camGo.transform, head);

		// The HUD: the level's UI over the camera's view.
		RectTransform hud = ScreenCanvas("HUD");
		hud.SetParent(root.transform, true);

		GameUIManager ui = csGame.AddComponent<GameUIManager>();
		ui.UICam = uiCamera;
		ui.GameUICanvas = hud;
		GameObject guide = Child(hud, "guidePanel");
		ui.guidePanel = guide;
		ui.guidelevel1Objs = Guide(guide, 1, "拖动屏幕瞄准敌人，按住开火");
		ui.guidelevel2Objs = Guide(guide, 2, "敌人会移动，跟住他");
		ui.guidelevel3Objs = Guide(guide, 3, "子弹打完会自动换弹，也可点换弹按钮");
		ui.guidelevel4Objs = Guide(guide, 4, "瞄准头部伤害加倍");
		ui.guidelevel5Objs = Guide(guide, 5, "已为你瞄准敌人头部，开火！");
		Button(ui.guidelevel5Objs[0].transform, "okBtn", ui.GuideLevel5BtnClick);

		tools.playerCam = cam;
		tools.playerAnim = player;
		Hud(tools, ui, hud);
		Fill(ui, hud);

		GameLevelController level = csGame.AddComponent<GameLevelController>();
		level.CSGameRoot = root;
		level.playerControl = player;
	}

	/// <summary>ToolController's part of the HUD: crosshair, scope, blood rings, kill notices, hurt flashes, clip.</summary>
	static void Hud(ToolController tools, GameUIManager ui, RectTransform hud)
	{
		tools.killFog = Prefabs.KillFog;
		GameObject front = Child(hud, "frontSightObj");
		tools.frontSightObj = front;
		tools.frontTop = Child<Image>(front.transform, "frontTop").GetComponent<RectTransform>();
		tools.frontDown = Child<Image>(front.transform, "frontDown").GetComponent<RectTransform>();
		tools.frontLeft = Child<Image>(front.transform, "frontLeft").GetComponent<RectTransform>();
		tools.frontRight = Child<Image>(front.transform, "frontRight").GetComponent<RectTransform>();
		tools.frontImgs = new[] { tools.frontTop, tools.frontDown, tools.frontLeft, tools.frontRight }.Select(r => r.GetComponent<Image>()).ToArray();
		tools.mirrorSightObj = Child<Image>(hud, "mirrorSightObj", false).gameObject;
		tools.bloodTrans = Child(hud, "bloodTrans").transform;
		GameObject killInfo = Child(hud, "killInfo");
		tools.killInfoItems = new KillInfoItem[3];
		ui.killInfoGunImgs = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			tools.killInfoItems[i] = Child<KillInfoItem>(killInfo.transform, "killInfoItem" + (i + 1), false);
			ui.killInfoGunImgs[i] = Child<Image>(tools.killInfoItems[i].transform, "gunImg");
			Fill(tools.killInfoItems[i]);
		}
		tools.killHeadRecttrans = Child<Text>(hud, "killHead", false).GetComponent<RectTransform>();
		tools.killHeadRecttrans.GetComponent<Text>().text = "爆头击杀";
		tools.killNorRecttrans = Child<Text>(hud, "killNormal", false).GetComponent<RectTransform>();
		tools.killNorRecttrans.GetComponent<Text>().text = "击杀";
		string[] sides = { "front", "back", "right", "left" };
		tools.playerHurtImgs = sides.Select(s => Child<Image>(hud, "hurt_" + s, false).gameObject).ToArray();
		tools.bulletClipObj = Child(hud, "bulletClipObj", false);
		tools.clipBullets = Enumerable.Range(0, 6).Select(i => Child<Image>(tools.bulletClipObj.transform, "clipBullet" + i, false).GetComponent<RectTransform>()).ToArray();
		tools.bulletUIObj = Child(hud, "bulletUIObj", false);
		tools.bulletUIImg = Child<Image>(tools.bulletUIObj.transform, "bulletUIImg");
	}

	/// <summary>The hints of a level's guide, one a kill: step 1 the hint, then "kill the rest".</summary>
	static GameObject[] Guide(GameObject panel, int level, string hint)
	{
		return Enumerable.Range(1, 3).Select(i =>
		{
			GameObject step = Child(panel.transform, "guide" + level + "_" + i, false);
			Child<Text>(step.transform, "hint").text = i == 1 ? hint : "干得好！消灭剩下的敌人";
			return step;
		}).ToArray();
	}

	/// <summary>The first-start gate: agree to the user agreement and privacy policy.</summary>
	static void BuildGate(RectTransform canvas)
	{
		FirstStart gate = Child<FirstStart>(canvas, "FirstStart");
		Child<Text>(gate.transform, "title").text = "请阅读并同意《用户协议》和《隐私政策》";
		gate.hasRead = Child<Toggle>(gate.transform, "hasRead");
		Button(gate.transform, "userAgreementBtn", gate.yhxy).GetComponentInChildren<Text>().text = "用户协议";
		Button(gate.transform, "privacyPolicyBtn", gate.yszc).GetComponentInChildren<Text>().text = "隐私政策";
		Button(gate.transform, "agreeBtn", gate.FirstStartGame).GetComponentInChildren<Text>().text = "同意并进入游戏";
		gate.tiptext = Prefabs.Tip;
		gate.tipMoveTarget = Child(gate.transform, "tipMoveTarget");
		gate.tipMoveTarget.transform.localPosition = new Vector3(0, 300, 0);
	}
}
