using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// Starts the game as README's start command does (the host, in a process of its own, since a
/// scene is built once a process), with its own PlayerPrefs file, types commands into it and
/// returns what it printed. The save it left behind can be read back.
/// </summary>
public sealed class Session : IDisposable
{
	readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

	readonly string scene;

	/// <summary>The player's locale (LC_ALL); "C" is the invariant one.</summary>
	public string Locale { get; set; } = "C";

	/// <summary>A new player, or one whose save already holds these keys (consent given); scene "rig" starts the rigs' test scene.</summary>
	public Session(Dictionary<string, object> save = null, string scene = null)
	{
		this.scene = scene;
		if (save != null)
		{
			var prefs = new Dictionary<string, object>(save);
			if (!prefs.ContainsKey("FirstStart"))
				prefs["FirstStart"] = 1;
			File.WriteAllText(prefsFile, JsonConvert.SerializeObject(prefs));
		}
	}

	/// <summary>Runs one start of the game with these commands, then quit; returns standard output.</summary>
	public string Run(params string[] commands)
	{
		var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" " + scene)
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		info.Environment["PLAYERPREFS_FILE"] = prefsFile;
		info.Environment["LC_ALL"] = Locale;
		using (Process p = Process.Start(info))
		{
			var error = p.StandardError.ReadToEndAsync();
			p.StandardInput.Write(string.Join("\n", commands.Concat(new[] { "quit" })) + "\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			if (!p.WaitForExit(120000))
				p.Kill();
			Log = error.Result;
			return output;
		}
	}

	/// <summary>What the last run wrote to standard error (the game's log).</summary>
	public string Log { get; private set; }

	/// <summary>The save as the game left it.</summary>
	public Dictionary<string, object> Save =>
		JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(prefsFile));

	public string this[string key] => Convert.ToString(Save[key], System.Globalization.CultureInfo.InvariantCulture);

	public void Dispose()
	{
		File.Delete(prefsFile);
	}

	/// <summary>The line that look printed for the object at path (null when it is not shown).</summary>
	public static string Line(string output, string path)
	{
		return output.Split('\n').FirstOrDefault(l => l.StartsWith(path + " ") || l == path);
	}
}
