using System.Collections.Generic;
using System.Linq;
using Xunit;
using static BoardTests;

[CollectionDefinition("BoardRandom", DisableParallelization = true)]
public class BoardRandomCollection
{
}

/// <summary>The rules under the board: crit, user levels and slot locks, auto-merge pauses, the saved board, free and ad car weights.</summary>
[Collection("BoardRandom")]
public class BoardRuleTests
{
	[Fact]
	public void GunsWithinThreeLevelsOfTheBestNeverCritWhileTheBoostTriplesThePityGain()
	{
		using (var game = new Session(Save("SlotCars", "2,2,1,1", "MaxCarLevel", 5, "CritBaseValue", 100, "CritGoldNum", 1)))
		{
			string output = game.Run(Drag(1, 2), "wait 1", "look " + Main + "critRateTxt", "look " + Main + "critStateTxt", "look " + Car(2),
				"look Canvas/CritPanel", Drag(3, 4), "wait 1", "look " + Main + "critRateTxt", "look Canvas/CritPanel/panelBg/panel/targetTxt", "look " + Car(4));
			Assert.Equal(new[] { Main + "critRateTxt \"103/100\"", Main + "critRateTxt \"0/100\"" }, Lines(output, Main + "critRateTxt"));
			Assert.Equal(Main + "critStateTxt \"0\"", Session.Line(output, Main + "critStateTxt"));
			Assert.Equal(Car(2) + " \"3\"", Session.Line(output, Car(2)));
			Assert.NotNull(Session.Line(output, "no active object Canvas/CritPanel"));
			string target = Session.Line(output, "Canvas/CritPanel/panelBg/panel/targetTxt");
			Assert.Contains(target, new[] { 3, 4, 5 }.Select(n => "Canvas/CritPanel/panelBg/panel/targetTxt \"Lv" + n + "\""));
			Assert.Equal(Car(4) + " \"" + target.Substring(target.IndexOf("Lv") + 2), Session.Line(output, Car(4)));
		}
	}

	[Fact]
	public void TheCritMachinePricesTheCarFiveBelowTheBestRefusesTooFewDiamondsAndGivesTheBoostForAnAd()
	{
		using (var game = new Session(Save("MaxCarLevel", 12, "DiamondsNum", "33")))
		{
			string panel = "Canvas/CritMechinePanel/panelBg/panel/";
			string output = game.Run("click " + Main + "critMechineBtn", "wait 0.5", "look " + panel + "diamondTxt", "click " + panel + "buyBtn", "look Canvas/Tip(Clone)",
				"look " + Main + "critStateTxt", "look " + panel + "buyBtn", "click " + panel + "videoBtn", "wait 1", "look " + Main + "critStateTxt",
				"look " + Main + "diamondTxt", "look Canvas/CritMechinePanel");
			Assert.Equal(panel + "diamondTxt \"34\"", Session.Line(output, panel + "diamondTxt"));
			Assert.Equal(new[] { Main + "critStateTxt \"0\"", Main + "critStateTxt \"20\"" }, Lines(output, Main + "critStateTxt"));
			Assert.Equal(panel + "buyBtn [button]", Session.Line(output, panel + "buyBtn"));
			Assert.Equal("Canvas/Tip(Clone) \"钻石不足\"", Session.Line(output, "Canvas/Tip(Clone)"));
			Assert.Equal(Main + "diamondTxt \"33\"", Session.Line(output, Main + "diamondTxt"));
			Assert.Equal("Canvas/CritMechinePanel", Lines(output, "Canvas/CritMechinePanel").Last());
			Assert.Contains("ShowIncent", game.Log);
			Assert.Equal("20", game["CritGoldNum"]);
		}
	}

	[Fact]
	public void TheUserLevelRisesAtItsExpOnlyAndALargeGainPassesSeveralLevelsWithTheirSlots()
	{
		using (var game = new Session(Save("SlotCars", "1,1", "MaxCarLevel", 2, "UserExp", 14)))
		{
			string output = game.Run(Drag(1, 2), "wait 1", "look " + Main + "levelTxt", "look " + Main + "expImg", "look Canvas/LevelUpPanel/levelTxt");
			Assert.Equal(Main + "levelTxt \"Lv.1\"", Session.Line(output, Main + "levelTxt"));
			Assert.Equal(Main + "expImg fill=0.95", Session.Line(output, Main + "expImg"));
			Assert.NotNull(Session.Line(output, "no active object Canvas/LevelUpPanel/levelTxt"));
			Assert.Equal("19", game["UserExp"]);
		}
		using (var game = new Session(Save("SlotCars", "11,11", "MaxCarLevel", 12, "UserExp", 19, "DiamondsNum", "0", "CoinNum", "0")))
		{
			string panel = "Canvas/LevelUpPanel/";
			string output = game.Run(Drag(1, 2), "wait 1", "look " + panel + "levelTxt", "look " + panel + "coinReward/Text",
				"look " + panel + "diamondReward/Text", "look " + Board + "slot6/lockImage", "look " + Board + "slot7/lockImage/Text",
				"click " + panel + "doubleBtn", "wait 1", "look " + Main + "diamondTxt", "look " + panel + "doubleBtn");
			Assert.Equal(panel + "levelTxt \"3\"", Session.Line(output, panel + "levelTxt"));
			Assert.Equal(panel + "coinReward/Text \"1.76k\"", Session.Line(output, panel + "coinReward/Text"));
			Assert.Equal(panel + "diamondReward/Text \"8\"", Session.Line(output, panel + "diamondReward/Text"));
			Assert.NotNull(Session.Line(output, "no active object " + Board + "slot6/lockImage"));
			Assert.Equal(Board + "slot7/lockImage/Text \"4级解锁\"", Session.Line(output, Board + "slot7/lockImage/Text"));
			Assert.Equal(Main + "diamondTxt \"16\"", Session.Line(output, Main + "diamondTxt"));
			Assert.NotNull(Session.Line(output, "no active object " + panel + "doubleBtn"));
			Assert.Equal("3", game["UserLevel"]);
			Assert.Equal("4", game["UserExp"]);
			Assert.True(double.Parse(game["CoinNum"]) >= 3520);
		}
	}

	[Fact]
	public void AutoMergeIsBrokenOffByATouchAndWaitsWhileALevelUpPanelIsOpen()
	{
		using (var game = new Session(Save("SlotCars", "1,1,3,3", "MaxCarLevel", 4, "UserExp", 15, "AutoComposeTime", 300f)))
		{
			string output = game.Run("wait 0.2", "click " + Board + "slot4", "wait 0.2", "look " + Car(2), "wait 1", "look " + Car(1),
				"look Canvas/LevelUpPanel/rewardBtn", "wait 3", "look " + Car(4), "click Canvas/LevelUpPanel/rewardBtn", "wait 2", "look " + Car(3));
			Assert.Equal(Car(2) + " \"1\"", Session.Line(output, Car(2)));
			Assert.Equal(Car(1) + " \"2\"", Session.Line(output, Car(1)));
			Assert.Equal("Canvas/LevelUpPanel/rewardBtn [button]", Session.Line(output, "Canvas/LevelUpPanel/rewardBtn"));
			Assert.Equal(Car(4) + " \"3\"", Session.Line(output, Car(4)));
			Assert.Equal(Car(3) + " \"4\"", Session.Line(output, Car(3)));
		}
	}

	[Fact]
	public void TheSavedBoardComesBackWithItsLevelsUnlocksAndCritCounters()
	{
		using (var game = new Session(Save("SlotCars", "5,0,7,34,2", "UserLevel", 2, "MaxCarLevel", 7, "CritBaseValue", 42, "CritGoldNum", 3)))
		{
			string output = game.Run("look " + Car(1), "look " + Car(3), "look " + Car(4), "look " + Board + "slot5/lockImage", "look " + Car(5), "look " + Board + "slot6/lockImage/Text",
				"look " + Main + "speedTxt", "look " + Main + "levelTxt", "look " + Main + "critRateTxt", "look " + Main + "critStateTxt");
			Assert.Equal(Car(1) + " \"5\"", Session.Line(output, Car(1)));
			Assert.Equal(Car(3) + " \"7\"", Session.Line(output, Car(3)));
			Assert.NotNull(Session.Line(output, "no active object " + Car(4)));
			Assert.NotNull(Session.Line(output, "no active object " + Board + "slot5/lockImage"));
			Assert.Equal(Car(5) + " \"2\"", Session.Line(output, Car(5)));
			Assert.Equal(Board + "slot6/lockImage/Text \"3级解锁\"", Session.Line(output, Board + "slot6/lockImage/Text"));
			Assert.Equal(Main + "speedTxt \"278/秒\"", Session.Line(output, Main + "speedTxt"));
			Assert.Equal(Main + "levelTxt \"Lv.2\"", Session.Line(output, Main + "levelTxt"));
			Assert.Equal(Main + "critRateTxt \"42/100\"", Session.Line(output, Main + "critRateTxt"));
			Assert.Equal(Main + "critStateTxt \"3\"", Session.Line(output, Main + "critStateTxt"));
			Assert.Equal("5,0,7,0,2,0,0,0,0,0,0,0", game["SlotCars"]);
			Assert.Equal("42", game["CritBaseValue"]);
		}
	}

	[Fact]
	public void FreeAndAdCarsAreDrawnByTheRowOfTheBestCarAndFreeCarsAreSometimesRaised()
	{
		int best = GameData.Instance.maxCarLevel;
		GameData.Instance.maxCarLevel = 10;
		try
		{
			UnityEngine.Random.InitState(20260801);
			const int draws = 20000;
			var free = new Dictionary<int, double> { { 4, 0.075 }, { 5, 0.16 }, { 6, 0.3225 }, { 7, 0.3175 }, { 8, 0.12 }, { 9, 0.005 } };
			var ad = new Dictionary<int, double> { { 6, 0.10 }, { 7, 0.25 }, { 8, 0.35 }, { 9, 0.25 }, { 10, 0.05 } };
			var freeCars = Enumerable.Range(0, draws).Select(i => BuyCarManager.Instance.GetFreeCarID()).ToList();
			var adCars = Enumerable.Range(0, draws).Select(i => BuyCarManager.Instance.GetADCarID()).ToList();
			Assert.Equal(free.Keys.OrderBy(k => k), freeCars.Distinct().OrderBy(k => k));
			Assert.Equal(ad.Keys.OrderBy(k => k), adCars.Distinct().OrderBy(k => k));
			foreach (var p in free)
				Assert.InRange(freeCars.Count(c => c == p.Key) / (double)draws, p.Value - 0.012, p.Value + 0.012);
			foreach (var p in ad)
				Assert.InRange(adCars.Count(c => c == p.Key) / (double)draws, p.Value - 0.012, p.Value + 0.012);
		}
		finally
		{
			GameData.Instance.maxCarLevel = best;
		}
	}
}
