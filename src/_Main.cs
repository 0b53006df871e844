using UnityEngine;
using UnityScript.Lang;

// The game's data and its saves. The object named "_Main" in the Splash scene is kept across
// loads and loads everything from PlayerPrefs in Awake (a first run gets a new team). The Game
// scene holds another copy under another name so that it can run on its own (level creator,
// level tests); that copy stays idle when "_Main" exists, and otherwise loads and saves the same
// data. Everything the game changes is saved at once, so quitting and starting again continues
// the same team and day.
[System.Serializable] public class _Main : MonoBehaviour {

	// Clips set in the scene; Awake hands them to the statics that the menu and race music use.
	public AudioClip menuMusic;
	public AudioClip raceMusic;

	public static float version = 1.0f;
	public static AudioClip menuClip;
	public static AudioClip musicClip;

	// TEAM: five slots, a cat type per slot (-1 empty) with its name and lives.
	public static string teamName = "Crazy Cats";
	public static int cash = 100;
	public static int[] cats = new int[]{0, -1, -1, -1, -1};
	public static string[] catNames = new string[]{"Ginger", "", "", "", ""};
	public static int[] catLives = new int[]{3, 0, 0, 0, 0};
	// Six Arrays [cat type, jacket, hat, shoes], -1 for none: the five team slots, then the cat of
	// the day. Clothes are item indexes 0..10.
	public static Array catSkins = NewSkins();
	public static int catActive = 0;
	public static int catOfTheDay = 0;

	// CLOTHES OWNED: 1 owned, 0 not, by item index 0..10.
	public static int[] jackets = new int[11];
	public static int[] hats = new int[11];
	public static int[] shoes = new int[11];

	// help: 1 while a help panel has not been shown yet. options: music, sound effects, high
	// quality, visual effects (1 on). challenges: time trial, forward race, reverse race, money
	// hunt (1 beaten today).
	public static int[] help = new int[]{1, 1, 1, 1, 1, 1, 1, 1, 1, 1};
	public static int[] options = new int[]{1, 1, 1, 1};
	public static int[] challenges = new int[]{0, 0, 0, 0};

	// Both rise after a win and fall after a loss, within limits near 1 (never 0). difficulty
	// makes the AI cats faster and the player's grip lower; difficulty2 shortens the qualifying
	// and money times.
	public static float difficulty = 1;
	public static float difficulty2 = 1;

	// The level the Game scene builds (level01.txt is 1).
	public static int dayActive = 1;

	private static int day = 1;
	private static bool cashWon = false;

	// Levels shipped in levels/: level01.txt.
	private const int levelTotal = 1;
	private const int catTypes = 8;
	private static readonly System.DateTime firstDay = new System.DateTime(2011, 1, 1);

	private GameControl game;

	//================================================
	// CAT TYPES: scale, lives, speed, acceleration, grip (factors near 1), name.
	private static readonly object[][] catData = new object[][]{
		new object[]{1.00f, 3, 1.00f, 1.00f, 1.00f, "Ginger"},
		new object[]{0.95f, 3, 1.05f, 1.00f, 0.95f, "Tabby"},
		new object[]{1.10f, 4, 0.95f, 0.90f, 1.10f, "Smokey"},
		new object[]{0.90f, 2, 1.10f, 1.10f, 0.90f, "Patch"},
		new object[]{1.05f, 3, 1.00f, 1.05f, 1.05f, "Sooty"},
		new object[]{0.85f, 2, 1.15f, 1.15f, 0.85f, "Snowball"},
		new object[]{1.15f, 5, 0.90f, 0.85f, 1.15f, "Bruiser"},
		new object[]{1.00f, 3, 1.10f, 1.05f, 0.95f, "Tiger"}
	};

	//================================================
	// CLOTHES: jackets, hats, shoes; eleven items each: description, cost, grip, speed, boost,
	// jump (factors, 1 no change), the weapon it protects from (0 firecracker, 1 ball, 2 laser,
	// 3 hologram disc) or -1.
	private static readonly object[][][] clothesData = new object[][][]{
		new object[][]{
			new object[]{"Denim Jacket\nGrip +5%", 25, 1.05f, 1f, 1f, 1f, -1},
			new object[]{"Tracksuit Top\nSpeed +5%", 40, 1f, 1.05f, 1f, 1f, -1},
			new object[]{"Raincoat\nGrip +8%, Speed -3%", 45, 1.08f, 0.97f, 1f, 1f, -1},
			new object[]{"Leather Jacket\nGrip +10%", 60, 1.10f, 1f, 1f, 1f, -1},
			new object[]{"Spring Vest\nJump +15%", 65, 1f, 1f, 1f, 1.15f, -1},
			new object[]{"Puffer Jacket\nFirecracker proof", 70, 1f, 1f, 1f, 1f, 0},
			new object[]{"Racing Stripes\nSpeed +8%", 80, 1f, 1.08f, 1f, 1f, -1},
			new object[]{"Dog Costume\nHologram proof", 90, 1f, 1f, 1f, 1f, 3},
			new object[]{"Rocket Pack\nBoost +15%", 110, 1f, 1f, 1.15f, 1f, -1},
			new object[]{"Tuxedo\nSpeed +5%, Grip +5%", 120, 1.05f, 1.05f, 1f, 1f, -1},
			new object[]{"Golden Suit\nSpeed +10%, Boost +10%", 250, 1f, 1.10f, 1.10f, 1f, -1}
		},
		new object[][]{
			new object[]{"Baseball Cap\nSpeed +3%", 20, 1f, 1.03f, 1f, 1f, -1},
			new object[]{"Woolly Hat\nGrip +5%", 30, 1.05f, 1f, 1f, 1f, -1},
			new object[]{"Propeller Cap\nJump +10%", 45, 1f, 1f, 1f, 1.10f, -1},
			new object[]{"Cowboy Hat\nGrip +8%", 55, 1.08f, 1f, 1f, 1f, -1},
			new object[]{"Sunglasses\nLaser proof", 60, 1f, 1f, 1f, 1f, 2},
			new object[]{"Blinkers\nBall proof", 70, 1f, 1f, 1f, 1f, 1},
			new object[]{"Antlers\nJump +5%, Grip +5%", 75, 1.05f, 1f, 1f, 1.05f, -1},
			new object[]{"Crash Helmet\nFirecracker proof", 80, 1f, 1f, 1f, 1f, 0},
			new object[]{"Racing Helmet\nSpeed +6%", 90, 1f, 1.06f, 1f, 1f, -1},
			new object[]{"Top Hat\nBoost +10%", 100, 1f, 1f, 1.10f, 1f, -1},
			new object[]{"Crown\nSpeed +5%, Boost +10%", 220, 1f, 1.05f, 1.10f, 1f, -1}
		},
		new object[][]{
			new object[]{"Flip Flops\nSpeed +2%", 15, 1f, 1.02f, 1f, 1f, -1},
			new object[]{"Trainers\nGrip +5%", 30, 1.05f, 1f, 1f, 1f, -1},
			new object[]{"Wellies\nGrip +8%", 40, 1.08f, 1f, 1f, 1f, -1},
			new object[]{"Football Boots\nGrip +10%", 60, 1.10f, 1f, 1f, 1f, -1},
			new object[]{"Spring Shoes\nJump +20%", 70, 1f, 1f, 1f, 1.20f, -1},
			new object[]{"Steel Toe Caps\nFirecracker proof", 75, 1f, 1f, 1f, 1f, 0},
			new object[]{"Roller Skates\nSpeed +8%, Grip -5%", 85, 0.95f, 1.08f, 1f, 1f, -1},
			new object[]{"Moon Boots\nJump +30%, Speed -3%", 95, 1f, 0.97f, 1f, 1.30f, -1},
			new object[]{"Running Spikes\nSpeed +6%, Grip +4%", 110, 1.04f, 1.06f, 1f, 1f, -1},
			new object[]{"Rocket Boots\nBoost +20%", 130, 1f, 1f, 1.20f, 1f, -1},
			new object[]{"Golden Sneakers\nSpeed +8%, Boost +8%", 240, 1f, 1.08f, 1.08f, 1f, -1}
		}
	};

	//================================================
	public virtual void Awake(){
		bool isMain = gameObject.name == "_Main";
		_Main other = FindNamedMain();
		
		if (isMain){
			// The game's own copy: kept across loads, and loaded afresh each time the Splash
			// scene starts, which is where the day is checked (the test-day cheat reloads Splash).
			// A copy already kept from an earlier Splash stays; this newer one goes.
			SetClips();
			LoadUser();
			if (other != null) Destroy(gameObject);
			else DontDestroyOnLoad(gameObject);
		}else if (other == null){
			// The Game scene's copy running on its own: the same data, saved the same way, so
			// that a later start from the Splash scene continues what was played here.
			SetClips();
			LoadUser();
		}
	}

	//================================================
	// Another active _Main on an object named "_Main", or null.
	private _Main FindNamedMain(){
		foreach (_Main item in FindObjectsOfType(typeof(_Main))){
			if (item != this && item.gameObject.name == "_Main") return item;
		}
		return null;
	}

	//================================================
	private void SetClips(){
		if (menuMusic != null) menuClip = menuMusic;
		if (raceMusic != null) musicClip = raceMusic;
	}

	//================================================
	// Fills the statics from PlayerPrefs; a first run (no saved team) gets a new team, help,
	// options and difficulty. Then the day: a day other than the saved one clears the challenges
	// and the cash won.
	private static void LoadUser(){
		if (!PlayerPrefs.HasKey("teamName")){
			SetUserDefaults();
			help = new int[]{1, 1, 1, 1, 1, 1, 1, 1, 1, 1};
			options = new int[]{1, 1, 1, 1};
			challenges = new int[]{0, 0, 0, 0};
			difficulty = difficulty2 = 1;
			SaveUser();
			SaveIntArray("help", help);
			SaveIntArray("options", options);
			SaveIntArray("challenges", challenges);
			SaveDifficulty();
		}else{
			teamName = PlayerPrefs.GetString("teamName");
			cash = PlayerPrefs.GetInt("cash");
			cashWon = PlayerPrefs.GetInt("cashWon") == 1;
			catActive = Mathf.Clamp(PlayerPrefs.GetInt("catActive"), 0, 4);
			for (int i = 0; i < 5; i++){
				cats[i] = PlayerPrefs.GetInt("cat" + i, -1);
				catNames[i] = PlayerPrefs.GetString("catName" + i);
				catLives[i] = PlayerPrefs.GetInt("catLives" + i);
			}
			jackets = LoadIntArray("jackets", new int[11]);
			hats = LoadIntArray("hats", new int[11]);
			shoes = LoadIntArray("shoes", new int[11]);
			help = LoadIntArray("help", new int[]{1, 1, 1, 1, 1, 1, 1, 1, 1, 1});
			options = LoadIntArray("options", new int[]{1, 1, 1, 1});
			challenges = LoadIntArray("challenges", new int[]{0, 0, 0, 0});
			difficulty = NearOne(PlayerPrefs.GetFloat("difficulty", 1), .8f, 1.4f);
			difficulty2 = NearOne(PlayerPrefs.GetFloat("difficulty2", 1), .9f, 1.2f);
		}
		
		day = GetDay();
		if (!PlayerPrefs.HasKey("day") || PlayerPrefs.GetInt("day") != day){
			challenges = new int[]{0, 0, 0, 0};
			cashWon = false;
			PlayerPrefs.SetInt("day", day);
			SaveIntArray("challenges", challenges);
			PlayerPrefs.SetInt("cashWon", 0);
		}
		catOfTheDay = Mod(day, catTypes);
		
		// The active slot always holds a cat; a team left empty gets a new one there.
		int firstCat = System.Array.FindIndex(cats, c => c >= 0);
		if (firstCat < 0){
			SetSlot(catActive, Mod(catOfTheDay + 3, catTypes));
			SaveSlot(catActive);
		}else if (cats[catActive] < 0){
			catActive = firstCat;
			PlayerPrefs.SetInt("catActive", catActive);
		}
		CreateSkins();
	}

	//================================================
	// Days since 1 January 2011 (that day is 1), or the day the test-day cheat saved.
	private static int GetDay(){
		if (PlayerPrefs.HasKey("testDay")) return PlayerPrefs.GetInt("testDay");
		return (int)(System.DateTime.Now.Date - firstDay).TotalDays + 1;
	}

	//================================================
	// DATA TABLES
	//================================================
	// A cat type's data: 0 scale, 1 lives (int), 2 speed, 3 acceleration, 4 grip (floats near 1),
	// 5 name. A type outside 0..7 gives scale and factors 1, no lives and no name.
	public virtual object GetCatData(int type, int field){
		object[] row = type >= 0 && type < catTypes ? catData[type] : new object[]{1f, 0, 1f, 1f, 1f, string.Empty};
		return field >= 0 && field < row.Length ? row[field] : null;
	}

	//================================================
	// A clothes item's data: type 0 jacket, 1 hat, 2 shoes; item 1..11; field 0 description,
	// 1 cost (int), 2 grip, 3 speed, 4 boost, 5 jump (factors), 6 weapon protected from (int,
	// -1 none). An unknown item gives no text, no cost, factors 1 and no weapon.
	public virtual object GetClothes(int type, int item, int field){
		object[] row;
		if (type >= 0 && type < 3 && item >= 1 && item <= 11) row = clothesData[type][item - 1];
		else row = new object[]{string.Empty, 0, 1f, 1f, 1f, 1f, -1};
		return field >= 0 && field < row.Length ? row[field] : null;
	}

	//================================================
	// That factor (2 grip, 3 speed, 4 boost, 5 jump) of the item of clothes type (0 jacket,
	// 1 hat, 2 shoes) that the cat in a team slot wears; 1 when it wears none.
	public virtual float GetClothesFactor(int slot, int type, int field){
		int item = SkinValue(slot, type + 1);
		if (item < 0) return 1;
		return System.Convert.ToSingle(GetClothes(type, item + 1, field));
	}

	//================================================
	// THE GAME
	//================================================
	// Called by GameControl.Awake, before it deletes PlayerPrefs "gameMode". The Game scene under
	// the level creator, or started by it for a test (gameMode set), builds the creator's level
	// (PlayerPrefs "creatorDay"); otherwise the day picks the level, wrapped over the levels
	// shipped, from 1.
	public virtual void SetGame(GameControl g){
		game = g;
		if (Application.loadedLevelName != "Game" || PlayerPrefs.HasKey("gameMode")){
			dayActive = System.Math.Max(1, PlayerPrefs.GetInt("creatorDay", 1));
		}else{
			dayActive = Mod(day - 1, levelTotal) + 1;
		}
	}

	//================================================
	public virtual void LoadLevel(string name){
		Application.LoadLevel(name);
	}

	//================================================
	public virtual void StartGame(){
		LoadLevel("Game");
	}

	//================================================
	// A lost life for the cat in a slot. True when the cat has run out and left the team (its
	// slot is emptied), or when the slot is already empty (it ran out during the race).
	public virtual bool LoseLife(int slot){
		if (slot < 0 || slot >= 5) return false;
		if (cats[slot] < 0) return true;
		catLives[slot]--;
		if (catLives[slot] > 0){
			PlayerPrefs.SetInt("catLives" + slot, catLives[slot]);
			return false;
		}
		SetSlot(slot, -1);
		SaveSlot(slot);
		return true;
	}

	//================================================
	// Adds the money hunt's cash, once a day. False when today's cash was already won.
	public virtual bool WinCash(int amount){
		if (cashWon) return false;
		cashWon = true;
		cash += amount;
		PlayerPrefs.SetInt("cash", cash);
		PlayerPrefs.SetInt("cashWon", 1);
		return true;
	}

	//================================================
	// Marks a challenge beaten today: rank 0 time trial, 1 forward race, 2 reverse race, 3 money
	// hunt. True when this makes all four beaten (not when they already were).
	public virtual bool WinChallenge(int rank){
		if (rank < 0 || rank >= challenges.Length) return false;
		bool before = AllChallengesBeaten();
		challenges[rank] = 1;
		SaveIntArray("challenges", challenges);
		return !before && AllChallengesBeaten();
	}

	//================================================
	private static bool AllChallengesBeaten(){
		foreach (int c in challenges) if (c == 0) return false;
		return true;
	}

	//================================================
	// A win makes the game a little harder, a loss a little easier.
	public virtual void UpdateDifficulty(bool won){
		difficulty = NearOne(difficulty + (won ? .05f : -.05f), .8f, 1.4f);
		difficulty2 = NearOne(difficulty2 + (won ? .025f : -.025f), .9f, 1.2f);
		SaveDifficulty();
	}

	//================================================
	// SAVES
	//================================================
	// Help panel i has been shown.
	public virtual void SaveHelp(int i){
		if (i >= 0 && i < help.Length) help[i] = 0;
		SaveIntArray("help", help);
	}

	//================================================
	public virtual void SaveOptions(){
		SaveIntArray("options", options);
	}

	//================================================
	public virtual void SaveTeamName(string name){
		teamName = name;
		PlayerPrefs.SetString("teamName", teamName);
	}

	//================================================
	public virtual void SaveCatName(int slot, string name){
		if (slot < 0 || slot >= 5) return;
		catNames[slot] = name;
		PlayerPrefs.SetString("catName" + slot, name);
	}

	//================================================
	public virtual void SaveCatActive(int slot){
		catActive = slot;
		PlayerPrefs.SetInt("catActive", catActive);
	}

	//================================================
	// Saves what each team cat wears, as its skin in catSkins says (the dress-up page changes the
	// skin in place). Any negative item (the "hide" choice gives -2) is kept as -1.
	public virtual void SaveClothesFromSkins(){
		for (int i = 0; i < 5; i++){
			Array skin = catSkins[i] as Array;
			if (skin == null) continue;
			for (int j = 1; j <= 3; j++){
				if (System.Convert.ToInt32(skin[j]) < 0) skin[j] = -1;
			}
			SaveSlotClothes(i);
		}
	}

	//================================================
	// Pays cost and sets item index (0..10) of clothes type (0 jackets, 1 hats, 2 shoes) to value
	// (1 owned).
	public virtual void BuyClothes(int cost, int type, int index, int value){
		int[] owned = OwnedClothes(type);
		if (owned == null || index < 0 || index >= owned.Length) return;
		cash -= cost;
		owned[index] = value;
		PlayerPrefs.SetInt("cash", cash);
		SaveOwnedClothes();
	}

	//================================================
	// TEAM
	//================================================
	// The cat of the day joins the team in a slot (replacing any cat there), with its full lives
	// and its outfit, which also goes into the clothes collection.
	public virtual void AddCat(int slot){
		if (slot < 0 || slot >= 5) return;
		SetSlot(slot, catOfTheDay);
		Array daySkin = (Array)catSkins[5];
		Array skin = (Array)catSkins[slot];
		for (int j = 1; j <= 3; j++){
			int item = System.Convert.ToInt32(daySkin[j]);
			skin[j] = item;
			if (item >= 0) OwnedClothes(j - 1)[item] = 1;
		}
		SaveSlot(slot);
		SaveOwnedClothes();
	}

	//================================================
	// With no cat left, a new cat joins in the active slot.
	public virtual void CatRebirth(){
		int slot = catActive >= 0 && catActive < 5 ? catActive : 0;
		SetSlot(slot, Mod(catOfTheDay + 3, catTypes));
		SaveSlot(slot);
		SaveCatActive(slot);
	}

	//================================================
	// Builds catSkins afresh: each team slot from its cat and its saved clothes, and slot 5, the
	// cat of the day.
	public virtual void CreateCatSkins(){
		CreateSkins();
	}

	//================================================
	// A first run's team: one cat, starting cash, no clothes. Help, options, challenges and
	// difficulty are left as they are.
	public virtual void ResetUser(){
		SetUserDefaults();
		SaveUser();
	}

	//================================================
	// Cheat: a cat in every empty slot, each of a type the team does not hold yet where possible.
	public virtual void FillUser(){
		for (int i = 0; i < 5; i++){
			if (cats[i] >= 0) continue;
			int type = 0;
			for (int t = 0; t < catTypes; t++){
				if (System.Array.IndexOf(cats, t) < 0){
					type = t;
					break;
				}
			}
			SetSlot(i, type);
		}
		SaveUser();
	}

	//================================================
	// HELPERS
	//================================================
	private static void SetUserDefaults(){
		teamName = "Crazy Cats";
		cash = 100;
		cashWon = false;
		catActive = 0;
		jackets = new int[11];
		hats = new int[11];
		shoes = new int[11];
		SetSlot(0, 0);
		for (int i = 1; i < 5; i++) SetSlot(i, -1);
	}

	//================================================
	// Puts a new cat of a type (or none, -1) in a slot: the type's name and lives, no clothes.
	private static void SetSlot(int slot, int type){
		cats[slot] = type;
		catNames[slot] = type >= 0 ? (string)catData[type][5] : string.Empty;
		catLives[slot] = type >= 0 ? (int)catData[type][1] : 0;
		if (catSkins == null || catSkins.length < 6) catSkins = NewSkins();
		catSkins[slot] = new Array(type, -1, -1, -1);
	}

	//================================================
	private static void SaveUser(){
		PlayerPrefs.SetString("teamName", teamName);
		PlayerPrefs.SetInt("cash", cash);
		PlayerPrefs.SetInt("cashWon", cashWon ? 1 : 0);
		PlayerPrefs.SetInt("catActive", catActive);
		for (int i = 0; i < 5; i++) SaveSlot(i);
		SaveOwnedClothes();
	}

	//================================================
	private static void SaveSlot(int slot){
		PlayerPrefs.SetInt("cat" + slot, cats[slot]);
		PlayerPrefs.SetString("catName" + slot, catNames[slot]);
		PlayerPrefs.SetInt("catLives" + slot, catLives[slot]);
		SaveSlotClothes(slot);
	}

	//================================================
	private static void SaveSlotClothes(int slot){
		PlayerPrefs.SetInt("catJacket" + slot, SkinValue(slot, 1));
		PlayerPrefs.SetInt("catHat" + slot, SkinValue(slot, 2));
		PlayerPrefs.SetInt("catShoes" + slot, SkinValue(slot, 3));
	}

	//================================================
	private static void SaveOwnedClothes(){
		SaveIntArray("jackets", jackets);
		SaveIntArray("hats", hats);
		SaveIntArray("shoes", shoes);
	}

	//================================================
	private static void SaveDifficulty(){
		PlayerPrefs.SetFloat("difficulty", difficulty);
		PlayerPrefs.SetFloat("difficulty2", difficulty2);
	}

	//================================================
	private static int[] OwnedClothes(int type){
		return type == 0 ? jackets : type == 1 ? hats : type == 2 ? shoes : null;
	}

	//================================================
	// Entry j of a slot's skin as an int, -1 when there is none.
	private static int SkinValue(int slot, int j){
		Array skin = catSkins == null ? null : catSkins[slot] as Array;
		if (skin == null || skin[j] == null) return -1;
		int v = System.Convert.ToInt32(skin[j]);
		return v < 0 ? -1 : v;
	}

	//================================================
	// Team slots from cats and the saved clothes (none for an empty slot), then the cat of the
	// day, dressed from the day. Entries that are Arrays already are filled in place, so pages
	// holding a skin keep seeing the live one.
	private static void CreateSkins(){
		if (catSkins == null || catSkins.length < 6) catSkins = NewSkins();
		for (int i = 0; i < 5; i++){
			int type = cats[i];
			if (type >= 0) SetSkin(i, type, ClothesPref("catJacket" + i), ClothesPref("catHat" + i), ClothesPref("catShoes" + i));
			else SetSkin(i, -1, -1, -1, -1);
		}
		SetSkin(5, catOfTheDay, Mod(day * 7 + 3, 12) - 1, Mod(day * 5 + 1, 12) - 1, Mod(day * 11 + 5, 12) - 1);
	}

	//================================================
	private static int ClothesPref(string key){
		int v = PlayerPrefs.GetInt(key, -1);
		return v >= 0 && v < 11 ? v : -1;
	}

	//================================================
	private static void SetSkin(int i, int type, int jacket, int hat, int shoe){
		Array skin = catSkins[i] as Array;
		if (skin == null){
			catSkins[i] = new Array(type, jacket, hat, shoe);
			return;
		}
		skin.length = 4;
		skin[0] = type;
		skin[1] = jacket;
		skin[2] = hat;
		skin[3] = shoe;
	}

	//================================================
	private static Array NewSkins(){
		Array skins = new Array();
		for (int i = 0; i < 6; i++) skins.Push(new Array(-1, -1, -1, -1));
		((Array)skins[0])[0] = 0;
		return skins;
	}

	//================================================
	private static void SaveIntArray(string key, int[] values){
		string text = string.Empty;
		for (int i = 0; i < values.Length; i++){
			if (i > 0) text += ",";
			text += values[i].ToString();
		}
		PlayerPrefs.SetString(key, text);
	}

	//================================================
	// The saved comma-separated ints over the defaults; missing or unreadable entries keep theirs.
	private static int[] LoadIntArray(string key, int[] defaults){
		if (!PlayerPrefs.HasKey(key)) return defaults;
		string[] parts = PlayerPrefs.GetString(key).Split(',');
		for (int i = 0; i < defaults.Length && i < parts.Length; i++){
			int v;
			if (System.Int32.TryParse(parts[i], out v)) defaults[i] = v;
		}
		return defaults;
	}

	//================================================
	private static float NearOne(float value, float min, float max){
		if (float.IsNaN(value) || value <= 0) return 1;
		return Mathf.Clamp(value, min, max);
	}

	//================================================
	private static int Mod(int a, int n){
		return ((a % n) + n) % n;
	}
}
