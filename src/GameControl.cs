/*
 * Runs one race session in a Unity scene. Awake collects the scene's player, HUD, menu, cameras
 * and audio sources, and can start a test level from a stored preference. Track data arrives
 * through SetStart, SetCheckpoints, SetTrackpoints, SetMoney and SetForwardReverse before
 * StartGame uses it. A round goes through StartGame, then StartCountdown one second later, then
 * StartRace, and ends in GameOver, which scores the result by game mode. Calls share the start
 * pose, whether the track arrays are currently reversed, a pool of five opponents, the weapon list
 * and the music volume used by pause and fade.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable] public class GameControl : MonoBehaviour {
	
	public GameMode gameModeTest = GameMode.Race;
	/// <summary>
	/// When zero or more, SetupWeapon spawns this weapon index instead of a random one.
	/// </summary>
	public int weaponTest = -1;

	public OpponentControl opponentPrefab;
	public Texture2D[] catSkins;
	
	public Texture2D[] hatSkins;
	public Texture2D[] jacketSkins;
	public Texture2D[] shoeSkins;
	public Texture2D blank;

	private _Main main;
	private CatControl player;
	private GameHUD hud;
	private CameraControl cam;
	private CatCamera catcam;
	private MenuGUI menu;

	public bool disableHelp = false;
	
	private bool paused;
	
	// TRACK
	private Array checkpointArray;
	private Array trackArray;
	
	/// <summary>
	/// Holds four entries once SetStart runs: forward position, forward rotation, reverse position,
	/// reverse rotation.
	/// </summary>
	private Array startArray;
	private Vector3 startPos;
	private Quaternion startRot;
	private Array forwardArray;
	private Array reverseArray;
	private Array moneyArray;
	/// <summary>
	/// Records which way trackArray and checkpointArray currently run, so UpdateForwardReverse
	/// flips them only when the mode needs the other direction.
	/// </summary>
	private bool trackReversed;
	
	//GAME
	private int lapTime;
	private int lapTotal;
	/// <summary>
	/// Starts at 1 in StartRace and goes up by one for each opponent that finishes while raceActive
	/// is set.
	/// </summary>
	private int finalRacePosition;
	private bool raceActive;
	
	public WeaponControl[] weapons;
	private Array weaponArray;
	/// <summary>
	/// Non-zero while a cat camera shot is running; SetCatCam refuses new shots until ClearCatCam
	/// resets it.
	/// </summary>
	private int weaponCamMode;
	public Transform laser;
	public Transform firecrackerSparks;
	public BallWeapon ballProjectile;
	public HologramWeapon hologramDisc;
	
	//OPPONENTS
	private Array opponents;
	private int opponentTotal;
	
	//SOUND
	private AudioSource musicSource;
	private AudioSource sfxSource;
	public AudioClip[] sfxClips;
	/// <summary>
	/// Static, so it can be read without a reference to this component; ChangeOption(1) keeps it in
	/// step with _Main.options[1].
	/// </summary>
	public static bool sfxOn = true;
	/// <summary>
	/// Base music level, 0.6 when music is on. Pause scales it by _Main.options[0], and
	/// FadeMusicOut lowers it step by step.
	/// </summary>
	private float musicVol;
	
	//LEVEL CREATOR
	private LevelBuilder levelBuilder;
	private LevelCreator levelCreator;
	private bool creator;
	
	//CHEATS
	private bool cheatEasyWin;
	
	//GENERAL
	private GameMode gameMode;
	
	//================================================
	public virtual _Main GetMain(){
		// Returns the first object actually named "_Main". If none has that name, it returns the
		// last one found, or null when there are none.
		_Main main = null;
		Object[] mains = FindObjectsOfType(typeof(_Main));
		
		foreach (_Main item in mains){
			main = item;
			if (item.gameObject.name == "_Main") return main;
		}
		return main;
	}
	
	//================================================	
	public virtual void Awake () {
		
		// Main must be found before the test-level block, which relies on the scene references
		// gathered here.
		main = GetMain();
		main.SetGame(this);
		
		player = (CatControl)FindObjectOfType(typeof(CatControl));
		hud = (GameHUD)FindObjectOfType(typeof(GameHUD));
		menu = (MenuGUI)FindObjectOfType(typeof(MenuGUI));
		cam = (CameraControl)FindObjectOfType(typeof(CameraControl));
		catcam = (CatCamera)FindObjectOfType(typeof(CatCamera));
		musicSource = (AudioSource)GameObject.Find("Music").GetComponent(typeof(AudioSource));
		sfxSource = (AudioSource)GameObject.Find("SFX").GetComponent(typeof(AudioSource));
		
		
		musicVol = 0;
		
		opponents = new Array();
		opponentTotal = 0;
		paused = false;
		
		//TEST SPECIAL LEVEL
		
		if (PlayerPrefs.HasKey("gameMode")){
			// The key is deleted right after it is read, so the test level starts only on the load
			// that finds it. The game then starts one second later.
			string testMode = PlayerPrefs.GetString("gameMode");
			print("TEST LEVEL: " + testMode);
			if (testMode == "TimeTrial") SetGameMode(GameMode.TimeTrial);
			else if (testMode == "Race") SetGameMode(GameMode.Race);
			else if (testMode == "RaceReverse") SetGameMode(GameMode.RaceReverse);
			else if (testMode == "TestAI") SetGameMode(GameMode.TestAI);
			else if (testMode == "TestAIReverse") SetGameMode(GameMode.TestAIReverse);
			else if (testMode == "Money") SetGameMode(GameMode.Money);
			PlayerPrefs.DeleteKey("gameMode");
			menu.ClearMenu();
			menu.SetLevelTest(true);
			player.SetSkin(new Array(1, -1, -1, -1));
			player.SetFactors(0);
			Invoke("StartGame", 1);
			AudioListener.volume = 1;
		}
		// Zeroes the help entries from index 4 upward and leaves indices 0 to 3 as they are.
		if (disableHelp) for (int i = 4; i < _Main.help.Length; i++) _Main.help[i] = 0;
	}
	
	//================================================
	public virtual void Start () {
		// Any scene not named "Game" counts as the level creator.
		creator = Application.loadedLevelName != "Game";
		// If image effects are switched on but the hardware lacks support, the option is turned
		// off and the camera is updated.
		if (!SystemInfo.supportsImageEffects && _Main.options[3] == 1){
			_Main.options[3] = 0;
			ChangeOption(3);
			cam.SetImageEffects(false);
		}
	}
	
	//================================================
	public virtual void Update () {
	
	}
	
	//================================================
	public virtual void StartTrackCreation(){
		FadeIn();
		player.StartTrackCreation();
	}
	
	//================================================
	public virtual void SetGameMode(GameMode gm){
		print("------setGameMode: "+gm);
		gameMode = gm;
		// Defaults to one lap and no opponents, which covers TimeTrial and Money. Race modes get 3
		// laps and 5 opponents; TestAI modes get 1 lap and 5 opponents.
		lapTotal = 1;
		opponentTotal = 0;
		if (gameMode == GameMode.Race || gameMode == GameMode.RaceReverse){
			lapTotal = 3;
			opponentTotal = 5;
		}else if (gameMode == GameMode.TestAI || gameMode == GameMode.TestAIReverse){
			lapTotal = 1;
			opponentTotal = 5;
		}
		player.SetLapTotal(lapTotal);
		player.SetGameMode(gameMode);
	}
	
	//================================================
	public virtual void SetupGame(){	
		CreateOpponents();
		// Applies every option index in order, so music, sound, quality and image effects match
		// the stored settings.
		for (int i = 0; i < _Main.options.Length; i++) ChangeOption(i);
		hud.SetFade(-1);
	}
	
	//================================================
	public virtual void StartGame(){
		cam.SetMode(0);
		hud.SetPage(0);
		// Must run before SetPosition, because reversing the track swaps startPos and startRot to
		// the reverse pair.
		UpdateForwardReverse();
		ResetMoney(gameMode == GameMode.Money);
		player.SetPosition(startPos, startRot);
		player.ResetGame();
		ResetOpponents();
		weaponCamMode = 0;
		// Also creates weaponArray, which SetupWeapon reads right after.
		ClearAllWeapons();
		SetLights();
		if (gameMode == GameMode.Race|| gameMode == GameMode.RaceReverse) SetupWeapon(0);
		// The easy-win cheat passes 1 instead of the real money count as the last HUD argument.
		if (cheatEasyWin) hud.SetupRace(gameMode, opponentTotal + 1, trackArray.length, lapTotal, 1);
		else hud.SetupRace(gameMode, opponentTotal + 1, trackArray.length, lapTotal, moneyArray.length);
		Invoke("StartCountdown", 1.0f);
	}
	
	//================================================
	public virtual void StartRestart(){
		Invoke("StartGame", 1.2f);
	}
	
	//================================================
	public virtual void SetCheatEasyWin(){
		cheatEasyWin = true;
	}
	
	//================================================
	public virtual void CreateOpponents(){
		// Always builds five opponents at the start pose, whatever opponentTotal is;
		// ResetOpponents decides how many take part.
		opponents = new Array();
		for (int i = 0; i < 5; i++){
			OpponentControl opp = (OpponentControl)Instantiate(opponentPrefab, startPos, startRot);
			opp.gameObject.name = "Opp"+(i + 1);
			opp.SetIndex(i);
			opponents.Push(opp);
		}
		menu.SetOpponents(opponents);
	}
	
	//================================================
	public virtual void ResetOpponents(){
		if (opponentTotal == 0){
			if (opponents.length > 0){
				foreach (OpponentControl opp in opponents){
					opp.Hide();
				}
			}
		}else{
			if (opponents.length == 0) CreateOpponents();
			for (int i = 0; i < opponentTotal; i++){
				OpponentControl opp = (OpponentControl)opponents[i];
				opp.gameObject.active = true;
				opp.Reset();
				opp.transform.position = startPos;
				opp.transform.rotation = startRot;
				
				// Staggers the opponents in two lanes. Even indices go 0.25 right and odd ones
				// 0.25 left, each half a unit further ahead: i=0 is (.25,.5,1), i=1 is
				// (-.25,.5,1.5), i=2 is (.25,.5,2).
				opp.transform.Translate(-.25f + (1 - i % 2) * .5f, .5f, 1 + i * .5f);
				
				opp.SetTrackpoints(trackArray);
				
				// Higher indices are faster. With a player top speed of 10 and difficulty 1,
				// opponent 0 gets 7 and opponent 4 gets 9.
				float speedMax = player.GetSpeedMax() * .7f + (i * .5f * _Main.difficulty);
				
				// The other three values grow with the index as well, by 0.1, 0.5 and 1.5 per
				// step.
				opp.SetupFactors(speedMax, .1f + i * .1f, 2 + i * .5f, 10 + i * 1.5f);
				opp.SetRaceDirection(gameMode == GameMode.RaceReverse || gameMode == GameMode.TestAIReverse ? 1 : 0);
				opp.SetRaceSkins();
				
				
				// In AI test modes the camera follows opponent 0, the player is disabled and the
				// other opponents are hidden.
				if (gameMode == GameMode.TestAI || gameMode == GameMode.TestAIReverse){
					if (i == 0){
						cam.SetTarget(opp.transform);
						opp.SetTesting(true);
						player.enabled = false;
					}else{
						opp.gameObject.active = false;
						opp.Hide();
					}
				}
			}
		}
	}
	
	//================================================
	public virtual Array GetOpponents(){
		return opponents;
	}
	
	//================================================
	public virtual void RestartGame() {
		player.SetPosition(startPos,startRot);
		Invoke("StartCountdown", 1);
	}
	
	//================================================
	public virtual void StartCountdown() {
		hud.SetPage(1);
		hud.SetHelpOverlay(0);
	}
	
	//================================================
	public virtual void StartRace() {
		player.StartGame();
		if (opponentTotal > 0){
			// Starts every opponent in the pool, not only the first opponentTotal.
			foreach (OpponentControl opp in opponents){
				opp.StartGame();
			}
		}
		StartMusic();
		finalRacePosition = 1;
		raceActive = true;
	}
	
	//================================================
	public virtual void SetHelpPage(int i){}
	
	//================================================
	public virtual void PauseGame(){
		paused = !paused;
		menu.PauseGame();
		hud.SetPaused(paused);
		Time.timeScale = paused ? 0 : 1;
		// Music ignores the listener volume (see StartMusic), so pausing must silence it through
		// its own volume.
		musicSource.volume = _Main.options[0] * (paused ? 0 : musicVol);
		AudioListener.volume = paused ? 0 : 1;
		if (!paused){
			// On resume, effects are muted again if the sound option is off, since
			// AudioListener.volume was just set back to 1.
			player.MuteFx(_Main.options[1] == 0);
			foreach (OpponentControl opp in opponents){
				opp.MuteFx(_Main.options[1] == 0);
			}
		}
		
	}
	
	//================================================
	public virtual void PauseForHelp(){
		// Same toggle as PauseGame, but without opening the pause menu.
		paused = !paused;
		hud.SetPaused(paused);
		Time.timeScale = paused ? 0 : 1;
		musicSource.volume = _Main.options[0] * (paused ? 0 : musicVol);
		AudioListener.volume = paused ? 0 : 1;
		if (!paused){
			player.MuteFx(_Main.options[1] == 0);
			foreach (OpponentControl opp in opponents){
				opp.MuteFx(_Main.options[1] == 0);
			}
		}
	}
	
	//================================================
	public virtual void GameOver(){
		raceActive = false;
		hud.GameOver();
		// Lowers the music every 0.1 s. From 0.6 it takes 24 steps of 0.025, about 2.4 s.
		if (_Main.options[0] == 1) InvokeRepeating("FadeMusicOut", 0, .1f);

		bool won = false;
		int challenge = 0;
		bool money_won = false;
		if (gameMode == GameMode.TimeTrial){
			float sec = hud.GetTimer();
			// Time trial counts as won only while the HUD timer still shows time left.
			if (sec > 0) won = true;
		}else if (gameMode == GameMode.Race|| gameMode == GameMode.RaceReverse){
			hud.SetFinalRacePosition(finalRacePosition);
			if (finalRacePosition == 1) won = true;
			// Challenge ids are 1 for Race, 2 for RaceReverse and 3 for Money. Other modes keep 0.
			challenge = gameMode == GameMode.Race ? 1 : 2;
		}else if (gameMode == GameMode.Money){
			won = hud.CollectedAllMoney();
			challenge = 3;
		} 
		// Having no lives left overrides any win.
		if (player.GetLives() == 0) won = false;
		
		bool did_unlock = false;
		if (won){
			if (gameMode == GameMode.Money){
				// The reward is ten per money pickup on the track: 12 pickups pay 120.
				menu.SetMoneyWon(moneyArray.length * 10);
				money_won = main.WinCash(moneyArray.length * 10);
			}
			did_unlock = main.WinChallenge(challenge);
		}
		menu.StartGameOver(won, did_unlock, money_won);
		// Difficulty is updated after every round, won or lost.
		main.UpdateDifficulty(won);
	}
	
	//================================================
	public virtual void OpenMenu(){
		if (paused){
			paused = !paused;
			// Leaves pause directly without calling PauseGame, so the pause menu is not toggled.
			Time.timeScale = AudioListener.volume = 1;
			hud.SetPaused(paused);
		}
		cam.SetMode(5);
		player.MuteFx(true);
		foreach (OpponentControl opp in opponents){
			opp.MuteFx(true);
		}
		// Runs after the camera switches to mode 5, because SetLights brightens the ambient light
		// in that mode.
		SetLights();
	}
	
	//================================================
	public virtual void OpponentFinish(){
		// Finishes after GameOver has cleared raceActive do not change the player's place.
		if (raceActive) finalRacePosition++;
	}
	
	//================================================
	public virtual void SetGameTimes(int lt, int mt){
		// The first value is scaled by 1.2, then both are divided by _Main.difficulty2 and
		// floored. With difficulty2 of 2, 100 becomes 120 and then 60.
		lt = (int)(lt * 1.2f);
		lt = (int)Mathf.Floor(lt / _Main.difficulty2);
		mt = (int)Mathf.Floor(mt / _Main.difficulty2);
		hud.SetGameTimes(lt, mt);
	}
	
	//================================================
	public virtual void SetStart(Vector3 pos, Quaternion rot){
		// The forward start sits 1.3 units behind pos. The reverse start is turned 180° about the
		// vertical axis and also sits 1.3 units behind, measured along that turned direction.
		startArray = new Array(pos - rot * Vector3.forward * 1.3f, rot);
		Quaternion reverseRot = rot * Quaternion.AngleAxis(180, Vector3.up);
		Vector3 reversePos = pos - reverseRot * Vector3.forward * 1.3f;
		startArray.Push(reversePos);
		startArray.Push(reverseRot);
		startPos = (Vector3)startArray[0];
		startRot = rot;
		// The menu camera is placed 12 units above the forward start.
		cam.SetMenuPos(startPos + Vector3.up * 12);
	}
	
	//================================================
	public virtual void SetCheckpoints(Array arr){
		checkpointArray = arr;
		player.SetCheckpoints(checkpointArray);
	}
	
	//================================================
	public virtual void SetMoney(Array arr){
		moneyArray = arr;
		player.SetMoney(arr);
	}
	
	//================================================
	public virtual void SetTrackpoints(Array arr){
		trackArray = arr;
		player.SetTrackpoints(trackArray);
	}
	
	//================================================
	public virtual void SetForwardReverse(Array fa, Array ra){
		forwardArray = fa;
		reverseArray = ra;
	}
	
	//================================================
	public virtual void UpdateForwardReverse(){
		// rev means the arrays must flip to reach the direction this mode needs. Money, Race,
		// TimeTrial and TestAI need forward, so they flip only when currently reversed. Reverse
		// modes flip when currently forward.
		bool rev = false;
		
		//SET ACTIVE
		if (gameMode == GameMode.Money){
			rev = trackReversed;
			// Money mode shows the decals of both directions, except wall decals.
			foreach (GameObject i in reverseArray) i.active = !IsWallDecal(i.name);
			foreach (GameObject i in forwardArray) i.active = !IsWallDecal(i.name);
		}else if (gameMode == GameMode.Race || gameMode == GameMode.TimeTrial || gameMode == GameMode.TestAI){
			rev = trackReversed;
			foreach (GameObject i in reverseArray) i.active = false;
			foreach (GameObject i in forwardArray) i.active = true;
		}else if (gameMode == GameMode.RaceReverse || gameMode == GameMode.TestAIReverse){
			rev = !trackReversed;
			foreach (GameObject i in reverseArray) i.active = true;
			foreach (GameObject i in forwardArray) i.active = false;
		}
		//REVERSE TRACKS
		
		if (rev){
			trackArray.Reverse();
			// Checkpoint 0, on the start pad, stays first: the others turn round behind it.
			checkpointArray.Push(checkpointArray.Shift());
			// Example: [0,1,2,3] becomes [1,2,3,0] after the shift and push, then [0,3,2,1] after
			// the reverse.
			checkpointArray.Reverse();
			trackReversed = !trackReversed;
			// Picks the reverse start pose (indices 2 and 3) when now reversed, otherwise the
			// forward pose (0 and 1).
			int p = trackReversed ? 2 : 0;
			startPos = (Vector3)startArray[p];
			startRot = (Quaternion)startArray[p + 1];
		}
		player.SetTrackpoints(trackArray);
		player.SetCheckpoints(checkpointArray);
	}
	
	//================================================
	public virtual bool IsWallDecal(string str){
		// Compares only the first seven characters of the object name.
		string prefix = str.Substring(0,7);
		return prefix == "Decal03" || prefix == "Decal04";
	}
	
	//================================================
	public virtual void ResetMoney(bool show){
		// Each money entry is an Array: slot 0 holds the shown flag, slot 2 a component and slot 3
		// a GameObject, all set to the same visibility.
		foreach (Array mon in moneyArray){
			mon[0] = show;
			((Component)mon[2]).gameObject.active = show;
			((GameObject)mon[3]).active = show;
		}
	}
	
	//================================================
	public virtual void SetCatToStart(){
		player.SetPosition(startPos, startRot);
	}

	//================================================
	// SKINS
	//================================================
	public virtual Texture2D GetSkin(int i){
		return catSkins[i];
	}

	//================================================
	public virtual Texture2D GetClothes(int c, int i){
		// A negative i returns the blank texture. Otherwise c selects the set: 0 cat, 1 jacket, 2
		// hat, 3 shoe, anything else null. For example (2,1) gives hatSkins[1].
		return i >= 0 ? c == 0 ? catSkins[i] : c == 1 ? jacketSkins[i] : c == 2 ? hatSkins[i] : c == 3 ? shoeSkins[i] : null : blank;
	}
	
	//================================================
	// WEAPONS
	//================================================
	public virtual void SetupWeapon(int i){
		// Places the pickup half a unit from trackpoint i+4 toward i+5, wrapping around the track.
		// Each trackpoint holds its position in element 0. With 20 points and i=17, it uses points
		// 1 and 2.
		Vector3 pos = Vector3.MoveTowards((Vector3)((IList)trackArray[(i + 4) % trackArray.length])[0], (Vector3)((IList)trackArray[(i + 5) % trackArray.length])[0], .5f);
		pos.y = pos.y + .3f;
		Vector3 dir = Vector3.zero;
		
		// Tries up to five random flat offsets. An offset is kept as soon as a ray finds more than
		// 0.6 units of clear space beyond it; otherwise the last offset tried is used.
		for (int tries = 5; tries > 0; tries--){
			dir = new Vector3(Random.Range(-3f, 3f), 0, Random.Range(-3f, 3f));
			RaycastHit hit;
			if (Physics.Raycast(pos, dir, out hit, 100)){
				if (hit.distance > dir.magnitude + .6f) tries = 0;
			}
		}
		// Without weaponTest the index is 0 to 3, so weapons needs at least four entries.
		int w = Random.Range(0, 4);
		if (weaponTest >= 0) w = weaponTest;
		WeaponControl weapon = (WeaponControl)Instantiate(weapons[w], pos + dir, Quaternion.identity);
		
		weapon.Setup(w, opponents, _Main.difficulty2);
		weapon.SetTrackIndex((i + 4) % trackArray.length);
		// Points the player to a trackpoint 6 to 10 places past i, wrapping around.
		player.SetWeaponTrackPoint((i + 6 + Random.Range(0, 5)) % trackArray.length);
		
		int empty = -1;
		// Destroys any weapon that reports it may be cleared. The last null or cleared slot takes
		// the new weapon; the list grows only when there is none.
		if (weaponArray.length > 0){			
			for (int n = 0; n < weaponArray.length; n++){
				WeaponControl wa = (WeaponControl)weaponArray[n];
				if (wa == null) empty = n;
				else{
					if (wa.IsOkToClear()){
						Destroy(wa.gameObject);
						empty = n;
					}
				}
			}	
		}
		if (empty >= 0) weaponArray[empty] = weapon;
		else weaponArray.Push(weapon);
	}
	
	//================================================
	public virtual void ClearAllWeapons(){
		// Drops each weapon still present before the list is replaced with an empty one.
		if (weaponArray != null){
			foreach (WeaponControl w in weaponArray){
				if (w != null) w.DropWeapon();
			}
		}
		weaponArray = new Array();
	}
	
	//================================================
	public virtual bool SetCatCam(int i, Transform catTarget, Transform weaponTarget){
		if (weaponCamMode > 0) return false;
		/*
		0: None
		1: front zoom
		2: behind zoom
		3: far behind zoom
		4: weapon to self
		
		*/
		Vector3 back = Vector3.zero;
		if (i == 1){
			// Front and weapon shots (modes 1 and 4) clear themselves after 3 seconds; modes 2 and
			// 3 stay until ClearCatCam is called.
			Invoke("ClearCatCam", 3);
			back = catTarget.position + Vector3.up * .5f + catTarget.forward * 1.5f + catTarget.right * -.4f;
		}else if (i == 2){
			back = catTarget.position + Vector3.up * .7f + catTarget.forward * -1 + catTarget.right * .4f;
		}else if (i == 3){
			back = catTarget.position + Vector3.up * .7f + catTarget.forward * -3 + catTarget.right * .4f;
		}else if (i == 4){
			Invoke("ClearCatCam", 3);
			// The camera sits 1.5 units beyond the weapon on the side facing away from the cat,
			// looking back toward it.
			back = weaponTarget.position + Vector3.up * .4f + weaponTarget.right * .2f + (weaponTarget.position - catTarget.position).normalized * 1.5f;
		}
		catcam.SetMode(i, back, catTarget, weaponTarget);
		cam.SetWeaponTV(true);
		weaponCamMode = i;
		return true;
	}
	
	//================================================
	public virtual void ClearCatCam(){
		catcam.SetMode(0, Vector3.zero, null, null);
		cam.SetWeaponTV(false);
		weaponCamMode = 0;
	}
	
	//================================================
	public virtual Transform GetLaser(){
		return laser;
	}
	
	//================================================
	public virtual Transform GetFirecrackerSparks(){
		return firecrackerSparks;
	}
	
	//================================================
	public virtual BallWeapon GetBallProjectile(){
		return ballProjectile;
	}
	
	//================================================
	public virtual HologramWeapon GetHologramDisc(){
		return hologramDisc;
	}
	
	//================================================
	// AUDIO
	//================================================
	public virtual void StartMusic(){	
		// Retries every second until a clip is available. CancelInvoke then drops any pending
		// retry so the music starts only once.
		if (_Main.musicClip == null) Invoke("StartMusic", 1);
		else{
			CancelInvoke("StartMusic");
			musicSource.clip = _Main.musicClip;
			// Makes the music ignore AudioListener.volume, so the listener changes made by pause
			// do not affect it.
			musicSource.ignoreListenerVolume = true;
			musicSource.volume = musicVol = _Main.options[0] == 1 ? .6f : 0;
			musicSource.Play();
		}
	}
	
	//================================================
	public virtual void FadeMusicOut(){
		musicVol -= .025f;
		musicSource.volume = musicVol;
		// Stops the fade once the level is at or below 0.02 and sets it to exactly zero.
		if (musicVol <= .02f){
			musicSource.volume = musicVol = 0;
			CancelInvoke("FadeMusicOut");
		}
	}
	
	//================================================
	public virtual void PlaySFX(int fx, float vol){
		// Uses one shared source, so a new effect cuts off the one that is playing.
		if (_Main.options[1] == 0) return;
		sfxSource.volume = vol;
		sfxSource.clip = sfxClips[fx];
		sfxSource.Play();
	}
	
	//================================================
	// OPTIONS
	//================================================
	public virtual void ChangeOption(int i){
		if (i == 0){
			// Resets the base level to 0.6 whatever the option value. PauseGame then multiplies it
			// by options[0].
			musicVol = .6f;
			menu.SetMusicVol();
		}else if (i == 1){
			GameControl.sfxOn = _Main.options[1] == 1;
		}else if (i == 2){
			// Quality is Good when the option is 1, otherwise Fast. The lights follow because
			// SetLights reads the quality level.
			if (_Main.options[2] == 1) QualitySettings.currentLevel = QualityLevel.Good;
			else QualitySettings.currentLevel = QualityLevel.Fast;
			cam.SetBloom(_Main.options[2]);
			SetLights();
		}else if (i == 3){
			cam.SetImageEffects(_Main.options[3] == 1);
		}
	}
	
	//================================================
	public virtual void SetLights(){
		bool isCatCam = cam.GetMode() == 5;
		// Ambient grey is 0.6 at Good quality or while the camera is in mode 5, otherwise 0.5.
		if (QualitySettings.currentLevel == QualityLevel.Good || isCatCam) RenderSettings.ambientLight = new Color(.6f, .6f, .6f, 1);
		else RenderSettings.ambientLight = new Color(.5f, .5f, .5f, 1);
	}
	
	//================================================
	public virtual void FadeIn(){
		hud.SetFade(-1);
	}
	
	//================================================
	public virtual void FadeOut(){
		hud.SetFade(1);
	}
}
