// Plays the game through the host as a player does: each test gets a fresh engine, its own
// PlayerPrefs file and its own data folder (holding tests/data/level01.txt), runs host commands
// and reads what the last frame drew. Any script error reported by the host fails the test.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	protected readonly string Dir = Path.Combine(Path.GetTempPath(), "cats-" + Guid.NewGuid().ToString("N"));
	protected List<string> Last = new List<string>();
	protected readonly List<string> Log = new List<string>();

	protected Play()
	{
		Directory.CreateDirectory(Dir + "/levels");
		File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "level01.txt"), Dir + "/levels/level01.txt");
		Engine.Reset();
	}

	public void Dispose()
	{
		foreach (string key in new[] { "x", "up", "z" }) Input.SetKey(key, false);
		Input.SetMouseButton(0, false);
		GUI.FocusControl("");
		Engine.Reset();
		PlayerPrefs.UseFile(null);
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}

	protected string Level => File.ReadAllText(Dir + "/levels/level01.txt");

	/// <summary>Starts the host on a scene; the Game scene gets its menu up (3 s), with help overlays off unless asked.</summary>
	protected void Start(string scene = "Game", bool help = false, bool editor = false, float wait = 3, bool cheat = false)
	{
		Check(Host.Start(new Host.Options { DataPath = Dir, PrefsFile = Dir + "/p.prefs", Scene = scene, Editor = editor, Cheat = cheat }));
		if (!help) _Main.help = new int[10];
		if (scene == "Game") Do(F($"wait {wait}"));
	}

	/// <summary>From the splash screen through the loading screen to the Game scene's menu.</summary>
	protected void ToGame()
	{
		Start("Splash");
		Do("wait 14.2", "wait 1.1", "click 403 320", "wait 3.5");
		Assert.Equal("Game", Scene);
		_Main.help = new int[10];
	}

	/// <summary>Saves a PlayerPrefs value in the test's file before the game starts.</summary>
	protected void Save(string key, object value)
	{
		PlayerPrefs.UseFile(Dir + "/p.prefs");
		if (value is int i) PlayerPrefs.SetInt(key, i);
		else PlayerPrefs.SetString(key, (string)value);
	}

	protected List<string> Do(params string[] commands)
	{
		foreach (string c in commands) Check(Host.Run(c));
		return Last;
	}

	void Check(List<string> report)
	{
		string error = report.FirstOrDefault(l => l.StartsWith("error"));
		Assert.True(error == null, error);
		Log.AddRange(report.Where(l => l.StartsWith("log ")));
		Last = report;
	}

	protected string Scene => Last[0].Substring(3);

	/// <summary>A line of the last frame that holds all these texts, or null.</summary>
	protected string Line(params string[] texts) => Last.FirstOrDefault(l => texts.All(l.Contains));

	protected bool Shows(params string[] texts) => Line(texts) != null;

	protected void See(params string[] texts) => Assert.True(Shows(texts), "missing " + string.Join(" + ", texts) + " in:\n" + string.Join("\n", Last));

	protected void NotSee(params string[] texts) => Assert.False(Shows(texts), "shown " + string.Join(" + ", texts));

	protected static string F(FormattableString s) => s.ToString(CultureInfo.InvariantCulture);

	/// <summary>Clicks the middle of a menu button rect: left, bottom, right, top in 480x320 units from the bottom left.</summary>
	protected void Tap(float left, float bottom, float right, float top) =>
		Do(F($"click {(left + right) / 2 * 800 / 480} {400 - (bottom + top) / 2 * 1.25f}"));

	/// <summary>The menu strip: 0 team, 1 your cat, 2 clothing, 3 options, 4 help, 5 play.</summary>
	protected void Strip(int i)
	{
		float[] l = { 60, 120, 182, 244, 305, 365 }, r = { 116, 177, 238, 300, 361, 421 };
		Tap(l[i], 10, r[i], 60);
		Do("wait 1.5");
	}

	/// <summary>From the menu: Play, then challenge i (0 time trial, 1 forward, 2 reverse, 3 money), up to the start of the race.</summary>
	protected void Challenge(int i, float wait = 6.5f)
	{
		Strip(5);
		Tap(108 + i * 68, 80, 172 + i * 68, 180);
		Do(F($"wait {wait}"));
	}

	protected static T Get<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

	protected static T C<T>(GameObject go) where T : Component => (T)go.GetComponent(typeof(T));

	protected static Transform Obj(string path) => GameObject.Find(path).transform;

	protected static CatControl Cat => Get<CatControl>();

	/// <summary>Puts the player's cat at x, z facing along yaw (the start faces +x, 90).</summary>
	protected static void Place(float x, float z, float yaw = 90) => Cat.SetPosition(new Vector3(x, 0, z), Quaternion.Euler(0, yaw, 0));

	/// <summary>Takes the cat over the checkpoints after the start, in order, one frame on each.</summary>
	protected void Checkpoints(params int[] order)
	{
		float[][] c = { new float[] { 0, -10 }, new float[] { 20, 0 }, new float[] { 0, 10 }, new float[] { -20, 0 } };
		foreach (int i in order.Length > 0 ? order : new[] { 1, 2, 3 })
		{
			Place(c[i][0], c[i][1]);
			Do("wait 0.02");
		}
	}

	/// <summary>The track points of tests/data/level01.txt.</summary>
	protected static readonly Vector3[] Track = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "level01.txt"))
		.SkipWhile(l => l != "Track").Skip(1).TakeWhile(l => l != "finish").Select(l => l.Split(','))
		.Select(p => new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), 0, float.Parse(p[2], CultureInfo.InvariantCulture))).ToArray();

	/// <summary>Takes the cat along the track points from..to (forward; backward when to is less), a frame on each, facing the way it goes.</summary>
	protected void Along(int from, int to)
	{
		int n = Track.Length, step = to >= from ? 1 : -1;
		for (int i = from; i != to + step; i += step)
		{
			Vector3 a = Track[(i + n) % n], b = Track[(i + step + n) % n];
			Place(a.x, a.z, (float)(System.Math.Atan2(b.x - a.x, b.z - a.z) * 180 / System.Math.PI));
			Do("wait 0.02");
		}
	}

	/// <summary>Drives the last metres of a lap over the start pad.</summary>
	protected void CrossStart()
	{
		Place(-3, -10);
		Do("hold up 2");
	}
}
