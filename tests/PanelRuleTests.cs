using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the panels rest on: redeem codes, free spins, offline bands, prize bands, tables, numbers, timers.</summary>
public class PanelRuleTests
{
	static Dictionary<string, object> Save(params (string key, object value)[] keys)
	{
		var save = new Dictionary<string, object> { ["SlotCars"] = "1,1," + PanelTests.Board };
		foreach (var (key, value) in keys)
			save[key] = value;
		return save;
	}

	[Fact]
	public void RedeemCodesNeedAKnownPrefixAndANumberAndPayOncePerPrefixForGood()
	{
		using (var game = new Session(Save(("DiamondsNum", "0"))))
		{
			string first = game.Run(new[] { "click Canvas/MainPanel/settingBtn", "wait 0.5" }
				.Concat(PanelTests.Redeem("AWPQZ00000a", "AWPQZ000000", "ZZZZZ000001", "BWPQZ123456", "CWPQZ999999")).ToArray());
			Assert.Equal(new[] { "\"无效的兑换码\"", "\"无效的兑换码\"", "\"无效的兑换码\"", "\"恭喜获得50钻石\"", "\"恭喜获得80钻石\"" },
				PanelTests.Tips(first));
			Assert.Equal("130", game["DiamondsNum"]);

			string again = game.Run(new[] { "click Canvas/MainPanel/settingBtn", "wait 0.5" }
				.Concat(PanelTests.Redeem("CWPQZ000001", "AWPQZ999999")).ToArray());
			Assert.Equal(new[] { "\"该兑换码已失效\"", "\"恭喜获得20钻石\"" }, PanelTests.Tips(again));
			Assert.Equal("150", game["DiamondsNum"]);
			Assert.Equal("yyy", game["REDEEM"]);
		}
	}

	[Fact]
	public void FreeSpinsRunOutUntilTheRestoreTimeThenRefillToThree()
	{
		using (var game = new Session(Save(("FreeLotteryCount", 0), ("RestoreFreeTime", DateTime.Now.AddHours(1).Ticks.ToString()))))
		{
			string output = game.Run("look Canvas/MainPanel/lotteryBtn", "click Canvas/MainPanel/lotteryBtn", "wait 0.5",
				"click Canvas/LotteryPanel/doubleBtn", "look Canvas/Tip(Clone)", "look Canvas/LotteryPanel");
			Assert.Empty(PanelTests.Shown(output, "redPoint"));
			Assert.Equal(new[] { "\"免费次数不足\"" }, PanelTests.Tips(output));
			Assert.Equal("freeCount \"免费次数：0/3\"", PanelTests.Shown(output, "freeCount").Single());
			Assert.StartsWith("freeTime \"恢复时间：00：59：", PanelTests.Shown(output, "freeTime").Single());
			Assert.DoesNotContain("ShowIncent", game.Log);
			Assert.Equal("0", game["FreeLotteryCount"]);
		}
		using (var game = new Session(Save(("FreeLotteryCount", 0), ("RestoreFreeTime", DateTime.Now.AddMinutes(-1).Ticks.ToString()))))
		{
			string output = game.Run("click Canvas/MainPanel/lotteryBtn", "wait 0.5", "look Canvas/LotteryPanel", "look Canvas/MainPanel/lotteryBtn");
			Assert.Equal("freeCount \"免费次数：3/3\"", PanelTests.Shown(output, "freeCount").Single());
			Assert.Equal("freeTime \"恢复时间：08：00：00\"", PanelTests.Shown(output, "freeTime").Single());
			Assert.Single(PanelTests.Shown(output, "redPoint"));
			Assert.Equal("3", game["FreeLotteryCount"]);
			Assert.Equal("", game["RestoreFreeTime"]);
		}
	}

	[Fact]
	public void OfflineRewardMultipleFollowsTheBandOfTheTimeAway()
	{
		foreach (var (seconds, multiple) in new[] { (30, 0.0), (3560, 0.5), (3640, 0.4), (28760, 0.3), (28840, 0.2) })
		{
			using (var game = new Session(Save(("CoinNum", "0"), ("QuitTime", DateTime.Now.AddSeconds(-seconds).Ticks.ToString()))))
			{
				game.Run("click Canvas/OfflineRewardPanel/rewardBtn", "wait 0.5");
				Assert.InRange(PanelTests.Number(game["CoinNum"]), 4 * seconds * multiple, 4 * (seconds + 40) * multiple + 8);
			}
		}
	}

	[Fact]
	public void PrizeBandsOfTheWheelCoverTheRollsAsDocumented()
	{
		int[] starts = { 0, 3, 4, 13, 18, 29, 51, 75 };
		LotteryPanel.LotteryGift[] gifts = { LotteryPanel.LotteryGift.diamond40, LotteryPanel.LotteryGift.CarX12, LotteryPanel.LotteryGift.diamond20,
			LotteryPanel.LotteryGift.oneDayCoin, LotteryPanel.LotteryGift.forHoursCoin, LotteryPanel.LotteryGift.SpeedUpX5,
			LotteryPanel.LotteryGift.CarX4, LotteryPanel.LotteryGift.SpeedUpX2 };
		LotteryPanel panel = new GameObject("PanelRuleTests.lottery").AddComponent<LotteryPanel>();
		var seen = new HashSet<int>();
		for (int seed = 0; seen.Count < 100 && seed < 5000; seed++)
		{
			UnityEngine.Random.InitState(seed);
			int roll = UnityEngine.Random.Range(0, 100);
			UnityEngine.Random.InitState(seed);
			Assert.Equal((int)gifts[starts.Count(s => s <= roll) - 1], panel.GetRewardIndex());
			seen.Add(roll);
		}
		Assert.Equal(100, seen.Count);
		UnityEngine.Object.DestroyImmediate(panel.gameObject);
	}

	[Fact]
	public void TablesFindRowsByIdAndNothingOutsideThem()
	{
		GunsInspectorData gun = Table<GunsInspectorData>.Find(3);
		Assert.Equal((25, 20f, 34, 30, 16), (gun.damage, gun.recoil, gun.fire, gun.stability, gun.capacity));
		Assert.Equal(33, Table<GunsInspectorData>.Find(33).id);
		Assert.Null(Table<GunsInspectorData>.Find(0));
		Assert.Null(Table<GunsInspectorData>.Find(34));
		Assert.Equal(new[] { 0f, 0.5f, 0.4f, 0.3f, 0.2f }, Table<offlinerewardData>.Rows.Select(r => r.revenue_multiple));
		Assert.Equal(28800, Table<offlinerewardData>.Find(14400).max_time);
	}

	[Fact]
	public void FormatNumKeepsSmallNumbersAndShortensLargeOnesWithSuffixes()
	{
		Assert.Equal("0", 0m.FormatNum());
		Assert.Equal("999", 999m.FormatNum());
		Assert.Equal("94.5", 94.5m.FormatNum());
		Assert.Equal("1.00k", 1000m.FormatNum());
		Assert.Equal("12.35k", 12345m.FormatNum());
		Assert.Equal("1.50m", 1.5e6.FormatNum());
		Assert.Equal("2.50b", 2.5e9.FormatNum());
		Assert.Equal("1.00t", MyExtension.FormatNum(1e12, 2));
	}

	[Fact]
	public void TimeTextsAndTicksParse()
	{
		Assert.Equal("07：59：59", UtilTools.TimeFormatWithoutHour(28799));
		Assert.Equal("25：00：01", UtilTools.TimeFormatWithoutHour(90001));
		Assert.Equal("00：00：00", UtilTools.TimeFormatWithoutHour(-3));
		Assert.Equal(0, UtilTools.LongParse(""));
		Assert.Equal(0, UtilTools.LongParse("x1"));
		Assert.Equal(DateTime.MaxValue.Ticks, UtilTools.LongParse(DateTime.MaxValue.Ticks.ToString()));
	}

	[Fact]
	public void TimersRunOnGameTimeRepeatUntilDestroyedAndANewOneReplacesItsName()
	{
		int delayed = 0, repeated = 0, selfStopped = 0, replaced = 0, replacing = 0;
		TimerManager.AddDelayTimer("PanelRuleTests.delay", 0.5f, a => delayed++);
		TimerManager.AddTimerRepeat("PanelRuleTests.repeat", 1f, a => repeated++);
		TimerManager.AddTimerRepeat("PanelRuleTests.self", 0.25f, a => { selfStopped++; TimerManager.Destroy("PanelRuleTests.self"); });
		TimerManager.AddDelayTimer("PanelRuleTests.name", 0.5f, a => replaced++);
		TimerManager.AddDelayTimer("PanelRuleTests.name", 0.5f, a => replacing++);
		Player.Run(0.4f);
		Assert.Equal(0, delayed);
		Player.Run(0.2f);
		Assert.Equal((1, 0, 1), (delayed, replaced, replacing));
		Assert.False(TimerManager.IsHaveTimer("PanelRuleTests.delay"));
		Player.Run(2.5f);
		Assert.Equal((1, 3, 1), (delayed, repeated, selfStopped));
		TimerManager.Destroy("PanelRuleTests.repeat");
		Player.Run(2f);
		Assert.Equal(3, repeated);
		Assert.False(TimerManager.IsHaveTimer("PanelRuleTests.repeat"));
	}
}
