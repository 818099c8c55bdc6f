using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The shooting level, played through the host: offer, route, aim, fire, reload, result.</summary>
public class LevelTests
{
	const string Hud = "CSGame/CSGameRoot/HUD";
	static readonly string[] Start = { "click Canvas/MainPanel/startBtn", "wait 0.5", "click Canvas/GameStrongPanel/closeBtn", "wait 3" };

	static string[] Play(params string[] commands)
	{
		return Start.Concat(commands).ToArray();
	}

	static string[] Blocks(string output)
	{
		return Regex.Split(output, "(?m)^(?=\\S)").Where(s => s != "").ToArray();
	}

	static Dictionary<string, object> Save(int maxCar, int gun, int level, params (string, object)[] more)
	{
		var save = new Dictionary<string, object> { ["MaxCarLevel"] = maxCar, ["UsingGun"] = gun, ["CurrentLevelID"] = level };
		foreach (var (key, value) in more)
			save[key] = value;
		return save;
	}

	[Fact]
	public void LevelOneIsWonWithHeadShotsAndPaysTripleByAdThenALostLevelPaysNothing()
	{
		using (var game = new Session(new Dictionary<string, object> { ["DiamondsNum"] = "10" }))
		{
			string output = game.Run("click Canvas/MainPanel/startBtn", "wait 0.5", "look Canvas/GameStrongPanel/closeBtn",
				"click Canvas/GameStrongPanel/closeBtn", "wait 3", "look CSGame/CSGameRoot",
				"press", "wait 0.5", "move -140 0", "wait 1", "release", "look " + Hud + "/GunBulletTxt", "wait 5",
				"press", "move 103 0", "wait 1", "release", "wait 2", "look Canvas/ResultPanel", "click Canvas/ResultPanel/freeBtn", "wait 1",
				"click Canvas/MainPanel/startBtn", "wait 0.5", "click Canvas/GameStrongPanel/closeBtn", "wait 30", "look Canvas/ResultPanel",
				"click Canvas/ResultPanel/freeBtn", "wait 1");

			Assert.NotNull(Session.Line(output, "Canvas/GameStrongPanel/closeBtn"));
			Assert.Contains("  Player at (0, 0, 4) rotation (0, 0, 0)\n", output);
			Assert.Contains("  Enemy(Clone) at (0, 0, 15) rotation (0, 180, 0)\n", output);
			Assert.Contains("  Enemy(Clone)#2 at (-3, 0, 16) rotation (0, 160, 0)\n", output);
			Assert.Contains("hint \"拖动屏幕瞄准敌人，按住开火\"", output);
			Assert.Contains("GunBulletTxt \"12/12\"", output);
			Assert.Contains("playerHpTxt \"90/100\"", output);
			Assert.Matches("HUD/GunBulletTxt \"([0-9]|1[01])/12\"", output);
			string[] results = Regex.Split(output, "(?m)^(?=Canvas/ResultPanel$)").Skip(1).ToArray();
			Assert.Contains("successObj", results[0]);
			Assert.DoesNotContain("failObj", results[0]);
			Assert.Contains("LevelText \"第 1 关\"", results[0]);
			Assert.Contains("headText \"3\"", results[0]);
			Assert.Contains("rewardDiamondTxt \"2+3\"", results[0]);
			Assert.Contains("failObj", results[1]);
			Assert.Contains("LevelText \"第 2 关\"", results[1]);
			Assert.Contains("rewardDiamondTxt \"0\"", results[1]);
			Assert.Equal("25", game["DiamondsNum"]);
			Assert.Equal("2", game["CurrentLevelID"]);
			Assert.Contains("[SDK] TJGsa.LevelFinish level1", game.Log);
			Assert.Contains("getSystemService.Call vibrate(10)", game.Log);
		}
	}

	[Theory]
	[InlineData(12, 2, 7, 0, "0.20")]
	[InlineData(10, 3, 100, 80, "0.77")]
	[InlineData(33, 1, 133, 0, "0.95")]
	public void OneHeadShotHurtsByTheGunsDamageLists(int maxCar, int gun, int level, int gunLocked, string left)
	{
		var save = Save(maxCar, gun, level);
		if (gunLocked > 0)
			save["GunLocked" + maxCar] = gunLocked;
		using (var game = new Session(save))
		{
			string output = game.Run(Play("press", "release", "look " + Hud + "/bloodTrans"));
			Assert.Contains("bloodImg fill=" + left, output);
		}
	}

	[Fact]
	public void TheBoostOfferWatchedHalvesTheEnemiesOrDoublesTheShots()
	{
		var seen = new HashSet<bool>();
		for (int run = 0; run < 16 && seen.Count < 2; run++)
		{
			using (var game = new Session(Save(10, 3, 100, ("GunLocked10", 80))))
			{
				string output = game.Run("click Canvas/MainPanel/startBtn", "wait 0.5", "look Canvas/GameStrongPanel",
					"click Canvas/GameStrongPanel/adBtn", "wait 3", "press", "release", "look " + Hud + "/bloodTrans");
				bool weak = output.Contains("weakEnemies");
				Assert.NotEqual(weak, output.Contains("doubleGun"));
				Assert.Contains("bloodImg fill=" + (weak ? "0.27" : "0.54"), output);
				Assert.Contains("[SDK] MrAdManager.Event AD_superstart", game.Log);
				seen.Add(weak);
			}
		}
		Assert.Equal(2, seen.Count);
	}

	[Fact]
	public void SniperScopesOnPressFiresOnReleaseAndCyclesTheBolt()
	{
		using (var game = new Session(Save(22, 22, 7, ("ZDOpen", 1))))
		{
			string output = game.Run(Play("click " + Hud + "/reLoadBtn", "look " + Hud,
				"press", "look " + Hud, "release", "look " + Hud,
				"press", "look " + Hud + "/mirrorSightObj", "release", "look " + Hud + "/GunBulletTxt",
				"wait 1", "click " + Hud + "/reLoadBtn", "look " + Hud, "wait 3", "look " + Hud));
			string[] looks = Blocks(output);

			Assert.DoesNotContain("bulletClipObj", looks[0]);
			Assert.Contains("GunBulletTxt \"5/5\"", looks[0]);
			Assert.Contains("mirrorSightObj", looks[1]);
			Assert.DoesNotContain("frontSightObj", looks[1]);
			Assert.DoesNotContain("mirrorSightObj", looks[2]);
			Assert.Contains("bulletUIObj", looks[2]);
			Assert.Contains("killHead", looks[2]);
			Assert.Contains("GunBulletTxt \"4/5\"", looks[2]);
			Assert.StartsWith("no active object", looks[3]);
			Assert.Contains("GunBulletTxt \"4/5\"", looks[4]);
			Assert.Contains("bulletClipObj", looks[5]);
			Assert.Contains("GunBulletTxt \"4/5\"", looks[5]);
			Assert.Contains("GunBulletTxt \"5/5\"", looks[6]);
			Assert.Contains("frontSightObj", looks[6]);
			Assert.DoesNotContain("vibrate(", game.Log);
		}
	}

	[Fact]
	public void RocketBlastKillsAroundItAndCountsNoHeadShot()
	{
		using (var game = new Session(Save(30, 30, 7, ("DiamondsNum", "3"))))
		{
			string output = game.Run(Play("press", "release", "look " + Hud + "/GunBulletTxt", "wait 1", "look " + Hud,
				"wait 4", "press", "move -37 0", "wait 4", "release", "wait 3", "look Canvas/ResultPanel", "click Canvas/ResultPanel/rewardBtn", "wait 1"));

			Assert.Contains("GunBulletTxt \"0/1\"", output);
			Assert.Contains("bulletClipObj", output);
			Assert.Contains("killInfoItem2", output);
			Assert.Contains("killNormal", output);
			Assert.Contains("rewardDiamondTxt \"2+0\"", output);
			Assert.Equal("5", game["DiamondsNum"]);
			Assert.Equal("8", game["CurrentLevelID"]);
		}
	}

	[Fact]
	public void PlayerIsHurtFromTheEnemysSideAndLosesAtZero()
	{
		using (var game = new Session(Save(33, 1, 133, ("DiamondsNum", "5"))))
		{
			string output = game.Run(Play("look " + Hud, "press", "move -900 0", "wait 2", "look " + Hud, "release",
				"wait 6", "look CSGame/CSGameRoot/Player", "wait 14", "look Canvas/ResultPanel", "click Canvas/ResultPanel/backBtn", "wait 1", "look"));
			string[] looks = Blocks(output);

			Assert.Contains("hurt_front", looks[0]);
			Assert.Contains("playerHpTxt \"90/100\"", looks[0]);
			Assert.DoesNotContain("hurt_front", looks[1]);
			Assert.Contains("hurt_right", looks[1]);
			Assert.StartsWith("CSGame/CSGameRoot/Player at (0, 0, 4)", looks[2]);
			Assert.Contains("failObj", looks[3]);
			Assert.DoesNotContain("successObj", looks[3]);
			Assert.Contains("LevelText \"第 133 关\"", looks[3]);
			Assert.StartsWith("Canvas\n  MainPanel\n", looks[4]);
			Assert.StartsWith("TopCanvas", looks[5]);
			Assert.Single(Regex.Matches(game.Log, "TJGsa.LevelFail level133"));
			Assert.Equal("133", game["CurrentLevelID"]);
			Assert.Equal("5", game["DiamondsNum"]);
		}
	}

	[Fact]
	public void PreviewSpinsTheGunInUseAndFollowsANewBestGun()
	{
		using (var game = new Session(new Dictionary<string, object> { ["CurrentLevelID"] = 4 }))
		{
			string output = game.Run("look Preview", "wait 0.5", "look Preview/previewGunRoot/M1911(Clone)/firePos",
				"drag Canvas/MainPanel/slotPanel/slot1 Canvas/MainPanel/slotPanel/slot2", "wait 1", "look Preview");
			string[] looks = Blocks(output);

			Assert.Matches("  previewGunRoot at \\(0, 0, 0\\) rotation .*\n    M1911\\(Clone\\) at \\(0, 0, 0\\) rotation .*\n      firePos at ", looks[0]);
			Assert.DoesNotContain(looks[1].Substring(looks[1].IndexOf(" at ")), looks[0]);
			Assert.Contains("    Glock17(Clone) at (0, 0, 0) rotation ", looks[2]);
			Assert.DoesNotContain("M1911", looks[2]);
			Assert.Equal("2", game["UsingGun"]);
			Assert.Equal("4", game["GunLocked2"]);
		}
	}
}
