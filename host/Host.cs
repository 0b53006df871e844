// The engine player's part, as a console: sets up the stand-in engine (screen, data folder,
// PlayerPrefs file, random seed, editor mode), loads the first scene and then runs commands that
// feed keyboard and mouse input and run frames. After each command it reports the loaded scene,
// what print/Debug.Log wrote since the last report and what the last frame drew through GUI.
// Program.cs reads the commands from standard input; tests call Host.Start and Host.Run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Host
{
	/// <summary>The console's options; Parse fills them from the command line.</summary>
	public class Options
	{
		/// <summary>Application.dataPath: the folder that holds levels/. Null: FindDataPath().</summary>
		public string DataPath;
		/// <summary>The PlayerPrefs file; null keeps the prefs in memory only.</summary>
		public string PrefsFile = "game.prefs";
		public int Seed = 1;
		public string Scene = "Splash";
		public bool Editor;
		/// <summary>Ticks MenuGUI.cheatActive on the Game scene's MenuGUI.</summary>
		public bool Cheat;
	}

	public const string Usage =
		"usage: Host [--data DIR] [--prefs FILE] [--seed N] [--scene NAME] [--editor] [--cheat]\n" +
		"commands (one a line on standard input): wait SECONDS | click X Y | move X Y | down X Y | up |\n" +
		"  key NAME | hold NAME... SECONDS | type TEXT   (X Y: GUI pixels of the 800x400 screen, origin top left)";

	static int logSeen;
	static readonly List<string> errors = new List<string>();

	/// <summary>Reads the options; throws ArgumentException on an unknown option or a missing or bad value.</summary>
	public static Options Parse(string[] args)
	{
		var o = new Options();
		for (int i = 0; i < args.Length; i++)
		{
			string a = args[i];
			Func<string> value = () =>
			{
				if (i + 1 >= args.Length) throw new ArgumentException("option " + a + " needs a value");
				return args[++i];
			};
			switch (a)
			{
				case "--data": o.DataPath = value(); break;
				case "--prefs": o.PrefsFile = value(); break;
				case "--seed":
					string s = value();
					if (!int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out o.Seed)) throw new ArgumentException("bad seed: " + s);
					break;
				case "--scene": o.Scene = value(); break;
				case "--editor": o.Editor = true; break;
				case "--cheat": o.Cheat = true; break;
				default: throw new ArgumentException("unknown option: " + a);
			}
		}
		return o;
	}

	/// <summary>
	/// The nearest folder that holds levels/: from the current directory upward, then from the
	/// executable's folder upward; the current directory when there is none.
	/// </summary>
	public static string FindDataPath()
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
		{
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "levels"))) return d.FullName;
		}
		return Directory.GetCurrentDirectory();
	}

	/// <summary>
	/// Sets the engine up as the options say, registers the scenes, loads the first scene, runs
	/// one frame and returns the report. Objects kept by DontDestroyOnLoad (the "_Main" of an
	/// earlier Splash) stay, as they would in the engine.
	/// </summary>
	public static List<string> Start(Options o)
	{
		Screen.width = 800;
		Screen.height = 400;
		Application.dataPath = Path.GetFullPath(o.DataPath ?? FindDataPath()).TrimEnd('/', '\\');
		Application.isEditor = o.Editor;
		Scenes.Cheat = o.Cheat;
		PlayerPrefs.UseFile(o.PrefsFile == null ? null : Path.GetFullPath(o.PrefsFile));
		UnityEngine.Random.InitState(o.Seed);
		Time.timeScale = 1;
		Scenes.Register();
		logSeen = Engine.Log.Count;
		errors.Clear();
		if (!Application.CanStreamedLevelBeLoaded(o.Scene))
		{
			errors.Add("error no scene named " + o.Scene + " (Splash, Menu, Game, Level01)");
			return Report();
		}
		Guard(() => Engine.Load(o.Scene));
		Frames(1);
		return Report();
	}

	/// <summary>Runs one command line and returns the report (or an error line); a blank line or a # comment gives nothing.</summary>
	public static List<string> Run(string command)
	{
		string line = (command ?? "").Trim();
		if (line.Length == 0 || line.StartsWith("#")) return new List<string>();
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		string[] args = rest.Length == 0 ? new string[0] : rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (verb)
			{
				case "wait":
					Need(args, 1, "wait SECONDS");
					Frames(FrameCount(Num(args[0])));
					break;
				case "click":
					Need(args, 2, "click X Y");
					Input.SetMouse(Num(args[0]), Num(args[1]));
					Input.SetMouseButton(0, true);
					if (Frames(1)) { Input.SetMouseButton(0, false); Frames(1); }
					else Input.SetMouseButton(0, false);
					break;
				case "move":
					Need(args, 2, "move X Y");
					Input.SetMouse(Num(args[0]), Num(args[1]));
					Frames(1);
					break;
				case "down":
					Need(args, 2, "down X Y");
					Input.SetMouse(Num(args[0]), Num(args[1]));
					Input.SetMouseButton(0, true);
					Frames(1);
					break;
				case "up":
					Need(args, 0, "up");
					Input.SetMouseButton(0, false);
					Frames(1);
					break;
				case "key":
					Need(args, 1, "key NAME");
					Input.SetKey(args[0].ToLowerInvariant(), true);
					bool ok = Frames(1);
					Input.SetKey(args[0].ToLowerInvariant(), false);
					if (ok) Frames(1);
					break;
				case "hold":
					if (args.Length < 2) throw new ArgumentException("usage: hold NAME... SECONDS");
					int n = FrameCount(Num(args[args.Length - 1]));
					for (int i = 0; i < args.Length - 1; i++) Input.SetKey(args[i].ToLowerInvariant(), true);
					bool held = Frames(n);
					for (int i = 0; i < args.Length - 1; i++) Input.SetKey(args[i].ToLowerInvariant(), false);
					if (held) Frames(1);
					break;
				case "type":
					if (rest.Length == 0) throw new ArgumentException("usage: type TEXT");
					// "\b" in the text stands for a backspace.
					Input.Type(rest.Replace("\\b", "\b"));
					Frames(1);
					break;
				default:
					return new List<string> { "error unknown command: " + verb };
			}
		}
		catch (ArgumentException e)
		{
			return new List<string> { "error " + e.Message };
		}
		return Report();
	}

	/// <summary>Runs n frames; stops at a frame in which a script threw (the error goes into the next report) and then gives false.</summary>
	public static bool Frames(int n)
	{
		for (int i = 0; i < n; i++)
			if (!Guard(Engine.Frame)) return false;
		return true;
	}

	/// <summary>
	/// "-- " and the loaded scene; then what print/Debug.Log wrote since the last report, "log "
	/// and the text; errors, "error " and the text; then the last frame's GUI lines, as GUI.Drawn
	/// holds them (e.g. <c>Label 85,370,800,100 "These are..."</c>).
	/// </summary>
	public static List<string> Report()
	{
		var lines = new List<string> { "-- " + Application.loadedLevelName };
		// Engine.Reset clears the log.
		if (logSeen > Engine.Log.Count) logSeen = 0;
		for (; logSeen < Engine.Log.Count; logSeen++) lines.Add("log " + OneLine(Engine.Log[logSeen]));
		lines.AddRange(errors);
		errors.Clear();
		lines.AddRange(GUI.Drawn);
		return lines;
	}

	/// <summary>The GUI lines of the last frame.</summary>
	public static List<string> Drawn() { return new List<string>(GUI.Drawn); }

	static bool Guard(Action a)
	{
		try
		{
			a();
			return true;
		}
		catch (Exception e)
		{
			errors.Add("error " + Describe(e));
			return false;
		}
	}

	/// <summary>The exception's type, message and the first frames that have a source line.</summary>
	public static string Describe(Exception e)
	{
		string text = e.GetType().Name + ": " + OneLine(e.Message);
		var trace = new System.Diagnostics.StackTrace(e, true);
		int shown = 0;
		foreach (var f in trace.GetFrames())
		{
			string file = f.GetFileName();
			if (file == null || shown == 3) continue;
			var m = f.GetMethod();
			text += " | at " + (m == null ? "?" : m.DeclaringType?.Name + "." + m.Name) + " (" + Path.GetFileName(file) + ":" + f.GetFileLineNumber() + ")";
			shown++;
		}
		return text;
	}

	static string OneLine(string s) { return (s ?? "").Replace("\r", "").Replace("\n", "\\n"); }

	static int FrameCount(float seconds)
	{
		if (seconds < 0) throw new ArgumentException("seconds must not be negative");
		return (int)Math.Round(seconds / Engine.FrameTime);
	}

	static void Need(string[] args, int count, string usage)
	{
		if (args.Length != count) throw new ArgumentException("usage: " + usage);
	}

	static float Num(string s)
	{
		float v;
		if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) throw new ArgumentException("not a number: " + s);
		return v;
	}
}
