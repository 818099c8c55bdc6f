using UnityEngine;

/// <summary>
/// The player's 33 guns, one for each car id, as the scene holds them under the camera (hidden
/// until a level picks one): the name from the car data, the kind and its Inspector values.
/// </summary>
public static class Guns
{
	/// <summary>The kind of gun of each car id (1-based): pistols, submachine guns, rifles,
	/// marksman and bolt snipers, machine guns, grenade and rocket launchers.</summary>
	static GunType TypeOf(int id)
	{
		if (id <= 3) return GunType.Pistol;
		if (id <= 8) return GunType.SubmachineRifle;
		if (id <= 18) return GunType.AutoRifle;
		if (id <= 21) return GunType.SniperAutoRifle;
		if (id <= 24) return GunType.SniperRifle;
		if (id <= 27) return GunType.AutoRifle;
		if (id <= 29) return GunType.GrenadeLauncher;
		if (id <= 32) return GunType.RocketLauncher;
		return GunType.AutoRifle;
	}

	public static GameObject[] Build(Transform camera, Transform head)
	{
		string[] rows = Resources.Load<CheDataAsset>("CheDataAsset").carData;
		GameObject[] guns = new GameObject[33];
		for (int id = 1; id <= 33; id++)
		{
			string name = rows[id].Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries)[1];
			GameObject go = Ui.Child(camera, name, false);
			go.transform.localPosition = new Vector3(0.2f, -0.2f, 0.5f);
			BaseGun gun = go.AddComponent<BaseGun>();
			gun.gun_Name = name;
			gun.gunType = TypeOf(id);
			gun.fireDistance = 1000;
			gun.firePosTrans = Ui.Child(go.transform, "firePos").transform;
			gun.firePosTrans.localPosition = new Vector3(0, 0, 0.4f);
			gun.bulletPoint = gun.firePosTrans;
			gun.shootAudio = id <= 8 ? "Mini Uzi" : "AKM";
			gun.reloadClipAudio = "";
			gun.reloadBulletAudio = "";
			gun.reloadClipTime = 2f;
			gun.reloadBulletTime = 1f;
			switch (gun.gunType)
			{
				case GunType.Pistol: gun.bulletNum = 12; gun.fireRate = 300; gun.reloadClipTime = 1.5f; break;
				case GunType.SubmachineRifle: gun.bulletNum = 30; gun.fireRate = 800; break;
				case GunType.AutoRifle: gun.bulletNum = id >= 25 ? 100 : 30; gun.fireRate = id == 33 ? 1200 : 600; break;
				case GunType.SniperAutoRifle: gun.bulletNum = 10; gun.fireRate = 200; gun.reloadClipTime = 2.5f; break;
				case GunType.SniperRifle: gun.bulletNum = 5; gun.fireRate = 60; gun.reloadClipTime = 3f; break;
				case GunType.GrenadeLauncher: gun.bulletNum = id == 28 ? 1 : 6; gun.fireRate = 60; gun.reloadClipTime = 3f; break;
				case GunType.RocketLauncher: gun.bulletNum = id == 31 ? 4 : 1; gun.fireRate = 40; gun.reloadClipTime = 3f; break;
			}
			gun.curBulletNum = gun.bulletNum;
			if (gun.gunType == GunType.GrenadeLauncher || gun.gunType == GunType.RocketLauncher)
			{
				gun.enable_CreateBullet = true;
				gun.bulletPrefab = gun.gunType == GunType.GrenadeLauncher ? Prefabs.Grenade : Prefabs.Rocket;
			}
			GunAim aim = go.AddComponent<GunAim>();
			aim.head = head;
			aim.verOffMin = 0.3f;
			aim.verOffMax = gun.gunType == GunType.SniperRifle ? 3f : 1f;
			aim.horOffMin = 0.1f;
			aim.horOffMax = 0.5f;
			aim.horRandomLeftRate = 50;
			gun.gunAim = aim;
			guns[id - 1] = go;
		}
		return guns;
	}
}
