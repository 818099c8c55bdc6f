/*
 * Builds every asset the game loads by path, once, at startup, and keeps the few that other code
 * needs in static fields. Register runs each builder in turn. Each builder goes through Prefab,
 * which names a new object after the last part of its path, gives UI prefabs a RectTransform and
 * registers it with Player.AddAsset. The order in Register matters. CarItem must exist before
 * MainScreen, because each board Slot copies it into carItemPrefab. The shop and select cards are
 * built first and then handed to the panels by Panels. Blood is registered inside Enemy, so it can
 * be loaded by path once Register has returned.
 */
using UnityEngine;
using UnityEngine.UI;
using VELMENEX.SDK.redsystem;
using static Ui;

/// <summary>
/// The prefabs Unity would load from the project: each panel as "UIPrefab/&lt;PanelType&gt;", the
/// board's car item, the carousel and shop cards, the enemy, its blood ring and bullet, the kill
/// fog, the launchers' bullets and the floating tip. Each is an asset: it runs nothing until
/// copied.
/// </summary>
public static class Prefabs
{
	/// <summary>
	/// Null until Register runs. Scene reads Tip and KillFog, Guns reads Grenade and Rocket, and
	/// Slot reads CarItem.
	/// </summary>
	public static GameObject Tip, KillFog, Grenade, Rocket, CarItem;

	public static void Register()
	{
		Tip = Prefab("Tip", true);
		Tip.AddComponent<Text>();

		KillFog = Prefab("KillFog", false);
		KillFog.AddComponent<KillFog>();
		KillFog.AddComponent<ParticleSystem>();

		// Boom is kept in no field. It is reached only through each launcher bullet's effectObj,
		// so Grenade and Rocket share this one explosion asset.
		GameObject boom = Prefab("Boom", false);
		boom.AddComponent<BoomEffect>().destroyTime = 1f;
		boom.AddComponent<ParticleSystem>();
		Grenade = Bullet("Grenade", boom);
		Rocket = Bullet("Rocket", boom);

		// Registered under "EnemyBullet" only. Nothing here keeps a reference to it.
		GameObject enemyBullet = Prefab("EnemyBullet", false);
		Child<ParticleSystem>(enemyBullet.transform, "Trail");

		Enemy();
		// Must come before MainScreen: Slot assigns CarItem to carItemPrefab. Built any later,
		// every slot would hold null.
		CarItem = Prefab("CarItem", true);
		Fill(CarItem.AddComponent<ItemUI>());

		ShopCarItem shopCar = Prefab("ShopCarItem", true).AddComponent<ShopCarItem>();
		Fill(shopCar);
		ShopItemItem shopItem = Prefab("ShopItemItem", true).AddComponent<ShopItemItem>();
		Fill(shopItem);
		SelectItem select = Prefab("SelectItem", true).AddComponent<SelectItem>();
		Fill(select);

		MainScreen();
		Panels(shopCar.gameObject, shopItem.gameObject, select.gameObject);
	}

	/// <summary>A new prefab asset at a Resources path, named after its last part.</summary>
	static GameObject Prefab(string path, bool ui)
	{
		// For "UIPrefab/MainPanel", LastIndexOf finds the '/' at 8, so the name starts at 9 and is
		// "MainPanel". For "Tip" it returns -1, and +1 keeps the whole string.
		GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		if (ui)
			go.AddComponent<RectTransform>();
		Player.AddAsset(path, go);
		return go;
	}

	/// <summary>
	/// The path comes from the type's name, so Panel&lt;ShopPanel&gt;() registers
	/// "UIPrefab/ShopPanel" with the component on the prefab's root.
	/// </summary>
	static T Panel<T>() where T : BasePanel
	{
		return Prefab("UIPrefab/" + typeof(T).Name, true).AddComponent<T>();
	}

	/// <summary>A launcher's bullet: it flies by its Rigidbody and explodes on touch.</summary>
	static GameObject Bullet(string name, GameObject boom)
	{
		GameObject go = Prefab(name, false);
		BaseBullet bullet = go.AddComponent<BaseBullet>();
		go.AddComponent<Rigidbody>();
		// The SphereCollider is the touch that sets the bullet off. The 3-unit boomHurtRadius is
		// much wider than this 0.2 contact sphere.
		go.AddComponent<SphereCollider>().radius = 0.2f;
		bullet.isCreateEffect = true;
		bullet.effectObj = boom;
		bullet.boomHurtRadius = 3f;
		return go;
	}

	/// <summary>
	/// The enemy: a body and a head hit zone, the muzzle whose fire clip calls Fire (the visible
	/// bullet), and the blood ring shown over it on the HUD.
	/// </summary>
	static void Enemy()
	{
		// A prefab of its own at "Blood". Scene's rig scene loads it by that path and reads its
		// Blood component, so Enemy must run inside Register first.
		GameObject blood = Prefab("Blood", true);
		Blood ring = blood.AddComponent<Blood>();
		Fill(ring);

		GameObject go = Prefab("Enemy", false);
		EnemyController controller = go.AddComponent<EnemyController>();
		Enemy enemy = go.AddComponent<Enemy>();
		controller.animator = go.AddComponent<Animator>();
		controller.normalShootInterval = 2f;
		enemy.enemyController = controller;
		enemy.HP = 1f;
		enemy.enemyName = "敌人";
		enemy.bloodPerfab = ring;
		// The zones overlap. The body sphere at height 1.0 with radius 0.45 spans 0.55 to 1.45.
		// The head at 1.6 with radius 0.2 spans 1.4 to 1.8, so a point at 1.42 lies in both.
		HitZone(go, enemy, "Body", 1.0f, 0.45f, false);
		// Only the head's transform is kept, as headTrans. The body zone is reached only through
		// its ColliderPoint.
		controller.headTrans = HitZone(go, enemy, "Head", 1.6f, 0.2f, true);

		GameObject fire = Child(go.transform, "FireEffect", false);
		fire.transform.localPosition = new Vector3(0.3f, 1.4f, 0.5f);
		fire.AddComponent<FireFrameEvent>();
		// The event at time 0 makes the call land as soon as the clip starts, within its 0.3
		// seconds.
		AnimationClip clip = new AnimationClip { name = "Fire", length = 0.3f };
		clip.AddEvent(new AnimationEvent { time = 0f, functionName = "Fire" });
		fire.AddComponent<Animation>().clip = clip;
		controller.fireEffect = fire;
	}

	/// <summary>
	/// Public because Scene's rig scene builds its enemy's one body zone with it. Each zone is
	/// tagged "Enemy" and carries a ColliderPoint that links back to the enemy and marks the head.
	/// The transform is returned so a caller can keep the head.
	/// </summary>
	public static Transform HitZone(GameObject enemyGo, Enemy enemy, string name, float height, float radius, bool isHead)
	{
		GameObject zone = Child(enemyGo.transform, name);
		zone.tag = "Enemy";
		zone.transform.localPosition = new Vector3(0, height, 0);
		zone.AddComponent<SphereCollider>().radius = radius;
		ColliderPoint point = zone.AddComponent<ColliderPoint>();
		point.enemy = enemy;
		point.isHead = isHead;
		return zone.transform;
	}

	/// <summary>A native ad view (shown on the oppo channel): picture, texts; a tap opens the ad.</summary>
	static Transform NativeAd(Transform parent, string name)
	{
		nativeTest ad = Child<nativeTest>(parent, name);
		// The event name is the object's name, so "nativeAd" and "nativeAdItem" under the shop
		// stay apart.
		ad.eventTypeName = name;
		ad.gameObject.AddComponent<Button>().onClick.AddPersistentListener(ad.OnClick);
		Fill(ad);
		return ad.transform;
	}

	/// <summary>
	/// An object with a child "Text" that holds the label. The label may be empty, as for the
	/// level-up rewards, whose text is set elsewhere.
	/// </summary>
	static GameObject Labelled(Transform parent, string name, string label, bool active = true)
	{
		GameObject go = Child(parent, name, active);
		Child<Text>(go.transform, "Text").text = label;
		return go;
	}

	/// <summary>The main screen: counters, the board, the buttons of the other panels, promos.</summary>
	static void MainScreen()
	{
		MainPanel main = Panel<MainPanel>();
		Transform t = main.transform;
		main.speedUpRoot = Child(t, "speedUpRoot");
		main.speedUpTxt = Child<Text>(main.speedUpRoot.transform, "speedUpTxt");
		main.autoComposeRoot = Child(t, "autoComposeRoot");
		main.autoComposeTxt = Child<Text>(main.autoComposeRoot.transform, "autoComposeTxt");
		main.lotteryBtn = Child<Button>(t, "lotteryBtn");
		main.lotteryRedPoint = Child<Image>(main.lotteryBtn.transform, "redPoint").gameObject;
		main.shopBtn = Child<Button>(t, "shopBtn");
		main.shopRedPoint = Child<Image>(main.shopBtn.transform, "redPoint").gameObject;
		Fill(main);
		main.slotPanel = Board(t);

		ChannelPromo1 promo = Child<ChannelPromo1>(t, "ChannelPromo1");
		promo.promoItem = Child<ChannelPromoItem>(promo.transform, "promoItem");
		promo.promoItem.gameObject.AddComponent<Button>().onClick.AddPersistentListener(promo.promoItem.OnClick);
		Fill(promo.promoItem);
		ChannelPromo_oppo oppo = Child<ChannelPromo_oppo>(t, "ChannelPromo_oppo");
		oppo.gameObject.AddComponent<Button>().onClick.AddPersistentListener(oppo.OnClick);
	}

	/// <summary>Where the board's slots sit on the screen (3 columns, 4 rows) and the trash slot.</summary>
	public static Vector3 SlotPosition(int i)
	{
		// Column i % 3 and row i / 3. Slot 0 is at (240, 1310), slot 4 at (540, 1060) and slot 11
		// at (840, 560). Scene also uses slots 0 and 1 as the merge hint's start and end.
		return new Vector3(540 + (i % 3 - 1) * 300, 1310 - i / 3 * 250, 0);
	}
	/// <summary>
	/// Below the last row, which sits at y 560.
	/// </summary>
	static readonly Vector3 trashPosition = new Vector3(540, 300, 0);

	/// <summary>The board: 12 slots (slot i opens at user level i-3) and the trash slot.</summary>
	static SlotPanel Board(Transform main)
	{
		SlotPanel board = Child<SlotPanel>(main, "slotPanel");
		board.slots = new Slot[12];
		for (int i = 0; i < 12; i++)
			board.slots[i] = Slot(board.transform, "slot" + (i + 1), SlotPosition(i), false);
		board.trashSlot = Slot(board.transform, "trashSlot", trashPosition, true);
		board.slotBoxSprites = new Sprite[5];
		for (int i = 0; i < 5; i++)
			board.slotBoxSprites[i] = new Sprite { name = "box" + (i + 1), texture = new Texture2D(1, 1) };
		board.trashImg = Child<Image>(board.trashSlot.transform, "trashImg").gameObject;
		board.trashOpenImg = Child<Image>(board.trashSlot.transform, "trashOpenImg").gameObject;
		board.trashPs = Child<ParticleSystem>(board.trashSlot.transform, "trashPs");
		board.boxPs = Child<ParticleSystem>(board.transform, "boxPs");
		Fill(board);
		return board;
	}

	static Slot Slot(Transform board, string name, Vector3 screen, bool trash)
	{
		Slot slot = Child<Slot>(board, name);
		// The main screen is laid out from the canvas centre (540, 960).
		slot.transform.localPosition = screen - new Vector3(540, 960, 0);
		slot.isTrash = trash;
		slot.carItemPrefab = CarItem;
		slot.slotSelectImg = Child<Image>(slot.transform, "slotSelectImg");
		// The highlight starts at alpha 0. Commands.Describe treats a zero-alpha image as showing
		// nothing, so look leaves it out until its colour changes.
		slot.slotSelectImg.color = new Color(1, 1, 1, 0);
		// The trash slot stops here, with no Box, no box start or end, and no lock.
		if (trash)
			return slot;
		slot.Box = Child<Button>(slot.transform, "Box");
		slot.Box.gameObject.AddComponent<Animator>();
		slot.boxImg = slot.Box.GetComponent<Image>();
		slot.boxStart = Child(slot.transform, "boxStart").transform;
		// The box starts 300 units above its slot.
		slot.boxStart.localPosition = new Vector3(0, 300, 0);
		slot.boxEnd = Child(slot.transform, "boxEnd").transform;
		// Built inactive, with its Text child.
		slot.lockImage = Child<Image>(slot.transform, "lockImage", false);
		Child<Text>(slot.lockImage.transform, "Text");
		return slot;
	}

	static void Panels(GameObject shopCar, GameObject shopItem, GameObject select)
	{
		CommitQuitPanel quit = Panel<CommitQuitPanel>();
		Child<Text>(quit.transform, "title").text = "退出关卡？";
		Button(quit.transform, "quitBtn", quit.QuitGame);
		Button(quit.transform, "closeBtn", quit.OnExit);
		Fill(quit);

		CritMechinePanel machine = Panel<CritMechinePanel>();
		machine.panelBg = Child<Image>(machine.transform, "panelBg", false);
		machine.panel = Child(machine.panelBg.transform, "panel").transform;
		// videoBtn is not created here. It is read only after Fill(machine, machine.panel) has
		// run.
		Fill(machine, machine.panel);
		machine.videoBtn.onClick.AddPersistentListener(machine.VideoBtnClick);
		Button(machine.panel, "buyBtn", machine.BuyBtnClick);
		Button(machine.panel, "closeBtn", machine.OnExit);

		CritPanel crit = Panel<CritPanel>();
		crit.panelBg = Child<Image>(crit.transform, "panelBg", false);
		crit.panel = Child(crit.panelBg.transform, "panel").transform;
		Fill(crit, crit.panel);
		Button(crit.panel, "getBtn", crit.GetBtnClick);

		Fill(Panel<CurrencyPanel>());
		Fill(Panel<FastSpeedPanel>());
		Fill(Panel<LuckyPanel>());

		GameStrongPanel strong = Panel<GameStrongPanel>();
		// Index 0 is the half-HP reward and index 1 the double-gun reward.
		strong.rewardsObj = new[] { Labelled(strong.transform, "weakEnemies", "敌人血量减半"), Labelled(strong.transform, "doubleGun", "副本枪械") };
		Fill(strong);

		LevelUpPanel levelUp = Panel<LevelUpPanel>();
		levelUp.coinReward = Labelled(levelUp.transform, "coinReward", "");
		levelUp.diamondReward = Labelled(levelUp.transform, "diamondReward", "");
		levelUp.planeReward = Labelled(levelUp.transform, "planeReward", "");
		Fill(levelUp);

		LotteryPanel lottery = Panel<LotteryPanel>();
		Transform lt = lottery.transform;
		lottery.nativeAdTrans = NativeAd(lt, "nativeAd");
		lottery.descPanel = Child(lt, "descPanel");
		lottery.DescpanelRoot = Child(lottery.descPanel.transform, "DescpanelRoot").transform;
		Child<Text>(lottery.DescpanelRoot, "desc").text = "每天3次免费抽奖，8小时恢复；付费抽奖10钻石";
		lottery.closeDescBtn = Child<Button>(lottery.DescpanelRoot, "closeDescBtn");
		lottery.getrewardPanel = Child(lt, "getrewardPanel");
		lottery.getrewardpanelRoot = Child(lottery.getrewardPanel.transform, "getrewardpanelRoot").transform;
		lottery.getReward = Child<Button>(lottery.getrewardpanelRoot, "getReward");
		lottery.rewards = new GameObject[8];
		lottery.items = new Transform[8];
		Transform wheel = Child(lt, "wheel").transform;
		// Eight rewards and eight wheel items share each index. The label of both is the
		// LotteryGift value cast from i, 0 to 7.
		for (int i = 0; i < 8; i++)
		{
			lottery.rewards[i] = Labelled(lottery.getrewardpanelRoot, "reward" + i, ((LotteryPanel.LotteryGift)i).ToString());
			lottery.items[i] = Labelled(wheel, "item" + i, ((LotteryPanel.LotteryGift)i).ToString()).transform;
		}
		// The select marker sits on the wheel beside the items.
		lottery.selectItem = Child<Image>(wheel, "selectItem").transform;
		Fill(lottery);

		NewCarPanel newCar = Panel<NewCarPanel>();
		newCar.diamondReward = Child<Text>(newCar.transform, "diamondReward").gameObject;
		Fill(newCar);

		Fill(Panel<OfflineRewardPanel>());

		ResultPanel result = Panel<ResultPanel>();
		result.successObj = Labelled(result.transform, "successObj", "胜利");
		result.failObj = Labelled(result.transform, "failObj", "失败");
		Fill(result);

		RewardPanel reward = Panel<RewardPanel>();
		reward.thirtyIncomeObj = Labelled(reward.transform, "thirtyIncomeObj", "30分钟收益");
		reward.threeRewardObj = Labelled(reward.transform, "threeRewardObj", "三倍奖励");
		Fill(reward);

		SelectCarPanel selectCar = Panel<SelectCarPanel>();
		selectCar.PanelBg = Child<Image>(selectCar.transform, "PanelBg");
		selectCar.panel = Child(selectCar.transform, "panel").GetComponent<RectTransform>();
		// The select card from Register is the template the panel copies.
		selectCar.itemCopy = select;
		ScrollRect scroll = Child<ScrollRect>(selectCar.panel, "scroll");
		selectCar.content = Child(scroll.transform, "content").GetComponent<RectTransform>();
		// The ScrollRect's content is the same RectTransform as selectCar.content, so the list the
		// panel fills is what the scroll moves.
		scroll.content = selectCar.content;
		selectCar.polygonImg = Child<PolygonImage>(selectCar.panel, "polygonImg");
		Fill(selectCar, selectCar.panel);

		SettingPanel setting = Panel<SettingPanel>();
		setting.changeSound = Child<Button>(setting.transform, "changeSound");
		setting.soundOpen = Child(setting.changeSound.transform, "soundOpen");
		setting.changeMusic = Child<Button>(setting.transform, "changeMusic");
		setting.musicOpen = Child(setting.changeMusic.transform, "musicOpen");
		setting.changeZD = Child<Button>(setting.transform, "changeZD");
		setting.zdOpen = Child(setting.changeZD.transform, "zdOpen");
		Fill(setting);
		Button(setting.transform, "redeemBtn", setting.RedeemBtnClick);
		Button(setting.transform, "userAgreementBtn", setting.yhxy);
		Button(setting.transform, "privacyPolicyBtn", setting.yszc);

		ShopPanel shop = Panel<ShopPanel>();
		// The cards built in Register are handed here as the shop's templates.
		shop.shopCarItem = shopCar;
		shop.shopItemItem = shopItem;
		shop.shopCarItemRoot = Child(shop.transform, "shopCarItemRoot").transform;
		// Each shop root gets its own native ad, so the ad travels with whichever list it sits in.
		shop.nativeAdTrans = NativeAd(shop.shopCarItemRoot, "nativeAd");
		shop.shopItemRoot = Child(shop.transform, "shopItemRoot").transform;
		shop.nativeAdItemTrans = NativeAd(shop.shopItemRoot, "nativeAdItem");
		Fill(shop);

		SuperAirPanel superAir = Panel<SuperAirPanel>();
		superAir.nativeAdTrans = NativeAd(superAir.transform, "nativeAd");
		Fill(superAir);
	}
}
