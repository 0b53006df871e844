/*
 * Plays whole runs through the Play helpers, which send host commands and read the last drawn
 * frame, then checks what the game leaves behind. The checks cover PlayerPrefs after a finished
 * lap, the level text the creator writes to the data folder's level01.txt, the objects in a loaded
 * level, and transforms and materials moved by scene scripts. The first test calls Engine.Reset
 * partway and replays from the splash screen with the same PlayerPrefs file, so its second half
 * sees only what the first half saved.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Saves across runs, the level creator, LevelCopier and the scene scripts.
public class GameTests : Play
{
	[Fact]
	public void SavesCarryTheTeamCashAndDifficultyIntoTheNextRun()
	{
		Start();
		Assert.Equal("Crazy Cats", PlayerPrefs.GetString("teamName"));
		Strip(0);
		// Tap converts menu units to a host click: x = (365 + 417) / 2 * 800 / 480 ≈ 651.7, y =
		// 400 - (275 + 315) / 2 * 1.25 = 31.25.
		Tap(365, 275, 417, 315);
		Do("type Night Owls", "key return");
		Strip(2);
		// Buys the clothing page's first item; the "BANK: $75" check after the restart depends on
		// this purchase.
		Do("click 200 237");
		Tap(365, 203, 415, 230);
		Challenge(0);
		for (int i = 0; i < 5; i++)
		{
			Do("key escape", "wait 1");
			Tap(355, 40, 418, 75);
			Do("wait 0.8");
		}
		// With no arguments, Checkpoints visits (20,0), (0,10) and (-20,0), one frame each;
		// CrossStart then drives over the start from (-3,-10) for 2 s.
		Checkpoints();
		CrossStart();
		Do("wait 3");
		Assert.Equal("1,1,1,1", PlayerPrefs.GetString("options"));
		// The third argument compares to 3 decimal places.
		Assert.Equal(1.05f, PlayerPrefs.GetFloat("difficulty"), 3);
		Assert.Equal(1.025f, PlayerPrefs.GetFloat("difficulty2"), 3);
		Engine.Reset();
		// ToGame starts from the splash with the same p.prefs file, so team name, bank and
		// challenge tick must come from the first run.
		ToGame();
		Strip(0);
		See("TextField 100,7,500,64 \"Night Owls\"");
		Strip(2);
		See("\"BANK: $75\"");
		Strip(5);
		See("Label 216,245,32,32 [Tick]");
		Tap(108, 80, 172, 180);
		Do("wait 1.5");
		See("\"Time Trial: Complete a single lap under the qualifying time of 00:35\"");
		// Waits 40 s without driving, past the 00:35 qualifying time shown.
		Do("wait 40");
		Assert.Equal(1f, PlayerPrefs.GetFloat("difficulty"), 3);
	}

	[Fact]
	public void LevelCreatorSavesBrowsesCreatesModifiesAndTestStartsTheLevel()
	{
		UnityEngine.Object.DontDestroyOnLoad(Scenes.Make("Tree", null, typeof(Renderer)));
		Start("Level01");
		Do("wait 1");
		See("\"Missing objects from All Prefabs: Tree\"");
		// Level re-reads level01.txt on every access, so each check sees the file as it is at that
		// moment.
		Assert.StartsWith("30,80\nTree,0,0,0,0,0,0,1,1,1\nGround,0,-0.5,0,0,0,0,60,1,40\n", Level);
		Do("click 70 30", "wait 0.5", "hold up 1");
		Assert.True(Cat.transform.position.x > 0.3f);
		Do("click 730 30", "click 70 60", "wait 0.1");
		See("\"Press B to drop track points\\nJump points added automatically.\"");
		Do("key b", "hold up 1", "key space", "wait 1", "hold up 1", "key b");
		Do("click 730 30");
		string[] track = Level.Split('\n').SkipWhile(l => l != "Track").ToArray();
		// Expects four track points, only the second ending in 1, then the "finish" line.
		Assert.Equal(new[] { "0", "1", "0", "0", "finish" }, track.Skip(1).Select(l => l.Split(',').Last()));
		Do("click 70 90", "wait 0.5");
		Camera cam = Camera.main;
		Vector3 at = Obj("m04").position;
		// Scans a 100 by 80 grid, 8 px apart across and 5 px up (i = 8000 reaches 792, 395), for
		// the first point whose ray within 100 units hits m04.
		Vector2 screen = Enumerable.Range(0, 8000).Select(i => new Vector2(i % 100 * 8, i / 100 * 5))
			.First(p => Physics.Raycast(cam.ScreenPointToRay(p), out RaycastHit hit, 100) && hit.collider.gameObject.name == "m04");
		// Host clicks count y from the top, so 400 - screen.y turns the camera's bottom-up screen
		// point into a host position.
		Do(F($"down {screen.x} {400 - screen.y}"), "key 1");
		See("\"Marker Type: 1\\nPress 0, 1 or 2 to set marker type:\\n0 = normal, 1 = jump forward, 2 = jump reverse\"");
		Do(F($"move {screen.x + 30} {400 - screen.y}"), "up");
		Vector3 up = cam.transform.up;
		Do("key space");
		Assert.True(Vector3.Angle(up, cam.transform.up) > 80);
		Do("click 730 30");
		// Index 4 is the fourth track point after the "Track" header. After the 30 px drag, its x
		// must be more than 0.5 from m04's start and its marker field must be 1.
		string[] saved = Level.Split('\n').SkipWhile(l => l != "Track").ToArray()[4].Split(',');
		Assert.Equal("1", saved[3]);
		Assert.True(Math.Abs(float.Parse(saved[0], System.Globalization.CultureInfo.InvariantCulture) - at.x) > 0.5f);
		Do("click 70 60", "key b", "wait 0.1", "key b", "click 730 30", "click 70 90", "wait 0.5");
		// Lines from "Track" on, minus the header and "finish", give the number of points.
		int points = Level.Split('\n').SkipWhile(l => l != "Track").Count() - 2;
		Assert.Equal(Enumerable.Range(1, points).Select(i => "m0" + i), GameObject.FindGameObjectsWithTag("Marker").Select(m => m.name).OrderBy(n => n));
		string[] modes = { "Time Trial", "Race", "Race Reverse", "Money", "Test AI", "Test AI Reverse" };
		for (int i = 0; i < modes.Length; i++)
		{
			Start("Level01");
			// Each mode button sits 30 px below the last, from y 140; the two Test AI modes show a
			// Time Trial box and leave the player's cat disabled.
			Do("wait 0.5", F($"click 70 {140 + i * 30}"), "wait 2.5");
			Assert.Equal("Game", Scene);
			Assert.Contains("log TEST LEVEL: " + modes[i].Replace(" ", ""), Log);
			See("Box 200,10,400,90 \"" + new[] { "Time Trial", "Race", "Reverse Race", "Money Hunt", "Time Trial", "Time Trial" }[i] + ":");
			Assert.Equal(i < 4, Cat.enabled);
		}
	}

	[Fact]
	public void LevelCopierAddsTheGameSceneToALoadedLevel()
	{
		Engine.RegisterScene("Level02", () => { Scenes.Piece("Ground"); Scenes.Make("Copier", null, typeof(LevelCopier)); });
		Start("Level02");
		Assert.Equal("Level02", Scene);
		Assert.NotNull(Get<GameControl>());
		Assert.NotNull(Get<MenuGUI>());
		Assert.NotNull(Obj("Ground"));
		// The LevelCopier component is gone while its object stays.
		Assert.Null(Get<LevelCopier>());
		Assert.NotNull(Obj("Copier"));
		Do("wait 1");
		Assert.Equal(1, Obj("LevelBuilder").Cast<Transform>().Count(t => t.name == "Start"));
	}

	[Fact]
	public void SceneScriptsMoveAnimateSwapSortAndTheCamerasFollow()
	{
		Start();
		GameObject props = Scenes.Make("Props", null, typeof(Bezier), typeof(AnimatedTextureUV), typeof(QuickGUITest), typeof(Renderer));
		C<QuickGUITest>(props).mats = new[] { new Material { name = "Plain" }, new Material { name = "Focus" } };
		Renderer look = props.transform.renderer;
		look.materials = new[] { new Material { name = "Sheet" } };
		Transform cam = Camera.main.transform;
		Assert.True(cam.position.y > 10);
		Do("wait 2.5");
		Assert.True(Vector3.Distance(new Vector3(22.5f, 0, 25), props.transform.position) < 0.1f);
		Assert.StartsWith("Focus", look.sharedMaterial.name);
		// Reads Material's private "offsets" field by reflection. At Time.time 5.5 the expected x
		// is 55 % 24 / 24 ≈ 0.292.
		var offsets = (System.Collections.Generic.Dictionary<string, Vector2>)typeof(Material)
			.GetField("offsets", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(look.material);
		Assert.Equal((int)(Time.time * 10) % 24 / 24f, offsets["_MainTex"].x, 3);
		Do("wait 2");
		Assert.StartsWith("Plain", look.sharedMaterial.name);
		Challenge(0);
		Vector3 catPos = Cat.transform.position;
		Assert.True(cam.position.x < catPos.x && cam.position.y < 2);
		Transform catCam = Obj("CatCamera"), bird = Obj("Bird");
		Vector3 orbit = catCam.position;
		Along(0, 6);
		Do("wait 2");
		Assert.True(Vector3.Distance(catCam.position, orbit) > 0.5f);
		Assert.True(bird.position.x > 12 && bird.position.y > 0.5f);
		Component[] parts = { Obj("SFX").audio, Obj("Music").audio, Obj("Catnip").renderer };
		// NameComparer orders the components by their objects' names.
		Array.Sort(parts, new NameComparer());
		Assert.Equal(new[] { "Catnip", "Music", "SFX" }, parts.Select(c => c.gameObject.name));
	}
}
