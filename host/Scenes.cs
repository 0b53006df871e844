// The scenes the engine player would load from the game's scene files, built in code: each
// builder makes the objects, children, names, tags and components that the scripts look up, with
// the placeholder art of Art.cs. Scenes.Register() registers "Splash", "Menu", "Game" and
// "Level01" with the engine stand-in.
using System;
using UnityEngine;

public static class Scenes
{
	/// <summary>The tick on the Game scene's MenuGUI.cheatActive (the host's --cheat).</summary>
	public static bool Cheat;

	public static void Register()
	{
		Engine.RegisterScene("Splash", BuildSplash);
		Engine.RegisterScene("Menu", BuildMenu);
		Engine.RegisterScene("Game", BuildGame);
		Engine.RegisterScene("Level01", BuildLevel01);
	}

	//================================================
	// HELPERS
	//================================================
	/// <summary>A new object under parent (null: a root) with these components.</summary>
	public static GameObject Make(string name, Transform parent, params Type[] comps)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		foreach (Type t in comps) go.AddComponent(t);
		return go;
	}

	static T Get<T>(GameObject go) where T : Component { return (T)go.GetComponent(typeof(T)); }

	/// <summary>A Renderer holding these materials.</summary>
	static Renderer Rend(GameObject go, params Material[] mats)
	{
		Renderer r = Get<Renderer>(go) ?? go.AddComponent<Renderer>();
		r.materials = mats;
		return r;
	}

	static AudioSource Sound(GameObject go, AudioClip clip)
	{
		AudioSource a = Get<AudioSource>(go) ?? go.AddComponent<AudioSource>();
		a.clip = clip;
		return a;
	}

	static void Place(GameObject go, Vector3 pos, Vector3 euler, Vector3 scale)
	{
		go.transform.position = pos;
		go.transform.eulerAngles = euler;
		go.transform.localScale = scale;
	}

	/// <summary>A _Main with its placeholder music: "_Main" (Splash, kept across loads) or the Game scene's own copy.</summary>
	static GameObject MakeMain(string name)
	{
		GameObject go = Make(name, null, typeof(_Main));
		_Main main = Get<_Main>(go);
		main.menuMusic = Art.Clip("MenuMusic", 60);
		main.raceMusic = Art.Clip("RaceMusic", 90);
		return go;
	}

	//================================================
	// SPLASH: "_Main" and the three images.
	//================================================
	static void BuildSplash()
	{
		MakeMain("_Main");
		Splash splash = Get<Splash>(Make("Splash", null, typeof(Splash)));
		splash.splashImages = Art.Texs("Splash", 3, 800, 400);
		splash.fadeImage = Art.Tex("Fade", 16, 16);
	}

	//================================================
	// MENU (the loading screen): LoadingGUI with its 3D "Play" button.
	//================================================
	static void BuildMenu()
	{
		// Started on its own (--scene Menu) there is no kept "_Main" from the Splash scene.
		if (GameObject.Find("_Main") == null) MakeMain("_Main");
		GameObject loading = Make("LoadingGUI", null, typeof(LoadingGUI));
		LoadingGUI gui = Get<LoadingGUI>(loading);
		gui.guiSkin = Art.Skin();
		gui.bg = Art.Tex("LoadingBG", 800, 400);
		gui.fadeImage = Art.Tex("Fade", 16, 16);
		gui.guiMaterials = new[] { Art.Mat("PlayButton"), Art.Mat("PlayButtonOver") };
		Sound(loading, Art.Clip("Click", 0.3f));
		GameObject play = Make("Play", loading.transform);
		play.transform.localPosition = new Vector3(0, -0.35f, 1);
		Rend(play, gui.guiMaterials[0]);
	}

	//================================================
	// GAME: the menu, the player, the cameras, the HUD, the level builder and GameControl (last,
	// so that every object it looks up in Awake exists and is awake).
	//================================================
	static readonly string[] menuSprites = {
		"TDCLogo", "Bar", "Fade", "YourTeam", "YourCat", "Clothing", "Options", "Help", "Play",
		"TimeTrial", "ForwardRace", "ReverseRace", "MoneyHunt", "CatMain", "Panel02", "Menu",
		"PlayAgain", "Options2", "Help2", "Continue", "Rename", "Cat1", "Cat2", "Cat3", "Cat4", "Cat5",
		"Jackets", "Headgear", "Footwear", "ArrowL", "ArrowR", "Panel01", "Buy", "ArrowLB", "ArrowRB",
		"NextChallenge", "EnlistCat", "Panel03", "Restart", "NoThanks", "MyTeam"
	};

	static void BuildGame()
	{
		// The Game scene's own data, idle when the Splash scene's "_Main" exists.
		MakeMain("GameMain");
		Sound(Make("Music", null), null);
		Sound(Make("SFX", null), null);

		GameObject cat = BuildCat("Cat", typeof(CatControl));
		cat.tag = "Player";
		cat.transform.position = new Vector3(-100, 0, 0);
		Rend(Make("Catnip", null), Art.Mat("Catnip")).transform.position = new Vector3(0, -100, 0);
		GameObject bird = Make("Bird", null, typeof(BirdControl));
		Rend(bird, Art.Mat("Bird"));
		bird.transform.position = new Vector3(0, -100, 0);

		// The main camera, with the image effects and the weapon close-up's screen.
		GameObject mainCam = Make("Main Camera", null, typeof(Camera), typeof(CameraControl),
			typeof(MotionBlur), typeof(Fisheye), typeof(SSAOEffect), typeof(BloomAndFlares));
		mainCam.tag = "MainCamera";
		Rend(Make("WeaponTV", mainCam.transform), Art.Mat("WeaponTV"));
		Make("CatCamera", null, typeof(Camera), typeof(CatCamera));

		GameHUD hud = Get<GameHUD>(Make("HUD", null, typeof(GameHUD)));
		hud.guiSkin = Art.Skin();
		hud.guiBG = Art.Tex("HudBar", 800, 32);
		hud.posScale = Art.Tex("PosScale", 520, 32);
		hud.posMarker = new[] { Art.Tex("PosMarkerPlayer", 16, 16), Art.Tex("PosMarker", 16, 16) };
		hud.countdownImages = new[] { Art.Tex("Count3", 256, 128), Art.Tex("Count2", 256, 128), Art.Tex("Count1", 256, 128), Art.Tex("CountGo", 256, 128) };
		hud.catnipImage = Art.Tex("CatnipIcon", 32, 32);
		// Named by help panel, HelpOverlay00 .. HelpOverlay09.
		hud.overlayImages = Art.Texs("HelpOverlay", 10, 256, 128, 0);
		hud.fadeImage = Art.Tex("Fade", 16, 16);

		BuildMenuCamera();
		BuildClothesCamera();
		BuildLevelBuilder();

		GameControl game = Get<GameControl>(Make("GameControl", null, typeof(GameControl)));
		game.opponentPrefab = Get<OpponentControl>(Engine.Asset(BuildCat("Opponent", typeof(OpponentControl))));
		game.catSkins = Art.Texs("CatSkin", 8, 256, 256);
		game.jacketSkins = Art.Texs("JacketSkin", 11, 128, 128);
		game.hatSkins = Art.Texs("HatSkin", 11, 128, 128);
		game.shoeSkins = Art.Texs("ShoeSkin", 11, 128, 128);
		game.blank = Art.Tex("Blank", 4, 4);
		string[] weaponNames = { "Firecracker", "Ball", "Laser", "Hologram" };
		game.weapons = new WeaponControl[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject w = Make("Weapon" + weaponNames[i], null, typeof(WeaponControl));
			Rend(w, Art.Mat("Weapon" + weaponNames[i]));
			Sound(w, Art.Clip("Pickup", 0.5f));
			Rend(Make("Glow", w.transform), Art.Mat("WeaponGlow"));
			game.weapons[i] = Get<WeaponControl>(Engine.Asset(w));
		}
		GameObject laser = Make("LaserSpot", null, typeof(LineRenderer));
		Get<LineRenderer>(laser).materials = new[] { Art.Mat("LaserBeam") };
		Sound(laser, Art.Clip("Laser", 1));
		game.laser = Engine.Asset(laser).transform;
		GameObject sparks = Make("FirecrackerSparks", null);
		Rend(sparks, Art.Mat("Sparks"));
		game.firecrackerSparks = Engine.Asset(sparks).transform;
		GameObject ball = Make("BallProjectile", null, typeof(BallWeapon), typeof(Rigidbody), typeof(SphereCollider));
		ball.tag = "Ball";
		Get<SphereCollider>(ball).radius = 0.15f;
		Rend(ball, Art.Mat("Ball"));
		game.ballProjectile = Get<BallWeapon>(Engine.Asset(ball));
		GameObject disc = Make("HologramDisc", null, typeof(HologramWeapon), typeof(Rigidbody), typeof(BoxCollider));
		disc.tag = "HoloDisc";
		Get<BoxCollider>(disc).size = new Vector3(0.4f, 0.06f, 0.4f);
		Rend(disc, Art.Mat("HoloDisc"));
		Sound(disc, Art.Clip("Bark", 1));
		GameObject dog = Make("Dog", disc.transform);
		dog.transform.localPosition = new Vector3(0, 0.4f, 0);
		dog.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		Rend(dog, Art.Mat("Dogogram"));
		game.hologramDisc = Get<HologramWeapon>(Engine.Asset(disc));
		// 0 click, 1..4 countdown.
		game.sfxClips = new[] { Art.Clip("Click", 0.3f), Art.Clip("Beep3", 0.5f), Art.Clip("Beep2", 0.5f), Art.Clip("Beep1", 0.5f), Art.Clip("BeepGo", 0.8f) };
	}

	/// <summary>
	/// A cat, as the player's and the opponents' scripts find it: a CharacterController around
	/// the feet at the object's position, "CatSFX" with its five loops, and
	/// "CatTransform/CatAnim/Base/Back/Weapon", CatAnim holding the animation and the skin's
	/// renderer of four materials (cat, jacket, hat, shoes).
	/// </summary>
	static GameObject BuildCat(string name, Type control)
	{
		GameObject cat = Make(name, null, typeof(CharacterController), control);
		CharacterController cc = Get<CharacterController>(cat);
		cc.radius = 0.2f;
		cc.height = 0.5f;
		cc.center = new Vector3(0, 0.25f, 0);
		GameObject sfx = Make("CatSFX", cat.transform, typeof(CatSFX));
		Sound(sfx, null);
		// 0 firecracker, 1 throw, 2 pickup, 3 hit, 4 hiss, 5 money, 6 catnip.
		Get<CatSFX>(sfx).sfxClips = new[] { Art.Clip("Firecracker", 1), Art.Clip("Throw", 0.5f), Art.Clip("Pickup", 0.5f),
			Art.Clip("Meow", 1), Art.Clip("Hiss", 1), Art.Clip("Coin", 0.5f), Art.Clip("Catnip", 0.8f) };
		foreach (string fx in new[] { "RunFX", "IdleFX", "SkidFX", "BoostFX", "AccelFX" })
			Sound(Make(fx, sfx.transform), Art.Clip(fx, 2));
		GameObject ct = Make("CatTransform", cat.transform);
		GameObject anim = Make("CatAnim", ct.transform, typeof(AnimControl), typeof(Animation));
		Rend(anim, Art.Mat("CatSkin"), Art.Mat("Jacket"), Art.Mat("Hat"), Art.Mat("Shoes"));
		GameObject b = Make("Base", anim.transform);
		GameObject back = Make("Back", b.transform);
		Make("Weapon", back.transform);
		back.transform.localPosition = new Vector3(0, 0.3f, -0.05f);
		return cat;
	}

	/// <summary>The menu camera (its music source) holding MenuGUI, its two lights and the 41 sprites.</summary>
	static void BuildMenuCamera()
	{
		GameObject camObj = Make("MenuCamera", null, typeof(Camera));
		Sound(camObj, null);
		camObj.transform.position = new Vector3(0, 100, 0);
		GameObject menuObj = Make("MenuGUI", camObj.transform, typeof(MenuGUI));
		MenuGUI menu = Get<MenuGUI>(menuObj);
		Sound(menuObj, Art.Clip("Click", 0.3f));
		menu.guiSkin = Art.Skin();
		menu.cheatActive = Cheat;
		// 0 normal, 1 highlighted, 2 the help arrows' normal.
		menu.guiMaterials = new[] { Art.Mat("MenuSprite"), Art.Mat("MenuSpriteOver"), Art.Mat("MenuArrow") };
		menu.helpImages = Art.Texs("HelpPage", 5, 512, 256);
		menu.padlock = Art.Tex("Padlock", 32, 32);
		menu.tick = Art.Tex("Tick", 32, 32);
		menu.clothesHighlight = Art.Tex("ClothesHighlight", 128, 128);
		Make("MenuLight1", menuObj.transform, typeof(Light));
		Make("MenuLight2", menuObj.transform, typeof(Light));
		foreach (string s in menuSprites)
			Rend(Make(s, menuObj.transform), s == "ArrowLB" || s == "ArrowRB" ? menu.guiMaterials[2] : menu.guiMaterials[0]);
	}

	/// <summary>The clothes camera holding ClothesGUI and its 36 item sprites.</summary>
	static void BuildClothesCamera()
	{
		GameObject camObj = Make("ClothesCamera", null, typeof(Camera));
		camObj.transform.position = new Vector3(0, 200, 0);
		GameObject guiObj = Make("ClothesGUI", camObj.transform, typeof(ClothesGUI));
		ClothesGUI gui = Get<ClothesGUI>(guiObj);
		gui.guiSkin = Art.Skin();
		gui.padlock = Art.Tex("Padlock", 32, 32);
		gui.tick = Art.Tex("Tick", 32, 32);
		foreach (string kind in new[] { "Jackets", "Hats", "Shoes" })
			for (int i = 1; i <= 12; i++)
			{
				string n = kind + i.ToString("00");
				Rend(Make(n, guiObj.transform), Art.Mat(n));
			}
	}

	//================================================
	// LEVEL PIECES: one prefab per object name a level file uses.
	//================================================
	/// <summary>A level piece of that name as the prefab and the level creator's scene hold it.</summary>
	public static GameObject Piece(string name)
	{
		GameObject go = Make(name, null);
		switch (name)
		{
			case "Point light":
				go.AddComponent<Light>();
				return go;
			case "Start": go.tag = "Start"; break;
			case "BoostPad": go.tag = "Boost"; break;
			case "Decal01Forward": go.tag = "Forward"; break;
			case "Decal02Reverse": go.tag = "Reverse"; break;
		}
		Rend(go, Art.Mat(name));
		// Decals are drawn on the ground: no collider.
		if (go.tag != "Forward" && go.tag != "Reverse") go.AddComponent<BoxCollider>();
		return go;
	}

	public static readonly string[] PieceNames = {
		"Ground", "Wall", "Rock", "Start", "BoostPad", "Decal01Forward", "Decal02Reverse", "Point light"
	};

	/// <summary>A money icon: tagged Money (the creator collects them by tag), child "Glow"; no collider, the cats pick it up by distance.</summary>
	static GameObject Money()
	{
		GameObject go = Make("Money", null);
		go.tag = "Money";
		Rend(go, Art.Mat("Money"));
		Rend(Make("Glow", go.transform), Art.Mat("MoneyGlow"));
		return go;
	}

	static void BuildLevelBuilder()
	{
		GameObject lb = Make("LevelBuilder", null, typeof(LevelBuilder), typeof(CombineChildren));
		LevelBuilder builder = Get<LevelBuilder>(lb);
		builder.allPrefabs = Array.ConvertAll(PieceNames, n => Engine.Asset(Piece(n)).transform);
		GameObject cp = Make("Checkpoint", null);
		cp.tag = "Checkpoint";
		builder.checkpointPrefab = Engine.Asset(cp).transform;
		builder.moneyPrefab = Engine.Asset(Money()).transform;
	}

	//================================================
	// LEVEL01: the level creator's scene for levels/level01.txt. Saving it gives that file's
	// objects, checkpoints and money (the track is read from the file as it is).
	//================================================
	struct Obj
	{
		public string name;
		public Vector3 pos, euler, scale;
		public Obj(string n, float x, float y, float z, float rx, float ry, float rz, float sx, float sy, float sz)
		{
			name = n;
			pos = new Vector3(x, y, z);
			euler = new Vector3(rx, ry, rz);
			scale = new Vector3(sx, sy, sz);
		}
	}

	static readonly Obj[] level01 = {
		new Obj("Ground", 0, -0.5f, 0, 0, 0, 0, 60, 1, 40),
		new Obj("Wall", 0, 3, 0, 0, 0, 0, 32, 6, 12),
		new Obj("Wall", 0, 3, 14.5f, 0, 0, 0, 50, 6, 1),
		new Obj("Wall", 0, 3, -14.5f, 0, 0, 0, 50, 6, 1),
		new Obj("Wall", 24.5f, 3, 0, 0, 0, 0, 1, 6, 28),
		new Obj("Wall", -24.5f, 3, 0, 0, 0, 0, 1, 6, 28),
		new Obj("Rock", 23, 0.4f, -13, 0, 30, 0, 1.2f, 0.8f, 1.2f),
		new Obj("Rock", -23, 0.4f, 13, 0, 75, 0, 1.2f, 0.8f, 1.2f),
		new Obj("Start", 0, 0, -10, 0, 90, 0, 8, 0.04f, 0.6f),
		new Obj("BoostPad", 20, 0, 0, 0, 0, 0, 3, 0.04f, 2),
		new Obj("BoostPad", 0, 0, 10, 0, 270, 0, 3, 0.04f, 2),
		new Obj("Decal01Forward", 12, 0.01f, -10, 0, 90, 0, 1.5f, 0.01f, 1.5f),
		new Obj("Decal01Forward", -12, 0.01f, 10, 0, 270, 0, 1.5f, 0.01f, 1.5f),
		new Obj("Decal02Reverse", -12, 0.01f, -10, 0, 270, 0, 1.5f, 0.01f, 1.5f),
		new Obj("Decal02Reverse", 12, 0.01f, 10, 0, 90, 0, 1.5f, 0.01f, 1.5f),
	};

	// Position and size, in driving order. c01 is on the start pad, which is as wide as the track
	// so that a cat can pass cats stopped on it; its radius (0.6 of its size) spans the track too.
	static readonly float[][] level01Checkpoints = {
		new float[] { 0, 0, -10, 8 }, new float[] { 20, 0, 0, 8 }, new float[] { 0, 0, 10, 8 }, new float[] { -20, 0, 0, 8 }
	};

	static readonly Vector3[] level01Money = {
		new Vector3(6.86f, 0.3f, -8.5f), new Vector3(20.67f, 0.3f, -7.44f), new Vector3(18, 0.3f, 6.06f), new Vector3(6.86f, 0.3f, 11.5f),
		new Vector3(-6.86f, 0.3f, 8.5f), new Vector3(-20.67f, 0.3f, 7.44f), new Vector3(-18, 0.3f, -6.06f), new Vector3(-6.86f, 0.3f, -11.5f)
	};

	static void BuildLevel01()
	{
		GameObject creatorObj = Make("LevelCreator", null, typeof(LevelCreator));
		LevelCreator creator = Get<LevelCreator>(creatorObj);
		creator.guiSkin = Art.Skin();
		creator.lapTime = 30;
		creator.moneyTime = 80;
		GameObject marker = Make("Marker", null, typeof(SphereCollider));
		marker.tag = "Marker";
		Get<SphereCollider>(marker).radius = 0.3f;
		// A trigger: the cat that drops it stands inside it (ActivateTrackMarkers switches it).
		Get<SphereCollider>(marker).isTrigger = true;
		Rend(marker, Art.Mat("Marker"));
		creator.marker = Engine.Asset(marker).transform;

		foreach (Obj o in level01) Place(Piece(o.name), o.pos, o.euler, o.scale);
		Light light = Get<Light>(Piece("Point light"));
		light.transform.position = new Vector3(0, 8, 0);
		light.color = new Color(1, 0.95f, 0.85f, 1);
		light.range = 60;
		light.intensity = 1.2f;

		Transform cpRoot = Make("_Checkpoints", null).transform;
		for (int i = 0; i < level01Checkpoints.Length; i++)
		{
			float[] c = level01Checkpoints[i];
			GameObject cp = Make("c" + (i + 1).ToString("00"), cpRoot);
			cp.tag = "Checkpoint";
			Rend(cp, Art.Mat("Checkpoint"));
			Place(cp, new Vector3(c[0], c[1], c[2]), Vector3.zero, Vector3.one * c[3]);
		}
		Transform moneyRoot = Make("_Money", null).transform;
		foreach (Vector3 p in level01Money)
		{
			GameObject m = Money();
			m.transform.parent = moneyRoot;
			m.transform.position = p;
		}
	}
}
