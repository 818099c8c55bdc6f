using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using VELMENEX;
using Xunit;

[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

/// <summary>The SDK's bridges through the host; in-process (alone, as they share the engine): native callbacks, web requests, sound, lightning and the test rigs.</summary>
[Collection("Engine")]
public class SdkTests : IDisposable
{
	GameObject scripts;

	public void Dispose()
	{
		Input.SetPointer(false, Vector3.zero);
		UnityEngine.Object.DestroyImmediate(scripts);
	}

	/// <summary>"Scripts" as the scene holds it for SoundControl.Instance and ToolController.Instance.</summary>
	GameObject Scripts()
	{
		if (scripts == null)
		{
			scripts = new GameObject("Scripts");
			scripts.SetActive(false);
			scripts.AddComponent<SoundControl>();
			RectTransform hud = new GameObject("Hud").AddComponent<RectTransform>();
			hud.SetParent(scripts.transform, false);
			Ui.Fill(scripts.AddComponent<ToolController>(), hud);
			scripts.SetActive(true);
		}
		return scripts;
	}

	static void Pump(Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done() && watch.Elapsed < TimeSpan.FromSeconds(10))
		{
			Player.Frame();
			Thread.Sleep(1);
		}
	}

	static string[] Playing(SoundControl sound)
	{
		return sound.GetComponents<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name).OrderBy(n => n, StringComparer.Ordinal).ToArray();
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", was " + actual);
	}

	[Fact]
	public void AnalyticsStartOncePromosRotateByWeightAndNativeAdsShowAndClick()
	{
		using (var game = new Session(new Dictionary<string, object>()))
		{
			string promo = "Canvas/MainPanel/ChannelPromo1/promoItem";
			string output = game.Run(new[] { "look " + promo }.Concat(Enumerable.Repeat("click " + promo, 5))
				.Concat(new[] { "look " + promo, "click Canvas/MainPanel/ChannelPromo_oppo", "click Canvas/MainPanel/lotteryBtn", "wait 0.5",
					"look Canvas/LotteryPanel/nativeAd", "click Canvas/LotteryPanel/nativeAd" }).ToArray());
			string[] log = game.Log.Split('\n');
			string reyun = "Android: tj.sdk.reyun.Api.CallStatic ";

			Assert.Equal(new[] { "Event(null, \"reyun_Scene_Load\")", "Register(null)", "Loggedin(null)", "Event(null, \"reyun_Scene_Start\")" },
				log.Where(l => l.StartsWith(reyun)).Select(l => l.Substring(reyun.Length)));
			Assert.Equal(new[] { "1", "2", "2", "1", "2", "2" },
				log.Where(l => l.StartsWith("[SDK] ChannelPromoData.Event CP1-Show-")).Select(l => l.Substring(l.Length - 1)));
			Assert.Contains("[SDK] ChannelPromoData.Event CP1-Click-com.example.promo1", log);
			Assert.Contains("nameText \"com.example.promo2\"", output.Substring(output.LastIndexOf(promo)));
			Assert.Contains("Android: tj.sdk.nearme.game.Act.ins.Call JumpGameRecommend()", log);
			Assert.Contains("title \"Native ad\"", output);
			Assert.Contains("desc \"A native ad placeholder\"", output);
			string ads = string.Join("\n", log.SkipWhile(l => !l.Contains("GetNative")).Where(l => l.Contains("NativeData") || l.Contains("AD_new")));
			Assert.Equal("[SDK] NativeData.OnShow Native ad\n[SDK] NativeData.OnClick Native ad\n[SDK] NativeData.OnShow Native ad\n[SDK] MrAdManager.Event AD_new nativeAd ", ads);
		}
	}

	[Fact]
	public void NativeMessagesRunEveryCallbackOfTheirGuidAndTypeOnly()
	{
		using (var game = new Session(new Dictionary<string, object>()))
		{
			game.Run("click Canvas/MainPanel/lotteryBtn", "wait 0.5", "click Canvas/LotteryPanel/doubleBtn", "wait 1");
			Assert.Matches("\\[SDK\\] MrAdManager.ShowIncent[^\\n]*\\nExternCallback = [0-9a-f]{32} - Reward - \\n", game.Log);
			Assert.Contains("[SDK] MrAdManager.Event advturnz", game.Log);
			Assert.Equal("2", game["FreeLotteryCount"]);
		}

		var calls = new List<string>();
		var info = new CallbackInfo();
		info.Add(VELMENEX.EventType.Close, () => calls.Add("closed"));
		info.Add(VELMENEX.EventType.Close, () => throw new InvalidOperationException("handler fails"));
		info.Add(VELMENEX.EventType.Close, () => calls.Add("closed again"));
		info.Add<string>(VELMENEX.EventType.Reward, amount => calls.Add("reward " + amount));
		string guid = CallbackManager.Set(info);
		GameObject native = new GameObject("CallbackManager");
		native.AddComponent<CallbackManager>();
		try
		{
			native.SendMessage("ExternCallback", guid + "|Close|");
			native.SendMessage("ExternCallback", guid + "|Reward|50");
			native.SendMessage("ExternCallback", guid + "|Show|");
			native.SendMessage("ExternCallback", "unknown|Reward|7");
			Assert.Equal(new[] { "closed", "closed again", "reward 50" }, calls);
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(native);
		}
	}

	[Fact]
	public void WebRequestsCallBackWithTheBodyOrTheErrorAndPicturesAreFetchedOnce()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string url = "http://127.0.0.1:" + port + "/";
		var listener = new HttpListener();
		listener.Prefixes.Add(url);
		listener.Start();
		var served = new List<string>();
		Task.Run(async () =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				string path = context.Request.Url.AbsolutePath;
				lock (served)
					served.Add(path);
				context.Response.StatusCode = path == "/missing" ? 404 : 200;
				context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("hello " + path));
				context.Response.Close();
			}
		});
		try
		{
			// A request is read in its callback: it is disposed of once the callback returns.
			string okText = null, okError = "", missingError = null;
			bool emptyCalled = false;
			Sprite first = null, again = null;
			int failed = 0;
			UnityWebRequestHelper.Get(url + "hello", r => { okText = r.downloadHandler.text; okError = r.error; });
			UnityWebRequestHelper.Get(url + "missing", r => missingError = r.error);
			UnityWebRequestHelper.Get("", r => emptyCalled = true);
			FileCache.Get(url + "pic.png", s => first = s);
			FileCache.Get(url + "missing", s => failed += s == null ? 1 : 100);
			Pump(() => okText != null && missingError != null && first != null && failed == 1);
			FileCache.Get(url + "pic.png", s => again = s);
			FileCache.Get(url + "missing", s => failed += s == null ? 1 : 100);
			Pump(() => failed == 2);

			Assert.Equal("hello /hello", okText);
			Assert.Null(okError);
			Assert.Contains("404", missingError);
			Assert.False(emptyCalled);
			Assert.NotNull(first);
			Assert.Same(first, again);
			Assert.Equal(2, failed);
			lock (served)
			{
				Assert.Single(served, "/pic.png");
				Assert.Equal(3, served.Count(p => p == "/missing"));
			}
		}
		finally
		{
			listener.Stop();
			listener.Close();
		}
	}

	[Fact]
	public void SoundsPlayTheirLengthUiSoundsOnlyOverTheMainScreenMusicLoopsAloneAndSwitchesSilence()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "prefs-sdktests-" + Environment.ProcessId + ".json");
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		PlayerPrefs.DeleteAll();
		SoundControl sound = Scripts().GetComponent<SoundControl>();
		GameObject prefab = new GameObject("MainPanel");
		Player.AddAsset("UIPrefab/MainPanel", prefab);
		prefab.AddComponent<MainPanel>().mainCG = prefab.AddComponent<CanvasGroup>();
		GameObject canvas = new GameObject("Canvas");
		try
		{
			CanvasGroup main = ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).mainCG;
			Player.Run(1.1f);
			sound.PlaySoundBG("bensound-dance");
			sound.PlaySoundBG("bensound-dance");
			sound.PlaySound("AKM");
			sound.PlayOtherSound("死亡/die1");
			sound.PlaySoundUI("Merge");
			main.alpha = 0;
			sound.PlaySoundUI("BuyCar");
			Player.Frame();
			Assert.Equal(new[] { "AKM", "Merge", "bensound-dance", "die1" }, Playing(sound));
			Player.Run(1.1f);
			Assert.Equal(new[] { "bensound-dance" }, Playing(sound));
			Assert.Single(sound.GetComponents<AudioSource>());

			main.alpha = 1;
			GameData.SoundOpen = 1;
			sound.PlaySound("AKM");
			sound.PlayOtherSound("死亡/die1");
			sound.PlaySoundUI("Merge");
			sound.StopBG();
			GameData.MusicOpen = 1;
			sound.PlaySoundBG("bensound-dance");
			Player.Frame();
			Assert.Empty(sound.GetComponents<AudioSource>());
			GameData.MusicOpen = 0;
			sound.PlaySoundBG("bensound-dance");
			Player.Frame();
			Assert.Equal(new[] { "bensound-dance" }, Playing(sound));
			sound.StopBG();
		}
		finally
		{
			PlayerPrefs.DeleteAll();
			File.Delete(prefs);
			UnityEngine.Object.DestroyImmediate(canvas);
		}
	}

	[Fact]
	public void LightningFlashesWithThunderEveryFewSecondsUntilDisabled()
	{
		SoundControl sound = Scripts().GetComponent<SoundControl>();
		Light sun = new GameObject("Directional Light").AddComponent<Light>();
		GameObject sky = new GameObject("Sky");
		sky.SetActive(false);
		Lightning lightning = sky.AddComponent<Lightning>();
		lightning.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
		lightning.startValue = 1;
		lightning.endValue = 3;
		lightning.singletime = 0.1f;
		try
		{
			Player.Run(1.1f);
			sky.SetActive(true);
			float start = Time.time;
			Pump(() => sun.intensity > 1.01f);
			float flash = Time.time;
			Assert.InRange(flash - start, 1.9f, 5.1f);
			Assert.Contains("sound_thunder", Playing(sound));
			Player.Run(0.25f);
			Assert.Equal(1f, sun.intensity, 3);
			Pump(() => sun.intensity > 2f);
			Assert.InRange(Time.time - flash, 2f, 5.4f);
			Assert.InRange(sun.intensity, 2f, 3.01f);
			sky.SetActive(false);
			Assert.Equal(1f, sun.intensity, 3);
			Player.Run(6f);
			Assert.Equal(1f, sun.intensity, 3);
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(sky);
			UnityEngine.Object.DestroyImmediate(sun.gameObject);
		}
	}

	[Fact]
	public void TheRigWalksOnWasdTurnsByDragKicksOnSpaceAndItsGunKillsTheEnemyAcrossAClipRefill()
	{
		using (var game = new Session(scene: "rig"))
		{
			string ring = "look CSGame/CSGameRoot/HUD/bloodTrans";
			string output = game.Run("wait 1", ring, "wait 1.2", ring, "wait 1", "look CSGame/CSGameRoot/HUD",
				"key W down", "wait 1", "key W up", "look Player",
				"press", "move 90 0", "release", "key D down", "wait 0.5", "key D up", "look Player",
				"key Space down", "key Space up", "wait 0.3", "look Player");
			string[] looks = System.Text.RegularExpressions.Regex.Split(output, "(?m)^(?=\\S)").Where(s => s != "").ToArray();

			Assert.Contains("bloodImg fill=0.50", looks[0]);
			Assert.Contains("Blood(Clone) (invisible)", looks[1]);
			Assert.Contains("killNormal \"击杀\"", looks[2]);
			Assert.StartsWith("Player at (0, 0, 6) rotation (0, 0, 0)\n", looks[3]);
			Assert.StartsWith("Player at (2.12, 0, 3.88) rotation (0, 45, 0)\n", looks[4]);
			Assert.StartsWith("Player at (2.12, 0, 3.88) rotation (358.5, 45, 0)\n", looks[5]);
		}
	}
}
