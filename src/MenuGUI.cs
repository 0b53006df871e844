/*
 * Runs an animated 3D menu for a cat game in Unity, built from child Transforms that slide between
 * a stored "in" and "out" position, with an immediate-mode GUI drawn over them for text. Update
 * advances one shared timer and animates the incoming page and then the outgoing page. MenuControl
 * then reads rollover and touch input and calls SetMenuPage, which records the two pages, sets
 * menuPage to 0 and restarts the timer; SpritesAnim assigns menuPage once the incoming animation
 * reports done. The game flow runs StartMenu, StartGame, StartGameOver, GameOver (result page 12),
 * and PauseGame opens page 11. Nearly all state is shared through parallel arrays indexed by
 * sprite number, which SetupSprites fills in a fixed order, and through static data on _Main.
 */
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class MenuGUI : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Skin assigned to GUI.skin at the start of every OnGUI call; the text styles TextBig,
	/// TextMed, TextHUD, TextSmall and TextBigBox are looked up in it by name.
	/// </summary>
	public UnityEngine.GUISkin guiSkin;
	/// <summary>
	/// SpriteHighlight indexes this array: element 1 is the highlighted look, element 2 the normal
	/// look for sprites 33 and 34, and element 0 the normal look for every other sprite.
	/// </summary>
	public UnityEngine.Material[] guiMaterials;
	/// <summary>
	/// One image per help page; helpPage indexes it, and the help arrows wrap around its length.
	/// </summary>
	public UnityEngine.Texture2D[] helpImages;
	public UnityEngine.Texture2D padlock;
	public UnityEngine.Texture2D tick;
	public UnityEngine.Texture2D clothesHighlight;
	/// <summary>
	/// When set, StartMenu skips the menu and calls StartGame directly.
	/// </summary>
	public bool skip;
	private _Main main;
	private GameControl game;
	private CatControl player;
	private UnityEngine.Camera cam;
	private GameHUD hud;
	private CameraControl mainCam;
	private ClothesGUI clothesGUI;
	/// <summary>
	/// Scale factors from screen pixels to a 480x320 reference space (320x480 when the screen is
	/// portrait); every touch, mouse and button test divides by them.
	/// </summary>
	private float widthF;
	private float heightF;
	private bool iPad;
	/// <summary>
	/// Extra horizontal spread, in local units, that SetupSprites adds to sprite positions on the
	/// two tablet screen widths.
	/// </summary>
	private float xOffset;
	private UnityEngine.Camera menuCam;
	/// <summary>
	/// Page currently accepting input; it stays 0 while a transition runs, and MenuControl ignores
	/// input while it is 0.
	/// </summary>
	private int menuPage;
	/// <summary>
	/// Page numbers being animated in and out by SpritesAnim; each one returns to 0 once its
	/// animation finishes.
	/// </summary>
	private int animIn;
	private int animOut;
	/// <summary>
	/// Direction that SpriteAnim reads: 1 while the incoming page is animated, 0 while the outgoing
	/// page is animated. SpritesAnim sets it before each pass.
	/// </summary>
	private int animType;
	/// <summary>
	/// Touch or held mouse position in reference coordinates for this frame; (-1,-1) when nothing
	/// is pressed.
	/// </summary>
	private UnityEngine.Vector2 touchPos;
	/// <summary>
	/// True once a frame with no press has been seen, so a held press triggers a button only on its
	/// first frame.
	/// </summary>
	private bool newTouch;
	/// <summary>
	/// Seconds since the last SetMenuPage (or cat replacement step); all staggered sprite
	/// animations measure against it.
	/// </summary>
	private float timer;
	/// <summary>
	/// The five arrays below are parallel and indexed by sprite number: the Transform, its
	/// on-screen and off-screen local positions, its slide duration, and its tap area (null for
	/// sprites that are not buttons).
	/// </summary>
	private UnityScript.Lang.Array sprite;
	private UnityScript.Lang.Array inPos;
	private UnityScript.Lang.Array outPos;
	private UnityScript.Lang.Array animLength;
	/// <summary>
	/// Each Rect stores left and top in x and y but the right and bottom edges in width and height,
	/// because GetButtonRect and GetRollOver compare against them as edges. Example:
	/// Rect(60,10,116,60) covers x 60–116 and y 10–60.
	/// </summary>
	private UnityScript.Lang.Array btnRect;
	private UnityEngine.Renderer menuFadeRenderer;
	private float menuFadeMax;
	/// <summary>
	/// Fade direction for MenuFade: multiplies deltaTime, so a positive value raises alpha and a
	/// negative one lowers it; 0 means idle.
	/// </summary>
	private int menuFade;
	/// <summary>
	/// Strip of page buttons (sprites 3–8): 0 hidden, 1 sliding in, 2 shown, 3 sliding out. The
	/// fade bar state below uses the same four values.
	/// </summary>
	private int menuStripState;
	private int fadeBarState;
	/// <summary>
	/// Page numbers on which the fade bar (sprites 1 and 2) is shown; FadeBarOn checks membership.
	/// </summary>
	private UnityScript.Lang.Array fadeBarPages;
	/// <summary>
	/// Maps strip buttons 3–7, in order, to the page each one opens; for example button 4 opens
	/// page 7.
	/// </summary>
	private UnityScript.Lang.Array menuStripPages;
	private bool playerOnMenu;
	private bool catsOnMenu;
	private bool levelTest;
	private UnityScript.Lang.Array spriteMaterials;
	/// <summary>
	/// Strip sprite kept highlighted for the current strip page; MenuControl does not clear this
	/// highlight when the pointer leaves it.
	/// </summary>
	private int menuFocus;
	/// <summary>
	/// Challenge icon sprite (9–12) to unhighlight when a game starts.
	/// </summary>
	private int challengeFocus;
	/// <summary>
	/// Sprite under the pointer on the previous frame, or -1; used to change highlights only when
	/// the rollover changes.
	/// </summary>
	private int spriteRO;
	/// <summary>
	/// Per page, the list of sprite numbers that GetRollOver tests; the list index is the page
	/// number.
	/// </summary>
	private UnityScript.Lang.Array roSprites;
	private UnityEngine.Color colBlue;
	private UnityEngine.Color colRed;
	private UnityEngine.Color colCyan;
	private UnityEngine.Color colGreen;
	private bool paused;
	private bool gameWin;
	private bool allChallengesWin;
	private bool cashWin;
	private bool loseCat;
	private bool lostCatReborn;
	private GameMode gameMode;
	private int gameModeNum;
	private int nextChallengeNum;
	/// <summary>
	/// Indexed by gameModeNum (0–3) together with allGameModesText, so the two arrays must stay in
	/// the same order.
	/// </summary>
	private UnityScript.Lang.Array allGameModes;
	private UnityScript.Lang.Array allGameModesText;
	private int moneyWon;
	private int pausePage;
	private int helpPage;
	private bool movePanel;
	private bool moveClothesTypes;
	private bool moveArrows;
	private bool moveYourCat;
	/// <summary>
	/// Team slot (0–4) of the cat being played or edited; indexes _Main.cats, catNames, catLives,
	/// catSkins and opponents.
	/// </summary>
	private int catChosen;
	/// <summary>
	/// Team slot under the pointer on pages 3 and 13, or -1; MenuControl resets it every frame.
	/// </summary>
	private int catRO;
	private OpponentControl catDressUp;
	private UnityScript.Lang.Array dressUpSkins;
	private UnityScript.Lang.Array opponents;
	private string teamName;
	private string catName;
	/// <summary>
	/// Name editing state: 0 not editing, 1 editing requested by a Rename tap, 2 editing in
	/// progress.
	/// </summary>
	private int focusText;
	private int clothesType;
	private int clothesSelected;
	/// <summary>
	/// Store slot (0–4) drawn with a highlight frame; -1 or any value outside 0–4 draws none.
	/// </summary>
	private int clothesHighlighted;
	private int clothesHighlightedPrev;
	private bool canBuy;
	private UnityEngine.Transform buySprite;
	private string clothesInfo;
	private int clothesCost;
	private string clothesExtraInfo;
	private bool clothesBought;
	private bool showClothesStats;
	private int clothesStatsNum;
	private bool showArrows;
	/// <summary>
	/// Replacement of a team cat on page 13: 0 idle, 1 old cat sliding out, 2 new cat sliding in, 3
	/// done.
	/// </summary>
	private int catReplaceState;
	/// <summary>
	/// Name held before editing starts; restored when editing ends with an empty field.
	/// </summary>
	private string prevName;
	public bool cheatActive;
	private bool showCheat;
	private string cheatDay;
	private UnityEngine.Light menuLight1;
	private UnityEngine.Light menuLight2;
	private UnityEngine.AudioSource musicSource;

	/// <summary>
	/// Builds the animation arrays empty and fills the fixed lookup tables. The arrays fill during
	/// Awake via SetupSprites, and game mode index 0 is the time trial.
	/// </summary>
	public MenuGUI() : base()
	{
		this.sprite = new UnityScript.Lang.Array();
		this.inPos = new UnityScript.Lang.Array();
		this.outPos = new UnityScript.Lang.Array();
		this.animLength = new UnityScript.Lang.Array();
		this.btnRect = new UnityScript.Lang.Array();
		this.fadeBarPages = new UnityScript.Lang.Array(new object[]
		{
			2,
			3,
			4,
			7,
			13
		});
		this.menuStripPages = new UnityScript.Lang.Array(new object[]
		{
			3,
			7,
			4,
			5,
			6
		});
		this.spriteRO = -1;
		this.colBlue = new UnityEngine.Color(0f, 0.27f, 0.47f, 1f);
		this.colRed = new UnityEngine.Color(0.83f, 0.03f, 0.03f, 1f);
		this.colCyan = new UnityEngine.Color(0.57f, 0.83f, 1f, 1f);
		this.colGreen = new UnityEngine.Color(0.16f, 0.5f, 0.16f, 1f);
		this.allGameModes = new UnityScript.Lang.Array(new object[]
		{
			GameMode.TimeTrial,
			GameMode.Race,
			GameMode.RaceReverse,
			GameMode.Money
		});
		this.allGameModesText = new UnityScript.Lang.Array(new object[]
		{
			"time trial",
			"forward race",
			"reverse race",
			"money hunt"
		});
		this.catRO = -1;
		this.cheatDay = "1";
	}

	/// <summary>
	/// Resolves the scene objects the menu drives; the menu camera lives on the parent object and
	/// the music source on the root object, so this component must sit under both.
	/// </summary>
	public virtual void Awake()
	{
		this.useGUILayout = false;
		this.game = (GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl));
		this.main = this.game.GetMain();
		this.player = (CatControl)UnityEngine.Object.FindObjectOfType(typeof(CatControl));
		this.mainCam = (CameraControl)UnityEngine.Object.FindObjectOfType(typeof(CameraControl));
		this.hud = (GameHUD)UnityEngine.Object.FindObjectOfType(typeof(GameHUD));
		this.clothesGUI = (ClothesGUI)UnityEngine.Object.FindObjectOfType(typeof(ClothesGUI));
		this.cam = (UnityEngine.Camera)this.transform.parent.gameObject.GetComponent(typeof(UnityEngine.Camera));
		this.musicSource = (UnityEngine.AudioSource)this.transform.root.gameObject.GetComponent(typeof(UnityEngine.AudioSource));
		// This object's own AudioSource plays button sounds (PlayFX) and ignores the listener
		// volume.
		this.audio.ignoreListenerVolume = true;
		this.menuLight1 = (UnityEngine.Light)this.transform.Find("MenuLight1").gameObject.GetComponent(typeof(UnityEngine.Light));
		this.menuLight2 = (UnityEngine.Light)this.transform.Find("MenuLight2").gameObject.GetComponent(typeof(UnityEngine.Light));
		// Chooses the reference size by orientation. Example: a 960x640 landscape screen gives
		// widthF = 960/480 = 2 and heightF = 640/320 = 2.
		if (UnityEngine.Screen.width > UnityEngine.Screen.height)
		{
			this.widthF = (float)UnityEngine.Screen.width / 480f;
			this.heightF = (float)UnityEngine.Screen.height / 320f;
		}
		else
		{
			this.widthF = (float)UnityEngine.Screen.width / 320f;
			this.heightF = (float)UnityEngine.Screen.height / 480f;
		}
		this.iPad = (UnityEngine.Screen.width == 1024 || UnityEngine.Screen.width == 768);
		this.xOffset = (!this.iPad) ? 0f : 0.07f;
		// SetupSprites must run before ClearMenu, which walks the sprite array to hide every
		// sprite.
		this.SetupSprites();
		this.ClearMenu();
		this.gameModeNum = 0;
		this.gameMode = GameMode.TimeTrial;
		this.challengeFocus = 9;
		// StartMenu runs one second after load, and only in the scene named "Game".
		if (UnityEngine.Application.loadedLevelName == "Game")
		{
			this.Invoke("StartMenu", 1f);
		}
	}

	/// <summary>
	/// Runs in a fixed order each frame: advance the timer, animate in then out, handle input, then
	/// the fade and the strip and bar slides, which all read the same timer.
	/// </summary>
	public virtual void Update()
	{
		// When deltaTime is zero, as while Time.timeScale is 0, the timer still moves by a fixed
		// 0.03 per frame, so menu animations keep running.
		if (!(UnityEngine.Time.deltaTime <= 0f))
		{
			this.timer += UnityEngine.Time.deltaTime;
		}
		else
		{
			this.timer += 0.03f;
		}
		// The incoming page is processed before the outgoing one; page transitions that share
		// sprites depend on this, since the incoming branch waits for the outgoing page to clear
		// animOut.
		this.SpritesAnim(1);
		this.SpritesAnim(0);
		this.MenuControl();
		if (this.menuFade != 0)
		{
			this.MenuFade();
		}
		if (this.menuStripState == 1 || this.menuStripState == 3)
		{
			this.MenuStripAnim();
		}
		if (this.fadeBarState == 1 || this.fadeBarState == 3)
		{
			this.FadeBarAnim();
		}
	}

	/// <summary>
	/// Draws the text, labels, icons and text fields for the current page on top of the 3D sprites;
	/// input on the sprites is handled in MenuControl, not here.
	/// </summary>
	public virtual void OnGUI()
	{
		UnityEngine.GUI.skin = this.guiSkin;
		UnityEngine.GUI.depth = -1;
		// Each style is copied from the skin, so the per-page colour and alignment changes below
		// affect only this call.
		UnityEngine.GUIStyle txtBig = new UnityEngine.GUIStyle(UnityEngine.GUI.skin.GetStyle("TextBig"));
		UnityEngine.GUIStyle txtMed = new UnityEngine.GUIStyle(UnityEngine.GUI.skin.GetStyle("TextMed"));
		UnityEngine.GUIStyle txtHUD = new UnityEngine.GUIStyle(UnityEngine.GUI.skin.GetStyle("TextHUD"));
		UnityEngine.GUIStyle txtSmall = new UnityEngine.GUIStyle(UnityEngine.GUI.skin.GetStyle("TextSmall"));
		UnityEngine.GUIStyle txtStyle = null;
		string txt = null;
		// The active cat's name is shown under the strip only while the strip is fully shown.
		if (this.menuStripState == 2)
		{
			txtSmall.alignment = UnityEngine.TextAnchor.UpperCenter;
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)169, (float)370, (float)150, (float)64), this.catName, txtSmall);
		}
		if (this.showCheat)
		{
			UnityEngine.GUI.SetNextControlName("MyTextField");
			this.cheatDay = UnityEngine.GUI.TextField(new UnityEngine.Rect((float)20, (float)20, (float)30, (float)20), this.cheatDay, 2);
			UnityEngine.GUI.FocusControl("MyTextField");
			if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)60, (float)20, (float)60, (float)20), "Test Day"))
			{
				// Stores the typed day number and reloads from the "Splash" scene.
				UnityEngine.PlayerPrefs.SetInt("testDay", UnityScript.Lang.UnityBuiltins.parseInt(this.cheatDay));
				UnityEngine.Application.LoadLevel("Splash");
			}
			else if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)20, (float)50, (float)100, (float)20), "Reset Team"))
			{
				this.main.ResetUser();
				this.main.CreateCatSkins();
			}
			else if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)20, (float)80, (float)100, (float)20), "Full Team"))
			{
				this.main.FillUser();
				this.main.CreateCatSkins();
			}
			else if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)20, (float)110, (float)100, (float)20), "Easy Win"))
			{
				// Marks the first three challenges beaten and the money hunt unbeaten.
				_Main.challenges = new int[]
				{
					1,
					1,
					1,
					0
				};
				this.game.SetCheatEasyWin();
			}
			else if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)20, (float)140, (float)100, (float)20), "Close"))
			{
				this.showCheat = false;
			}
		}
		// Focus is read after the optional debug field so a later text field can switch its style.
		bool textFocused = UnityEngine.GUI.GetNameOfFocusedControl() == "MyTextField";
		UnityEngine.Event currentEvent = UnityEngine.Event.current;
		// Return ends text editing by giving focus to an invisible zero-size button placed off
		// screen, which takes focus away from the text field.
		if (currentEvent.type == UnityEngine.EventType.KeyDown && currentEvent.keyCode == UnityEngine.KeyCode.Return)
		{
			this.focusText = 0;
			textFocused = false;
			UnityEngine.GUI.SetNextControlName("GUIHack");
			UnityEngine.GUI.Button(new UnityEngine.Rect((float)-10000, (float)-10000, (float)0, (float)0), UnityEngine.GUIContent.none);
			UnityEngine.GUI.FocusControl("GUIHack");
		}
		if (this.menuPage == 2)
		{
			txtMed.alignment = UnityEngine.TextAnchor.UpperCenter;
			txtHUD.normal.textColor = this.colRed;
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)100, (float)4, (float)320, (float)64), "Challenges", txtBig);
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)180, (float)150, (float)320, (float)64), "Select a challenge", txtHUD);
			UnityEngine.Vector2 btnPos = new UnityEngine.Vector2((float)386, (float)24);
			UnityEngine.GUI.Label(new UnityEngine.Rect(btnPos.x, btnPos.y, (float)320, (float)64), "Cat of the Day", txtHUD);
			txtSmall.normal.textColor = UnityEngine.Color.black;
			UnityEngine.GUI.Label(new UnityEngine.Rect(btnPos.x, btnPos.y + (float)24, (float)320, (float)64), "Beat all 4 daily challenges to\nrecruit this cat to your team.", txtSmall);
			// The footer shows either the come-back message when every challenge is beaten, or the
			// unlock hint while help flag 4 equals 1.
			if (this.allChallengesWin)
			{
				txtHUD.alignment = UnityEngine.TextAnchor.UpperCenter;
				txt = "Come back tomorrow for 4 new challenges and a chance to recruit another cat!";
				UnityEngine.GUI.Label(new UnityEngine.Rect((float)0, (float)306, (float)800, (float)64), txt, txtHUD);
			}
			else if (_Main.help[4] == 1)
			{
				txtHUD.alignment = UnityEngine.TextAnchor.UpperCenter;
				txt = "Play the Time Trial first to unlock the races.";
				UnityEngine.GUI.Label(new UnityEngine.Rect((float)0, (float)306, (float)800, (float)64), txt, txtHUD);
			}
			this.DrawCatStats(-1, txtSmall);
			// One status icon per challenge, spaced 113 pixels apart from x=216. The two races get
			// a padlock while challenge 0 is unbeaten, and any beaten challenge gets a tick.
			for (int i = 0; i <= 3; i++)
			{
				UnityEngine.Rect rect = new UnityEngine.Rect((float)(216 + i * 113), (float)245, (float)32, (float)32);
				if ((i == 1 || i == 2) && _Main.challenges[0] == 0)
				{
					UnityEngine.GUI.Label(rect, this.padlock);
				}
				if (_Main.challenges[i] == 1)
				{
					UnityEngine.GUI.Label(rect, this.tick);
				}
			}
		}
		else if (this.menuPage == 3 || this.menuPage == 13)
		{
			// Page 3 edits the team name; page 13 shows it read-only with the replace prompt.
			if (this.menuPage == 3)
			{
				UnityEngine.GUI.SetNextControlName("MyTextField");
				txtStyle = textFocused ? UnityEngine.GUI.skin.GetStyle("TextBigBox") : txtBig;
				// Newlines are stripped before redrawing and input is capped at 16 characters.
				this.teamName = UnityEngine.GUI.TextField(new UnityEngine.Rect((float)100, (float)7, (float)500, (float)64), this.teamName.Replace("\n", string.Empty).Replace("\r", string.Empty), 16, txtStyle);
				// The first frame after a Rename tap focuses the field and clears it, then moves
				// to state 2 so the field is not cleared again.
				if (this.focusText == 1)
				{
					UnityEngine.GUI.FocusControl("MyTextField");
					this.teamName = string.Empty;
					this.focusText = 2;
					textFocused = true;
				}
				// Losing focus by any route ends editing.
				if (!textFocused && this.focusText > 0)
				{
					this.focusText = 0;
				}
				// An empty name left after editing ends reverts to the name held before editing
				// began.
				if (this.focusText == 0 && string.Empty == this.teamName)
				{
					this.teamName = this.prevName;
				}
			}
			else
			{
				UnityEngine.GUI.Label(new UnityEngine.Rect((float)100, (float)7, (float)320, (float)64), this.teamName, txtBig);
				txtMed.normal.textColor = this.colBlue;
				UnityEngine.GUI.Label(new UnityEngine.Rect((float)200, (float)320, (float)400, (float)64), "You have a full team. Please choose a cat to replace.", txtMed);
			}
			txtHUD.alignment = UnityEngine.TextAnchor.UpperCenter;
			txtHUD.normal.textColor = this.colCyan;
			// Draws the five slot names 121 pixels apart; the slot under the pointer is white and
			// the rest cyan.
			for (int j = 0; j <= 4; j++)
			{
				txt = _Main.catNames[j];
				txtHUD.normal.textColor = (this.catRO == j) ? UnityEngine.Color.white : this.colCyan;
				UnityEngine.GUI.Label(new UnityEngine.Rect((float)(110 + j * 121), (float)267, (float)120, (float)64), txt, txtHUD);
			}
			if (this.catRO >= 0)
			{
				this.DrawCatStats(this.catRO, txtSmall);
			}
		}
		else if (this.menuPage == 4)
		{
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)100, (float)7, (float)320, (float)64), "Clothes Store", txtBig);
			txtHUD.normal.textColor = (txtMed.normal.textColor = this.colBlue);
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)500, (float)20, (float)320, (float)64), "BANK: $" + _Main.cash, txtMed);
			txtHUD.alignment = UnityEngine.TextAnchor.UpperLeft;
			this.DrawClothesData(txtHUD);
			// The frame is drawn at 130 + slot*107, so slot 2 sits at x=344; values set by
			// ScrollHighlight outside 0–4 hide it.
			if (this.clothesHighlighted >= 0 && this.clothesHighlighted < 5)
			{
				UnityEngine.GUI.Label(new UnityEngine.Rect((float)(130 + this.clothesHighlighted * 107), (float)171, (float)128, (float)128), this.clothesHighlight);
			}
		}
		else if (this.menuPage == 5)
		{
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)127, (float)7, (float)320, (float)64), "Options", txtBig);
			this.DrawOptions();
		}
		else if (this.menuPage == 6)
		{
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)127, (float)7, (float)320, (float)64), "Help", txtBig);
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)145, (float)57, (float)512, (float)256), this.helpImages[this.helpPage]);
		}
		else if (this.menuPage == 7)
		{
			// Same editing flow as the team name on page 3, with a 12-character limit, applied to
			// the chosen cat's name.
			UnityEngine.GUI.SetNextControlName("MyTextField");
			txtStyle = textFocused ? UnityEngine.GUI.skin.GetStyle("TextBigBox") : txtBig;
			this.catName = UnityEngine.GUI.TextField(new UnityEngine.Rect((float)100, (float)7, (float)500, (float)64), this.catName.Replace("\n", string.Empty).Replace("\r", string.Empty), 12, txtStyle);
			if (this.focusText == 1)
			{
				UnityEngine.GUI.FocusControl("MyTextField");
				this.catName = string.Empty;
				this.focusText = 2;
				textFocused = true;
			}
			if (!textFocused && this.focusText > 0)
			{
				this.focusText = 0;
			}
			if (this.focusText == 0 && string.Empty == this.catName)
			{
				this.catName = this.prevName;
			}
			// Slot text with the cat's remaining lives, taken from the same slot that catChosen
			// indexes.
			txt = this.catName + "\nLives: " + _Main.catLives[this.catChosen];
			txtHUD.normal.textColor = this.colCyan;
			txtHUD.alignment = UnityEngine.TextAnchor.UpperCenter;
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)500, (float)265, (float)200, (float)64), txt, txtHUD);
			// MenuControl sets showClothesStats each frame while the pointer is over a clothing
			// slot.
			if (this.showClothesStats)
			{
				txtHUD.normal.textColor = this.colGreen;
				this.DrawClothesData(txtHUD);
			}
		}
		else if (this.menuPage == 11)
		{
			// The pause page has three subpages: 0 the pause message, 1 options, 2 help.
			if (this.pausePage == 0)
			{
				UnityEngine.GUI.Label(new UnityEngine.Rect((float)150, (float)70, (float)320, (float)64), "Game Paused", txtBig);
				txtMed.normal.textColor = this.colGreen;
				UnityEngine.GUI.Label(new UnityEngine.Rect((float)250, (float)180, (float)320, (float)64), "Choose from below...", txtMed);
			}
			else if (this.pausePage == 1)
			{
				UnityEngine.GUI.Label(new UnityEngine.Rect((float)127, (float)7, (float)320, (float)64), "Options", txtBig);
				this.DrawOptions();
			}
			else if (this.pausePage == 2)
			{
				UnityEngine.GUI.Label(new UnityEngine.Rect((float)127, (float)7, (float)320, (float)64), "Help", txtBig);
				UnityEngine.GUI.Label(new UnityEngine.Rect((float)145, (float)57, (float)512, (float)256), this.helpImages[this.helpPage]);
			}
		}
		else if (this.menuPage == 12)
		{
			// Result page. The headline and message are chosen in priority order: a lost cat, then
			// all challenges beaten, then the per-mode result of the game just played.
			txt = null;
			string msgTxt = null;
			string extraTxt = string.Empty;
			if (this.loseCat)
			{
				txt = "CAT LOST";
				txtMed.normal.textColor = this.colRed;
				msgTxt = "Bad luck! This cat is out of lives, and off your team!";
				if (this.lostCatReborn)
				{
					msgTxt = "Bad luck. You lost your only cat so you've been given a new one!";
				}
			}
			else if (this.allChallengesWin)
			{
				txt = "CHALLENGES COMPLETED";
				txtMed.normal.textColor = this.colGreen;
				msgTxt = "\n\nWell done... you can now\nenlist this cat into your team!";
				extraTxt = "Come back tomorrow for 4 new challenges\nand a chance to recruit another cat!";
				this.DrawCatStats(-1, txtSmall);
			}
			else
			{
				if (this.gameModeNum == 0)
				{
					txt = "TIME LEFT: " + Utility.TimeToString(this.hud.GetTimer());
				}
				else if (this.gameModeNum == 1 || this.gameModeNum == 2)
				{
					txt = "POSITION: " + Utility.NumberToOrder(this.hud.GetFinalRacePosition());
				}
				else if (this.gameModeNum == 3)
				{
					txt = "COLLECTED: " + this.hud.GetMoneyCollected();
				}
				if (this.gameWin)
				{
					txtMed.normal.textColor = this.colGreen;
					if (this.gameModeNum == 0)
					{
						msgTxt = "Well done... you've achieved the qualifying time and can now take on the races!";
					}
					else if (this.gameModeNum == 3 && this.cashWin)
					{
						msgTxt = "Good hunting! You've earned $" + this.moneyWon + " which you can spend in the clothes store";
					}
					else if (this.gameModeNum == 3 && !this.cashWin)
					{
						msgTxt = "Good hunting... but you've already won as much money as you can today!";
					}
					else
					{
						msgTxt = "Great racing!";
					}
					txtHUD.alignment = UnityEngine.TextAnchor.UpperCenter;
					txtHUD.normal.textColor = this.colGreen;
					// nextChallengeNum was set in StartGameOver and names the mode that the
					// next-challenge button will start.
					string modeTxt = (string)this.allGameModesText[this.nextChallengeNum];
					UnityEngine.GUI.Label(new UnityEngine.Rect((float)350, (float)350, (float)480, (float)64), modeTxt, txtHUD);
				}
				else
				{
					txtMed.normal.textColor = this.colRed;
					if (this.gameModeNum == 0)
					{
						msgTxt = "Bad luck... just a bit more speed needed to qualify for the races.";
					}
					else if (this.gameModeNum == 3)
					{
						msgTxt = "Unlucky! Just a few more money icons to find out there.";
					}
					else
					{
						msgTxt = "Beaten! Use the weapons to gain an advantage in the races.";
					}
				}
			}
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)160, (float)80, (float)480, (float)64), txt, txtBig);
			// The extra text is non-empty only in the all-challenges case, which moves the message
			// up to make room for it.
			if (string.Empty != extraTxt)
			{
				UnityEngine.GUI.Label(new UnityEngine.Rect((float)160, (float)130, (float)480, (float)64), msgTxt, txtMed);
				txtHUD.normal.textColor = this.colRed;
				UnityEngine.GUI.Label(new UnityEngine.Rect((float)160, (float)250, (float)480, (float)64), extraTxt, txtHUD);
			}
			else
			{
				UnityEngine.GUI.Label(new UnityEngine.Rect((float)160, (float)150, (float)480, (float)64), msgTxt, txtMed);
			}
		}
	}

	/// <summary>
	/// While set, StartMenu returns at once and no menu appears.
	/// </summary>
	public virtual void SetLevelTest(bool t)
	{
		this.levelTest = t;
	}

	/// <summary>
	/// Opens the main menu on the active team cat. Page 1 animates in with nothing animating out,
	/// and the player model is placed on sprite 13 wearing the skin stored at index 5 of catSkins,
	/// outside the team slots 0–4.
	/// </summary>
	public virtual void StartMenu()
	{
		if (this.levelTest)
		{
			return;
		}
		if (this.skip)
		{
			this.StartGame();
		}
		else
		{
			this.catChosen = _Main.catActive;
			this.catName = _Main.catNames[this.catChosen];
			this.ActivateMenu();
			this.SetMenuPage(0, 1);
			this.StartMusic();
			this.player.SetInMenu(true, (UnityEngine.Transform)this.sprite[13]);
			// Entries of catSkins are coerced to a UnityScript Array when they are stored as
			// another type; the same pattern recurs wherever skins are read.
			object skins = _Main.catSkins[5];
			if (!(skins is UnityScript.Lang.Array))
			{
				skins = RuntimeServices.Coerce(skins, typeof(UnityScript.Lang.Array));
			}
			this.player.SetSkin((UnityScript.Lang.Array)skins);
			this.playerOnMenu = true;
		}
	}

	/// <summary>
	/// Hands control from the menu to the game. It unhighlights the chosen challenge, turns off the
	/// menu camera and lights, and returns the player and menu cats to the game. It then clears the
	/// previous result flags and starts the mode at gameModeNum.
	/// </summary>
	public virtual void StartGame()
	{
		this.SpriteHighlight(this.challengeFocus, false);
		this.cam.enabled = false;
		this.menuLight1.enabled = false;
		this.menuLight2.enabled = false;
		// The player is given the chosen team cat's skin, replacing the menu skin set in StartMenu
		// or SetMenuPage.
		if (this.playerOnMenu)
		{
			this.player.SetInMenu(false, (UnityEngine.Transform)this.sprite[13]);
			object skins = _Main.catSkins[this.catChosen];
			if (!(skins is UnityScript.Lang.Array))
			{
				skins = RuntimeServices.Coerce(skins, typeof(UnityScript.Lang.Array));
			}
			this.player.SetSkin((UnityScript.Lang.Array)skins);
			this.playerOnMenu = false;
		}
		if (this.catsOnMenu)
		{
			// The five team cats shown on sprites 21–25 are released from the menu.
			for (int i = 0; i <= 4; i++)
			{
				OpponentControl oc = (OpponentControl)this.opponents[i];
				oc.SetInMenu(false, (UnityEngine.Transform)this.sprite[i + 21]);
			}
			this.catsOnMenu = false;
		}
		this.gameWin = (this.allChallengesWin = (this.cashWin = (this.paused = false)));
		this.moneyWon = 0;
		this.player.SetFactors(this.catChosen);
		this.game.SetGameMode((GameMode)this.allGameModes[this.gameModeNum]);
		this.game.StartGame();
		this.FadeMusicOut();
	}

	/// <summary>
	/// Records the result and prepares the data the result page shows. A win picks the next
	/// challenge to offer; a loss costs the chosen cat a life. GameOver then runs two seconds
	/// later.
	/// </summary>
	public virtual void StartGameOver(bool win, bool winAll, bool winCash)
	{
		this.gameWin = win;
		this.allChallengesWin = winAll;
		this.cashWin = winCash;
		this.loseCat = (this.lostCatReborn = false);
		if (this.gameWin)
		{
			bool found = false;
			for (int i = 1; i <= 4; i++)
			{
				// Finds the next unbeaten challenge after the one just played, wrapping with % 4.
				// Races are skipped while the time trial is unbeaten. Example: mode 3 was won and
				// challenges {1,0,1,1} give challengeNum 0 (skipped), then 1, so the next is 1. If every
				// challenge is beaten it falls back to the next mode in order.
				int challengeNum = (this.gameModeNum + i) % 4;
				if (_Main.challenges[challengeNum] == 0)
				{
					if ((challengeNum == 1 || challengeNum == 2) && _Main.challenges[0] == 0)
					{
						continue;
					}
					this.nextChallengeNum = challengeNum;
					found = true;
					break;
				}
			}
			// With every other challenge beaten or locked, the next mode in order is offered, e.g.
			// mode 3 wraps to 0.
			if (!found)
			{
				this.nextChallengeNum = (this.gameModeNum + 1) % 4;
			}
		}
		else
		{
			// LoseLife returns whether the cat is now off the team.
			this.loseCat = this.main.LoseLife(this.catChosen);
		}
		// Looks for the first team slot still filled (cats[a] >= 0). If the chosen slot is now
		// empty it switches to that slot; if none is filled, lostCatReborn stays true and
		// CatRebirth is called. Example: cats {-1,4,-1,-1,-1} with slot 0 chosen gives catChosen =
		// 1.
		if (this.loseCat)
		{
			this.lostCatReborn = true;
			int chosenCat = _Main.cats[this.catChosen];
			for (int a = 0; a < _Main.cats.Length; a++)
			{
				if (_Main.cats[a] >= 0)
				{
					if (chosenCat < 0)
					{
						this.catChosen = a;
					}
					this.lostCatReborn = false;
					break;
				}
			}
			// The new active slot is saved before any rebirth, and the name is read after it, so
			// the label shows the cat now in that slot.
			this.main.SaveCatActive(this.catChosen);
			if (this.lostCatReborn)
			{
				this.main.CatRebirth();
			}
			this.catName = _Main.catNames[this.catChosen];
		}
		this.Invoke("GameOver", 2f);
	}

	/// <summary>
	/// Returns from the game to the result page, which animates in from nothing, and restarts the
	/// menu music.
	/// </summary>
	public virtual void GameOver()
	{
		this.hud.SetPage(-1);
		this.game.OpenMenu();
		this.cam.enabled = true;
		this.menuLight1.enabled = true;
		this.menuLight2.enabled = true;
		this.SetMenuPage(0, 12);
		this.StartMusic();
	}

	/// <summary>
	/// Toggles pause. Pausing shows page 11; unpausing animates the current page out and turns off
	/// the menu camera and lights one second later through ContinueGame.
	/// </summary>
	public virtual void PauseGame()
	{
		this.paused = !this.paused;
		if (this.paused)
		{
			this.ActivateMenu();
			this.SetMenuPage(0, 11);
		}
		else
		{
			this.SetMenuPage(this.menuPage, 0);
			this.Invoke("ContinueGame", 1f);
		}
	}

	/// <summary>
	/// Scheduled by PauseGame when unpausing; turns off the menu camera and lights.
	/// </summary>
	public virtual void ContinueGame()
	{
		this.cam.enabled = false;
		this.menuLight1.enabled = false;
		this.menuLight2.enabled = false;
	}

	/// <summary>
	/// Polls once a second until _Main.menuClip is set, then cancels any pending poll and plays the
	/// clip. Volume is 0.6 when music option 0 is 1, and 0 otherwise.
	/// </summary>
	public virtual void StartMusic()
	{
		if (_Main.menuClip == null)
		{
			this.Invoke("StartMusic", 1f);
		}
		else
		{
			this.CancelInvoke("StartMusic");
			this.musicSource.clip = _Main.menuClip;
			this.musicSource.ignoreListenerVolume = true;
			this.musicSource.volume = (_Main.options[0] != 1) ? 0f : 0.6f;
			this.musicSource.Play();
		}
	}

	public virtual void StopMusic()
	{
		this.musicSource.Stop();
	}

	/// <summary>
	/// Applies the music option to the current volume with the same rule StartMusic uses.
	/// </summary>
	public virtual void SetMusicVol()
	{
		this.musicSource.volume = (_Main.options[0] != 1) ? 0f : 0.6f;
	}

	/// <summary>
	/// Lowers the music by 0.02 every 0.1 seconds and stops it at or below 0.02. Starting from 0.6
	/// that takes about 29 calls, roughly 2.8 seconds.
	/// </summary>
	public virtual void FadeMusicOut()
	{
		this.musicSource.volume = UnityEngine.Mathf.Clamp01(this.musicSource.volume - 0.02f);
		if (this.musicSource.volume <= 0.02f)
		{
			this.musicSource.volume = 0f;
			this.StopMusic();
		}
		else
		{
			this.Invoke("FadeMusicOut", 0.1f);
		}
	}

	/// <summary>
	/// Registers every menu sprite with its in position, out position, slide length and tap area.
	/// The code elsewhere refers to sprites by their order here: 0 logo, 1 bar, 2 fade, 3–8 strip,
	/// 9–12 modes, 13 main cat, 14 panel, 15–19 pause buttons, 20 rename, 21–25 team cats, 26–28
	/// clothing tabs, 29–30 arrows, 31 panel, 32 buy, 33–34 help arrows, then 35–42 result and
	/// pause extras.
	/// </summary>
	public virtual void SetupSprites()
	{
		this.sprite.Push(this.transform.Find("TDCLogo"));
		this.inPos.Push(new UnityEngine.Vector3(0f, -0.035f, 0.223f));
		this.outPos.Push(new UnityEngine.Vector3(1.2f, -0.035f, 0.223f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(null);
		this.sprite.Push(this.transform.Find("Bar"));
		this.inPos.Push(new UnityEngine.Vector3(0f, -0.18f, 0.244f));
		this.outPos.Push(new UnityEngine.Vector3(1.4f, -0.18f, 0.244f));
		this.animLength.Push(0.8f);
		this.btnRect.Push(null);
		this.sprite.Push(this.transform.Find("Fade"));
		this.inPos.Push(new UnityEngine.Vector3(0f, 0.17f, 0.244f));
		this.outPos.Push(new UnityEngine.Vector3(0f, 0.28f, 0.244f));
		this.animLength.Push(0.3f);
		this.btnRect.Push(null);
		this.sprite.Push(this.transform.Find("YourTeam"));
		this.inPos.Push(new UnityEngine.Vector3(0.399f, -0.364f, 0.268f));
		this.outPos.Push(new UnityEngine.Vector3(0.399f, -0.5f, 0.268f));
		this.animLength.Push(0.3f);
		this.btnRect.Push(new UnityEngine.Rect(60f, 10f, 116f, 60f));
		this.sprite.Push(this.transform.Find("YourCat"));
		this.inPos.Push(new UnityEngine.Vector3(0.238f, -0.364f, 0.268f));
		this.outPos.Push(new UnityEngine.Vector3(0.238f, -0.5f, 0.268f));
		this.animLength.Push(0.3f);
		this.btnRect.Push(new UnityEngine.Rect(120f, 10f, 177f, 60f));
		this.sprite.Push(this.transform.Find("Clothing"));
		this.inPos.Push(new UnityEngine.Vector3(0.078f, -0.364f, 0.268f));
		this.outPos.Push(new UnityEngine.Vector3(0.078f, -0.5f, 0.268f));
		this.animLength.Push(0.3f);
		this.btnRect.Push(new UnityEngine.Rect(182f, 10f, 238f, 60f));
		this.sprite.Push(this.transform.Find("Options"));
		this.inPos.Push(new UnityEngine.Vector3(-0.082f, -0.364f, 0.268f));
		this.outPos.Push(new UnityEngine.Vector3(-0.082f, -0.5f, 0.268f));
		this.animLength.Push(0.3f);
		this.btnRect.Push(new UnityEngine.Rect(244f, 10f, 300f, 60f));
		this.sprite.Push(this.transform.Find("Help"));
		this.inPos.Push(new UnityEngine.Vector3(-0.241f, -0.364f, 0.268f));
		this.outPos.Push(new UnityEngine.Vector3(-0.241f, -0.5f, 0.268f));
		this.animLength.Push(0.3f);
		this.btnRect.Push(new UnityEngine.Rect(305f, 10f, 361f, 60f));
		this.sprite.Push(this.transform.Find("Play"));
		this.inPos.Push(new UnityEngine.Vector3(-0.399f, -0.364f, 0.268f));
		this.outPos.Push(new UnityEngine.Vector3(-0.399f, -0.5f, 0.268f));
		this.animLength.Push(0.3f);
		this.btnRect.Push(new UnityEngine.Rect(365f, 10f, 421f, 60f));
		// The four mode icons share this offset on their in positions; their out positions share x
		// = -0.74 and the offset's y, with no z offset.
		UnityEngine.Vector3 modePos = new UnityEngine.Vector3(-0.15f, -0.2f, 0.041f);
		this.sprite.Push(this.transform.Find("TimeTrial"));
		this.inPos.Push(new UnityEngine.Vector3(0.397f, 0.028f, 0.263f) + modePos);
		this.outPos.Push(new UnityEngine.Vector3(-0.74f, 0.028f + modePos.y, 0.263f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(108f, 80f, 172f, 180f));
		this.sprite.Push(this.transform.Find("ForwardRace"));
		this.inPos.Push(new UnityEngine.Vector3(0.231f, 0.028f, 0.263f) + modePos);
		this.outPos.Push(new UnityEngine.Vector3(-0.74f, 0.028f + modePos.y, 0.263f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(176f, 80f, 240f, 180f));
		this.sprite.Push(this.transform.Find("ReverseRace"));
		this.inPos.Push(new UnityEngine.Vector3(0.063f, 0.028f, 0.263f) + modePos);
		this.outPos.Push(new UnityEngine.Vector3(-0.74f, 0.028f + modePos.y, 0.263f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(244f, 80f, 308f, 180f));
		this.sprite.Push(this.transform.Find("MoneyHunt"));
		this.inPos.Push(new UnityEngine.Vector3(-0.105f, 0.028f, 0.263f) + modePos);
		this.outPos.Push(new UnityEngine.Vector3(-0.74f, 0.028f + modePos.y, 0.263f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(312f, 80f, 376f, 180f));
		this.sprite.Push(this.transform.Find("CatMain"));
		this.inPos.Push(new UnityEngine.Vector3(-0.31f, -0.06f, 0.37f));
		this.outPos.Push(new UnityEngine.Vector3(-0.25f, 0.2f, 0.5f));
		this.animLength.Push(0.9f);
		this.btnRect.Push(null);
		this.sprite.Push(this.transform.Find("Panel02"));
		this.inPos.Push(new UnityEngine.Vector3(0f, -0.08f, 0.257f));
		this.outPos.Push(new UnityEngine.Vector3(1.1f, -0.08f, 0.257f));
		this.animLength.Push(0.4f);
		this.btnRect.Push(null);
		// "Menu" is looked up four times (indices 15, 37, 40 and 42 area); Find returns one child
		// for a name, so these entries move the same Transform with their own positions and tap
		// areas.
		this.sprite.Push(this.transform.Find("Menu"));
		this.inPos.Push(new UnityEngine.Vector3(0.177f, -0.305f, 0.3f));
		this.outPos.Push(new UnityEngine.Vector3(0.177f, -0.47f, 0.3f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(137f, 40f, 200f, 75f));
		this.sprite.Push(this.transform.Find("PlayAgain"));
		this.inPos.Push(new UnityEngine.Vector3(-0.28f, -0.305f, 0.3f));
		this.outPos.Push(new UnityEngine.Vector3(-0.28f, -0.47f, 0.3f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(324f, 40f, 384f, 75f));
		this.sprite.Push(this.transform.Find("Options2"));
		this.inPos.Push(new UnityEngine.Vector3(0f, -0.305f, 0.3f));
		this.outPos.Push(new UnityEngine.Vector3(0f, -0.47f, 0.3f));
		this.animLength.Push(0.4f);
		this.btnRect.Push(new UnityEngine.Rect(209f, 40f, 272f, 75f));
		this.sprite.Push(this.transform.Find("Help2"));
		this.inPos.Push(new UnityEngine.Vector3(-0.18f, -0.305f, 0.3f));
		this.outPos.Push(new UnityEngine.Vector3(-0.18f, -0.47f, 0.3f));
		this.animLength.Push(0.4f);
		this.btnRect.Push(new UnityEngine.Rect(283f, 40f, 345f, 75f));
		this.sprite.Push(this.transform.Find("Continue"));
		this.inPos.Push(new UnityEngine.Vector3(-0.36f, -0.305f, 0.3f));
		this.outPos.Push(new UnityEngine.Vector3(-0.36f, -0.47f, 0.3f));
		this.animLength.Push(0.4f);
		this.btnRect.Push(new UnityEngine.Rect(355f, 40f, 418f, 75f));
		this.sprite.Push(this.transform.Find("Rename"));
		this.inPos.Push(new UnityEngine.Vector3(-0.306f, 0.082f, 0.393f));
		this.outPos.Push(new UnityEngine.Vector3(-0.58f, 0.082f, 0.393f));
		this.animLength.Push(0.4f);
		this.btnRect.Push(new UnityEngine.Rect(365f, 275f, 417f, 315f));
		this.sprite.Push(this.transform.Find("Cat1"));
		this.inPos.Push(new UnityEngine.Vector3(0.26f, -0.18f, 0.4f));
		this.outPos.Push(new UnityEngine.Vector3(0.26f, 0.18f, 0.4f));
		this.animLength.Push(0.6f);
		this.btnRect.Push(new UnityEngine.Rect(70f, 80f, 115f, 250f));
		this.sprite.Push(this.transform.Find("Cat2"));
		this.inPos.Push(new UnityEngine.Vector3(0.15f, -0.18f, 0.4f));
		this.outPos.Push(new UnityEngine.Vector3(0.15f, 0.18f, 0.4f));
		this.animLength.Push(0.6f);
		this.btnRect.Push(new UnityEngine.Rect(150f, 80f, 184f, 250f));
		this.sprite.Push(this.transform.Find("Cat3"));
		this.inPos.Push(new UnityEngine.Vector3(-0.03f, -0.18f, 0.4f));
		this.outPos.Push(new UnityEngine.Vector3(-0.03f, 0.18f, 0.4f));
		this.animLength.Push(0.6f);
		this.btnRect.Push(new UnityEngine.Rect(220f, 80f, 260f, 250f));
		this.sprite.Push(this.transform.Find("Cat4"));
		this.inPos.Push(new UnityEngine.Vector3(-0.17f, -0.18f, 0.4f));
		this.outPos.Push(new UnityEngine.Vector3(-0.17f, 0.18f, 0.4f));
		this.animLength.Push(0.6f);
		this.btnRect.Push(new UnityEngine.Rect(300f, 80f, 330f, 250f));
		this.sprite.Push(this.transform.Find("Cat5"));
		this.inPos.Push(new UnityEngine.Vector3(-0.27f, -0.18f, 0.4f));
		this.outPos.Push(new UnityEngine.Vector3(-0.27f, 0.18f, 0.4f));
		this.animLength.Push(0.6f);
		this.btnRect.Push(new UnityEngine.Rect(365f, 80f, 410f, 250f));
		this.sprite.Push(this.transform.Find("Jackets"));
		this.inPos.Push(new UnityEngine.Vector3(0.397f, 0.032f, 0.257f));
		this.outPos.Push(new UnityEngine.Vector3(0.397f, 0.3f, 0.257f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(61f, 194f, 119f, 272f));
		this.sprite.Push(this.transform.Find("Headgear"));
		this.inPos.Push(new UnityEngine.Vector3(0.229f, 0.032f, 0.257f));
		this.outPos.Push(new UnityEngine.Vector3(0.229f, 0.3f, 0.257f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(125f, 194f, 181f, 272f));
		this.sprite.Push(this.transform.Find("Footwear"));
		this.inPos.Push(new UnityEngine.Vector3(0.062f, 0.032f, 0.257f));
		this.outPos.Push(new UnityEngine.Vector3(0.062f, 0.3f, 0.257f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(188f, 194f, 244f, 272f));
		this.sprite.Push(this.transform.Find("ArrowL"));
		this.inPos.Push(new UnityEngine.Vector3(0.334f, -0.156f, 0.4f));
		this.outPos.Push(new UnityEngine.Vector3(0.54f, -0.156f, 0.4f));
		this.animLength.Push(0.4f);
		this.btnRect.Push(new UnityEngine.Rect(65f, 117f, 80f, 152f));
		this.sprite.Push(this.transform.Find("ArrowR"));
		this.inPos.Push(new UnityEngine.Vector3(-0.108f, -0.156f, 0.4f));
		this.outPos.Push(new UnityEngine.Vector3(-0.54f, -0.156f, 0.4f));
		this.animLength.Push(0.4f);
		this.btnRect.Push(new UnityEngine.Rect(287f, 117f, 302f, 152f));
		this.sprite.Push(this.transform.Find("Panel01"));
		this.inPos.Push(new UnityEngine.Vector3(-0.26f, 0.028f, 0.258f));
		this.outPos.Push(new UnityEngine.Vector3(-0.9f, 0.028f, 0.258f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(null);
		this.sprite.Push(this.transform.Find("Buy"));
		this.inPos.Push(new UnityEngine.Vector3(-0.335f, -0.025f, 0.35f));
		this.outPos.Push(new UnityEngine.Vector3(-0.65f, -0.025f, 0.35f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(365f, 203f, 415f, 230f));
		this.sprite.Push(this.transform.Find("ArrowLB"));
		this.inPos.Push(new UnityEngine.Vector3(0.345f, -0.156f, 0.4f));
		this.outPos.Push(new UnityEngine.Vector3(0.54f, -0.156f, 0.4f));
		this.animLength.Push(0.3f);
		this.btnRect.Push(new UnityEngine.Rect(50f, 110f, 80f, 160f));
		this.sprite.Push(this.transform.Find("ArrowRB"));
		this.inPos.Push(new UnityEngine.Vector3(-0.345f, -0.156f, 0.4f));
		this.outPos.Push(new UnityEngine.Vector3(-0.54f, -0.156f, 0.4f));
		this.animLength.Push(0.3f);
		this.btnRect.Push(new UnityEngine.Rect(400f, 110f, 430f, 160f));
		this.sprite.Push(this.transform.Find("NextChallenge"));
		this.inPos.Push(new UnityEngine.Vector3(-0.28f, -0.305f, 0.3f));
		this.outPos.Push(new UnityEngine.Vector3(-0.28f, -0.47f, 0.3f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(324f, 40f, 384f, 75f));
		this.sprite.Push(this.transform.Find("EnlistCat"));
		this.inPos.Push(new UnityEngine.Vector3(-0.28f, -0.305f, 0.3f));
		this.outPos.Push(new UnityEngine.Vector3(-0.28f, -0.47f, 0.3f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(324f, 40f, 384f, 75f));
		this.sprite.Push(this.transform.Find("Menu"));
		this.inPos.Push(new UnityEngine.Vector3(0f, -0.337f, 0.3f));
		this.outPos.Push(new UnityEngine.Vector3(0f, -0.454f, 0.3f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(209f, 26f, 271f, 56f));
		this.sprite.Push(this.transform.Find("Panel03"));
		this.inPos.Push(new UnityEngine.Vector3(-0.215f, 0.063f, 0.258f));
		this.outPos.Push(new UnityEngine.Vector3(-0.94f, 0.063f, 0.258f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(null);
		this.sprite.Push(this.transform.Find("Restart"));
		this.inPos.Push(new UnityEngine.Vector3(0.36f, -0.305f, 0.3f));
		this.outPos.Push(new UnityEngine.Vector3(0.36f, -0.47f, 0.3f));
		this.animLength.Push(0.4f);
		this.btnRect.Push(new UnityEngine.Rect(63f, 40f, 126f, 75f));
		this.sprite.Push(this.transform.Find("Menu"));
		this.inPos.Push(new UnityEngine.Vector3(0.28f, -0.305f, 0.3f));
		this.outPos.Push(new UnityEngine.Vector3(0.28f, -0.47f, 0.3f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(97f, 40f, 158f, 75f));
		this.sprite.Push(this.transform.Find("NoThanks"));
		this.inPos.Push(new UnityEngine.Vector3(0.28f, -0.305f, 0.3f));
		this.outPos.Push(new UnityEngine.Vector3(0.28f, -0.47f, 0.3f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(97f, 40f, 158f, 75f));
		this.sprite.Push(this.transform.Find("MyTeam"));
		this.inPos.Push(new UnityEngine.Vector3(-0.28f, -0.305f, 0.3f));
		this.outPos.Push(new UnityEngine.Vector3(-0.28f, -0.47f, 0.3f));
		this.animLength.Push(0.5f);
		this.btnRect.Push(new UnityEngine.Rect(324f, 40f, 384f, 75f));
		// The Buy button is moved directly by the store code instead of through the page
		// animation.
		this.buySprite = (UnityEngine.Transform)this.sprite[32];
		this.spriteMaterials = new UnityScript.Lang.Array();
		// One renderer per sprite, at the same index, for SpriteHighlight.
		for (int i = 0; i < this.sprite.length; i++)
		{
			UnityEngine.Transform spr = (UnityEngine.Transform)this.sprite[i];
			UnityEngine.Renderer rend = (UnityEngine.Renderer)spr.gameObject.GetComponent(typeof(UnityEngine.Renderer));
			this.spriteMaterials.Push(rend);
		}
		// Twenty empty rollover lists so any page number below 20 indexes a valid list; pages not
		// filled below have no rollover. Every index listed below has a non-null tap area.
		this.roSprites = new UnityScript.Lang.Array();
		for (int i = 0; i < 20; i++)
		{
			this.roSprites.Push(new UnityScript.Lang.Array());
		}
		this.roSprites[2] = new UnityScript.Lang.Array(new object[]
		{
			9,
			10,
			11,
			12,
			37
		});
		this.roSprites[3] = new UnityScript.Lang.Array(new object[]
		{
			20,
			21,
			22,
			23,
			24,
			25
		});
		this.roSprites[4] = new UnityScript.Lang.Array(new object[]
		{
			26,
			27,
			28,
			29,
			30,
			32
		});
		this.roSprites[6] = new UnityScript.Lang.Array(new object[]
		{
			33,
			34
		});
		this.roSprites[7] = new UnityScript.Lang.Array(new object[]
		{
			20,
			26,
			27,
			28,
			29,
			30
		});
		this.roSprites[11] = new UnityScript.Lang.Array(new object[]
		{
			15,
			17,
			18,
			19,
			39
		});
		this.roSprites[12] = new UnityScript.Lang.Array(new object[]
		{
			16,
			35,
			36,
			40
		});
		this.roSprites[13] = new UnityScript.Lang.Array(new object[]
		{
			21,
			22,
			23,
			24,
			25
		});
		// On tablet widths, each x moves further from centre by xOffset, and x = 0 stays put.
		// Example: -0.399 becomes -0.469 and 0.238 becomes 0.308.
		if (this.iPad)
		{
			for (int i = 0; i < this.inPos.length; i++)
			{
				UnityEngine.Vector3 pos1 = (UnityEngine.Vector3)this.inPos[i];
				UnityEngine.Vector3 pos2 = (UnityEngine.Vector3)this.outPos[i];
				if (pos1.x < 0f)
				{
					pos1.x = pos1.x - this.xOffset;
				}
				else if (pos1.x > 0f)
				{
					pos1.x = pos1.x + this.xOffset;
				}
				if (pos2.x < 0f)
				{
					pos2.x = pos2.x - this.xOffset;
				}
				else if (pos2.x > 0f)
				{
					pos2.x = pos2.x + this.xOffset;
				}
				this.inPos[i] = pos1;
				this.outPos[i] = pos2;
			}
		}
	}

	/// <summary>
	/// Animates the sprites of one page in (at = 1, page animIn) or out (at = 0, page animOut)
	/// against the shared timer. Each SpriteAnim call overwrites done, so the last call in a
	/// branch, usually the one with the longest delay, decides when the page has finished. On
	/// finishing, an incoming page becomes menuPage and runs its setup; an outgoing page clears
	/// animOut.
	/// </summary>
	public virtual void SpritesAnim(int at)
	{
		this.animType = at;
		int anim = (this.animType != 1) ? this.animOut : this.animIn;
		if (anim == 0)
		{
			return;
		}
		bool done = true;
		if (anim == 1)
		{
			done = this.SpriteAnim(0, 0f);
		}
		else if (anim == 2)
		{
			// Sprite 13, the player model placed by StartMenu, slides with the challenge page.
			done = this.SpriteAnim(37, 0f);
			done = this.SpriteAnim(38, 0f);
			for (int i = 9; i <= 12; i++)
			{
				// Staggers the mode icons by 0.1 s. On the way out, 21 - i reverses the order, so
				// i = 9 moves sprite 12 first.
				done = this.SpriteAnim((this.animType == 1) ? i : 21 - i, (i - 9) * 0.1f);
			}
			done = this.SpriteAnim(13, 0f);
		}
		else if (anim == 3)
		{
			// The Rename button and the chosen cat are shared with page 7, so they are left to
			// page 7's own animation when moving between pages 3 and 7.
			if (this.animIn != 7 && this.animOut != 7)
			{
				done = this.SpriteAnim(20, 0f);
			}
			for (int i = 21; i <= 25; i++)
			{
				if ((this.animIn == 7 || this.animOut == 7) && this.catChosen == i - 21)
				{
					continue;
				}
				// When page 13 is leaving for page 3, the team cats stay where they are.
				if (this.animOut == 13)
				{
					continue;
				}
				done = this.SpriteAnim(i, (i - 21) * 0.1f);
			}
			// While page 7 is still leaving, page 3's arrival is held back; it completes on a
			// later frame once page 7's outgoing pass has cleared animOut.
			if (this.animOut == 7)
			{
				done = false;
			}
		}
		else if (anim == 4)
		{
			// Sprite 30 sits at a store-specific spot on page 4 rather than its inPos. Moving
			// between pages 4 and 7 shifts it between that spot and its page-7 position; otherwise
			// it enters or leaves from outPos.
			if (this.animOut == 7)
			{
				done = this.SpriteAnimManual(30, 0f, 0.4f, (UnityEngine.Vector3)this.inPos[30], new UnityEngine.Vector3(-0.34f, -0.156f, 0.4f));
			}
			else if (this.animIn == 4 && this.animOut != 7)
			{
				done = this.SpriteAnimManual(30, 0f, 0.4f, (UnityEngine.Vector3)this.outPos[30], new UnityEngine.Vector3(-0.34f, -0.156f, 0.4f));
			}
			else if (this.animOut == 4 && this.animIn != 7)
			{
				done = this.SpriteAnimManual(30, 0f, 0.4f, new UnityEngine.Vector3(-0.34f, -0.156f, 0.4f), (UnityEngine.Vector3)this.outPos[30]);
			}
			done = this.SpriteAnim(31, 0f);
			if (this.moveClothesTypes)
			{
				done = this.SpriteAnim(29, 0f);
				for (int i = 26; i <= 28; i++)
				{
					// 54 - i reverses the tab order on the way out, so tab 28 moves first.
					done = this.SpriteAnim((this.animType == 1) ? i : 54 - i, (i - 26) * 0.1f);
				}
			}
			// The store page finishes after one second of timer, whatever the individual slides
			// report.
			done = this.timer > 1f;
		}
		else if (anim == 5)
		{
			// movePanel is false when switching directly between options and help, so the shared
			// panel stays in place.
			if (this.movePanel)
			{
				done = this.SpriteAnim(14, 0f);
			}
		}
		else if (anim == 6)
		{
			done = this.SpriteAnim(33, 0f);
			done = this.SpriteAnim(34, 0f);
			if (this.movePanel)
			{
				done = this.SpriteAnim(14, 0f);
			}
		}
		else if (anim == 7)
		{
			if (this.animOut != 3 && this.animIn != 3)
			{
				done = this.SpriteAnim(20, 0f);
			}
			if (this.moveClothesTypes)
			{
				for (int i = 26; i <= 28; i++)
				{
					done = this.SpriteAnim((this.animType == 1) ? i : 54 - i, (i - 26) * 0.1f);
				}
			}
			if (this.moveArrows)
			{
				done = this.SpriteAnim(29, 0f);
				done = this.SpriteAnim(30, 0f);
			}
			// The chosen cat moves over 1.2 s to the dress-up spot (-0.2,-0.19,0.48). Arriving
			// from its team slot, it turns from 180 to 240 degrees over the first second; arriving
			// from elsewhere, it enters from off screen at the left.
			UnityEngine.Transform catSpr = (UnityEngine.Transform)this.sprite[21 + this.catChosen];
			float t = UnityEngine.Mathf.Clamp01(this.timer);
			float start = 180f;
			float end = 240f;
			if (this.animType == 1)
			{
				if (this.moveYourCat)
				{
					done = this.SpriteAnimManual(21 + this.catChosen, 0f, 1.2f, new UnityEngine.Vector3(-1.0456f, -0.23f, 0f), new UnityEngine.Vector3(-0.2f, -0.19f, 0.48f));
				}
				else
				{
					done = this.SpriteAnimManual(21 + this.catChosen, 0f, 1.2f, (UnityEngine.Vector3)this.inPos[21 + this.catChosen], new UnityEngine.Vector3(-0.2f, -0.19f, 0.48f));
					float euY = UnityEngine.Mathf.Lerp(start, end, t);
					UnityEngine.Vector3 eulerAngles = catSpr.eulerAngles;
					eulerAngles.y = euY;
					catSpr.eulerAngles = eulerAngles;
				}
			}
			else if (this.moveYourCat)
			{
				// Leaving for a page other than 3, the cat exits to the right and its turn is
				// reset to 180 once it arrives.
				done = this.SpriteAnimManual(21 + this.catChosen, 0f, 1.2f, new UnityEngine.Vector3(-0.2f, -0.19f, 0.48f), new UnityEngine.Vector3(0.5f, -0.23f, 0.76f));
				if (done)
				{
					UnityEngine.Vector3 eulerAngles = catSpr.eulerAngles;
					eulerAngles.y = start;
					catSpr.eulerAngles = eulerAngles;
				}
			}
			else
			{
				done = this.SpriteAnimManual(21 + this.catChosen, 0f, 1.2f, new UnityEngine.Vector3(-0.2f, -0.19f, 0.48f), (UnityEngine.Vector3)this.inPos[21 + this.catChosen]);
				float euY = UnityEngine.Mathf.Lerp(end, start, t);
				UnityEngine.Vector3 eulerAngles = catSpr.eulerAngles;
				eulerAngles.y = euY;
				catSpr.eulerAngles = eulerAngles;
				// Back in its slot, the cat plays its pose animation, whose name ends in slot+1;
				// slot 2 plays "MenuPose03".
				if (done)
				{
					OpponentControl oc = (OpponentControl)this.opponents[this.catChosen];
					oc.PlayAnim("MenuPose0" + (this.catChosen + 1), 0.5f, 1f);
				}
			}
		}
		else if (anim == 11)
		{
			done = this.SpriteAnim(14, 0f);
			done = this.SpriteAnim(39, 0f);
			done = this.SpriteAnim(15, 0.05f);
			done = this.SpriteAnim(17, 0.1f);
			done = this.SpriteAnim(18, 0.15f);
			done = this.SpriteAnim(19, 0.2f);
		}
		else if (anim == 12)
		{
			done = this.SpriteAnim(14, 0f);
			// Result page: sprite 41 replaces 40 when all challenges are beaten. The action button
			// follows the same priority as its rollover list: enlist, next challenge, my team,
			// otherwise play again.
			done = this.SpriteAnim(!this.allChallengesWin ? 40 : 41, 0f);
			if (this.allChallengesWin)
			{
				done = this.SpriteAnim(36, 0f);
				if (this.animType == 1)
				{
					// Sprite 13 uses a lower resting spot on this page than its inPos.
					done = this.SpriteAnimManual(13, 0f, 1.1f, (UnityEngine.Vector3)this.outPos[13], new UnityEngine.Vector3(-0.31f, -0.2f, 0.37f));
				}
				else
				{
					done = this.SpriteAnimManual(13, 0f, 1.1f, new UnityEngine.Vector3(-0.31f, -0.2f, 0.37f), (UnityEngine.Vector3)this.outPos[13]);
				}
			}
			else if (this.gameWin)
			{
				done = this.SpriteAnim(35, 0f);
			}
			else if (this.loseCat)
			{
				done = this.SpriteAnim(42, 0f);
			}
			else
			{
				done = this.SpriteAnim(16, 0f);
			}
		}
		else if (anim == 13)
		{
			// Leaving page 13 never reports done, so animOut stays 13 until the next SetMenuPage
			// replaces it and the cats stay on screen.
			if (this.animOut != 13)
			{
				for (int i = 21; i <= 25; i++)
				{
					done = this.SpriteAnim(i, (i - 21) * 0.1f);
				}
			}
			else
			{
				done = false;
			}
		}
		else if (anim == 50)
		{
			// Page 50 has no sprites; it only waits 0.7 s.
			done = this.timer > 0.7f;
		}
		if (done)
		{
			if (this.animType == 1)
			{
				this.menuPage = this.animIn;
				this.animIn = 0;
				// The all-won flag is recomputed from the challenge array each time page 2
				// arrives; {1,1,1,0} gives false.
				if (this.menuPage == 2)
				{
					this.allChallengesWin = true;
					foreach (int challenge in _Main.challenges)
					{
						if (challenge == 0)
						{
							this.allChallengesWin = false;
						}
					}
				}
				if (this.menuPage == 3 || this.menuPage == 13)
				{
					this.teamName = _Main.teamName;
				}
				// Entering the store resets the selection to nothing on the jackets tab.
				if (this.menuPage == 4)
				{
					this.clothesType = 0;
					this.clothesSelected = (this.clothesHighlighted = -1);
					this.clothesInfo = "Select an item from below.";
					this.clothesExtraInfo = string.Empty;
					this.clothesCost = -1;
					this.clothesGUI.StartMenu(1);
				}
				if (this.menuPage == 6)
				{
					this.helpPage = 0;
				}
				if (this.menuPage == 7)
				{
					this.catName = _Main.catNames[this.catChosen];
					this.catDressUp = (OpponentControl)this.opponents[this.catChosen];
					object skins = _Main.catSkins[this.catChosen];
					if (!(skins is UnityScript.Lang.Array))
					{
						skins = RuntimeServices.Coerce(skins, typeof(UnityScript.Lang.Array));
					}
					this.dressUpSkins = (UnityScript.Lang.Array)skins;
					this.clothesType = 0;
					this.clothesGUI.StartMenu(0);
				}
				// The result page's rollover list is rebuilt to hold the back button and whichever
				// action button the page shows.
				if (this.menuPage == 12)
				{
					this.roSprites[12] = new UnityScript.Lang.Array(new object[]
					{
						40,
						16
					});
					if (this.allChallengesWin)
					{
						this.roSprites[12] = new UnityScript.Lang.Array(new object[]
						{
							41,
							36
						});
					}
					else if (this.gameWin)
					{
						this.roSprites[12] = new UnityScript.Lang.Array(new object[]
						{
							40,
							35
						});
					}
					else if (this.loseCat)
					{
						this.roSprites[12] = new UnityScript.Lang.Array(new object[]
						{
							40,
							42
						});
					}
				}
				// Page 50 schedules the game restart and at once animates itself out, so menuPage
				// goes back to 0 in the same call and page 50 never takes input.
				if (this.menuPage == 50)
				{
					this.Invoke("StartGame", 0.8f);
					this.SetMenuPage(this.menuPage, 0);
				}
			}
			else
			{
				this.animOut = 0;
			}
		}
	}

	/// <summary>
	/// Slides one sprite between its stored positions using smoothstep easing, starting delay
	/// seconds after the timer reset, and reports whether it has arrived. Example: len 0.3 and
	/// timer 0.075 give perc 0.25 and val 0.0625*2.5 = 0.15625. Direction follows animType: 1 moves
	/// from out to in.
	/// </summary>
	public virtual bool SpriteAnim(int sp, float delay)
	{
		UnityEngine.Transform spr = (UnityEngine.Transform)this.sprite[sp];
		float len = RuntimeServices.UnboxSingle(this.animLength[sp]);
		UnityEngine.Vector3 pos1 = (UnityEngine.Vector3)this.inPos[sp];
		UnityEngine.Vector3 pos2 = (UnityEngine.Vector3)this.outPos[sp];
		float perc = UnityEngine.Mathf.Clamp01((this.timer - delay) / len);
		float val = UnityEngine.Mathf.Clamp01(perc * perc * (3f - 2f * perc));
		if (this.animType == 1)
		{
			spr.localPosition = UnityEngine.Vector3.Lerp(pos2, pos1, val);
		}
		else
		{
			spr.localPosition = UnityEngine.Vector3.Lerp(pos1, pos2, val);
		}
		return val >= 1f;
	}

	/// <summary>
	/// Same easing as SpriteAnim, but the direction comes from the caller (1 moves in, anything
	/// else moves out), so the strip and fade bar can animate independently of the page direction.
	/// </summary>
	public virtual bool SpriteAnimExtra(int at, int sp, float delay)
	{
		UnityEngine.Transform spr = (UnityEngine.Transform)this.sprite[sp];
		float len = RuntimeServices.UnboxSingle(this.animLength[sp]);
		UnityEngine.Vector3 pos1 = (UnityEngine.Vector3)this.inPos[sp];
		UnityEngine.Vector3 pos2 = (UnityEngine.Vector3)this.outPos[sp];
		float perc = UnityEngine.Mathf.Clamp01((this.timer - delay) / len);
		float val = UnityEngine.Mathf.Clamp01(perc * perc * (3f - 2f * perc));
		if (at == 1)
		{
			spr.localPosition = UnityEngine.Vector3.Lerp(pos2, pos1, val);
		}
		else
		{
			spr.localPosition = UnityEngine.Vector3.Lerp(pos1, pos2, val);
		}
		return val >= 1f;
	}

	/// <summary>
	/// Eases a sprite between two caller-given positions over an explicit duration; it ignores the
	/// stored positions and length.
	/// </summary>
	public virtual bool SpriteAnimManual(int sp, float delay, float duration, UnityEngine.Vector3 pos1, UnityEngine.Vector3 pos2)
	{
		UnityEngine.Transform spr = (UnityEngine.Transform)this.sprite[sp];
		float perc = UnityEngine.Mathf.Clamp01((this.timer - delay) / duration);
		float val = UnityEngine.Mathf.Clamp01(perc * perc * (3f - 2f * perc));
		spr.localPosition = UnityEngine.Vector3.Lerp(pos1, pos2, val);
		return val >= 1f;
	}

	/// <summary>
	/// Swaps the shared material on the sprite's renderer to the highlighted or normal look; the
	/// help arrows 33 and 34 use their own normal material.
	/// </summary>
	public virtual void SpriteHighlight(int sp, bool h)
	{
		UnityEngine.Renderer rend = (UnityEngine.Renderer)this.spriteMaterials[sp];
		if (sp == 33 || sp == 34)
		{
			rend.sharedMaterial = this.guiMaterials[h ? 1 : 2];
		}
		else
		{
			rend.sharedMaterial = this.guiMaterials[h ? 1 : 0];
		}
	}

	/// <summary>
	/// Moves the fade renderer's alpha by deltaTime per second in the menuFade direction, clamped
	/// to [0, menuFadeMax], and stops once either limit is reached.
	/// </summary>
	public virtual void MenuFade()
	{
		float a = UnityEngine.Mathf.Clamp(this.menuFadeRenderer.material.color.a + UnityEngine.Time.deltaTime * this.menuFade, 0f, this.menuFadeMax);
		UnityEngine.Color colFade = this.menuFadeRenderer.material.color;
		colFade.a = a;
		this.menuFadeRenderer.material.color = colFade;
		if (a == 0f || a == this.menuFadeMax)
		{
			this.menuFade = 0;
		}
	}

	/// <summary>
	/// Handles rollover highlights and taps for the current page; it does nothing while a
	/// transition runs. Ends by clearing newTouch, so each press acts only on its first frame.
	/// </summary>
	public virtual void MenuControl()
	{
		if (this.menuPage == 0)
		{
			return;
		}
		this.catRO = -1;
		int r = RuntimeServices.UnboxInt32(this.GetRollOver());
		// Rollover only reacts to a change. The two race icons are ignored while the time trial is
		// unbeaten, so they never highlight.
		if (r != this.spriteRO && !((r == 10 || r == 11) && _Main.challenges[0] == 0))
		{
			// Team cats are not highlighted; hovering over a filled slot only sets catRO for the
			// stats box, and r becomes -1.
			if (r >= 21 && r <= 25)
			{
				if (_Main.cats[r - 21] >= 0)
				{
					this.catRO = r - 21;
				}
				r = -1;
			}
			else
			{
				// The previous highlight is cleared unless it belongs to the current strip page.
				if (this.spriteRO >= 0 && this.spriteRO != this.menuFocus)
				{
					this.SpriteHighlight(this.spriteRO, false);
				}
				if (r >= 0)
				{
					this.SpriteHighlight(r, true);
				}
			}
		}
		this.spriteRO = r;
		if (this.menuPage == 7)
		{
			this.showClothesStats = false;
			UnityEngine.Vector2 mousePos = new UnityEngine.Vector2(UnityEngine.Input.mousePosition.x / this.widthF, UnityEngine.Input.mousePosition.y / this.heightF);
			r = -1;
			for (int i = 0; i < 3; i++)
			{
				// Three dress-up slots, each spanning x 92+64i to 148+64i and y 92 to 168.
				// Example: pointer x = 200 falls in slot 1 (156–212).
				UnityEngine.Rect re = new UnityEngine.Rect((float)(92 + i * 64), (float)92, (float)(148 + i * 64), (float)168);
				if (mousePos.x > re.x && mousePos.x < re.width && mousePos.y > re.y && mousePos.y < re.height)
				{
					r = i;
				}
			}
			if (r >= 0)
			{
				int clothesNum = this.clothesGUI.GetClothes(r);
				if (clothesNum >= 0)
				{
					this.showClothesStats = true;
					this.clothesStatsNum = r;
					this.clothesInfo = (string)this.main.GetClothes(this.clothesType, clothesNum, 0);
				}
			}
		}
		// Cat replacement runs here frame by frame: the old cat slides out, then EnlistCat refills
		// the slot, the timer restarts, the new cat slides in, and page 13 hands over to page 3.
		if (this.catReplaceState == 1)
		{
			bool replaceOutDone = this.SpriteAnimManual(this.catChosen + 21, 0f, 0.4f, (UnityEngine.Vector3)this.inPos[this.catChosen + 21], (UnityEngine.Vector3)this.outPos[this.catChosen + 21]);
			if (replaceOutDone)
			{
				this.EnlistCat(this.catChosen);
				this.catName = _Main.catNames[this.catChosen];
				this.catReplaceState = 2;
				this.timer = 0f;
			}
		}
		else if (this.catReplaceState == 2)
		{
			bool replaceInDone = this.SpriteAnimManual(this.catChosen + 21, 0f, 0.4f, (UnityEngine.Vector3)this.outPos[this.catChosen + 21], (UnityEngine.Vector3)this.inPos[this.catChosen + 21]);
			if (replaceInDone)
			{
				this.catReplaceState = 3;
				this.SetMenuPage(13, 3);
			}
		}
		this.touchPos = this.GetTouch();
		// No press this frame: arm newTouch so the next press counts.
		if (this.touchPos.y < 0f)
		{
			this.newTouch = true;
			return;
		}
		// A tap in the 20x20 corner area at x 0–20, y 300–320 opens the debug panel when
		// cheatActive is set.
		if (this.cheatActive && !this.showCheat && this.GetButtonRect(new UnityEngine.Rect((float)0, (float)300, (float)20, (float)320)))
		{
			this.showCheat = true;
		}
		if (this.menuStripState == 2)
		{
			// Strip buttons 3–7 open their mapped page unless it is already showing.
			for (int i = 0; i < 5; i++)
			{
				int stripPage = RuntimeServices.UnboxInt32(this.menuStripPages[i]);
				if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[i + 3]) && this.menuPage != stripPage && this.newTouch)
				{
					this.SetMenuPage(this.menuPage, stripPage);
					this.PlayFX();
				}
			}
			// The Play button starts the game with the current gameModeNum when already on page 2,
			// and otherwise opens page 2.
			if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[8]) && this.newTouch)
			{
				if (this.menuPage == 2)
				{
					this.Invoke("StartGame", 1.2f);
					this.SetMenuPage(this.menuPage, 0);
				}
				else
				{
					this.SetMenuPage(this.menuPage, 2);
				}
				this.PlayFX();
			}
		}
		if (this.menuPage == 2)
		{
			for (int i = 0; i < 4; i++)
			{
				// Icons 9–12 pick modes 0–3; races stay locked until challenge 0 is beaten.
				if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[i + 9]) && this.newTouch)
				{
					if ((i == 1 || i == 2) && _Main.challenges[0] == 0)
					{
						continue;
					}
					this.gameModeNum = i;
					this.challengeFocus = i + 9;
					this.PlayFX();
					this.Invoke("StartGame", 1.2f);
					this.SetMenuPage(this.menuPage, 0);
				}
			}
			if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[37]))
			{
				this.SetMenuPage(this.menuPage, 1);
				this.PlayFX();
			}
		}
		else if (this.menuPage == 3)
		{
			if (this.newTouch)
			{
				// The Rename button toggles editing and keeps the old name to restore if the field
				// is left empty.
				if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[20]))
				{
					this.focusText = (this.focusText != 0) ? 0 : 1;
					if (this.focusText == 1)
					{
						this.prevName = this.teamName;
					}
					this.PlayFX();
				}
				for (int i = 0; i < 5; i++)
				{
					// Tapping a filled team slot makes it the active cat and opens the dress-up
					// page for it.
					if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[i + 21]) && _Main.cats[i] >= 0)
					{
						this.catChosen = i;
						this.main.SaveCatActive(this.catChosen);
						this.SetMenuPage(3, 7);
						this.PlayFX();
					}
				}
			}
		}
		else if (this.menuPage == 4)
		{
			if (this.newTouch)
			{
				// Slots 0–2 are also tested as clothing tabs; all five are tested as store items.
				for (int i = 0; i < 5; i++)
				{
					if (i < 3 && this.GetButtonRect((UnityEngine.Rect)this.btnRect[i + 26]))
					{
						this.clothesType = i;
						this.clothesSelected = (this.clothesHighlighted = -1);
						this.clothesInfo = "Select an item from below.";
						this.clothesCost = -1;
						this.clothesGUI.SetClothes(i);
						this.PlayFX();
					}
					if (this.GetButtonRect(new UnityEngine.Rect((float)(92 + i * 64), (float)92, (float)(148 + i * 64), (float)168)))
					{
						this.clothesHighlighted = i;
						int clothes = this.clothesGUI.GetClothes(i);
						this.clothesSelected = clothes;
						// GetClothes returns the item's text with field 0 and its cost with field
						// 1.
						this.clothesInfo = (string)this.main.GetClothes(this.clothesType, this.clothesSelected, 0);
						this.clothesCost = RuntimeServices.UnboxInt32(this.main.GetClothes(this.clothesType, this.clothesSelected, 1));
						this.clothesBought = this.GotClothes();
						this.clothesExtraInfo = string.Empty;
						// Buying is offered only when the item is not owned and costs no more than
						// the bank. Example: cost 50 with cash 40 shows "TOO EXPENSIVE" and hides
						// the Buy sprite.
						if (this.clothesBought || this.clothesCost > _Main.cash)
						{
							this.buySprite.localPosition = (UnityEngine.Vector3)this.outPos[32];
							this.canBuy = false;
							if (this.clothesBought)
							{
								this.clothesExtraInfo = "PURCHASED";
							}
							else if (this.clothesCost > _Main.cash)
							{
								this.clothesExtraInfo = "TOO EXPENSIVE";
							}
						}
						else
						{
							this.buySprite.localPosition = (UnityEngine.Vector3)this.inPos[32];
							this.canBuy = true;
						}
						this.PlayFX();
					}
				}
				if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[32]) && this.canBuy)
				{
					this.BuyClothes();
					this.PlayFX();
				}
				if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[29]))
				{
					this.clothesGUI.Scroll(1);
				}
				if (this.GetButtonRect(new UnityEngine.Rect((float)403, (float)117, (float)419, (float)152)))
				{
					this.clothesGUI.Scroll(-1);
				}
			}
		}
		else if (this.menuPage == 6)
		{
			if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[33]) && this.newTouch)
			{
				// Help pages wrap at both ends; with three images, going back from page 0 shows
				// page 2.
				this.helpPage = (this.helpPage == 0) ? this.helpImages.Length - 1 : this.helpPage - 1;
				this.PlayFX();
			}
			if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[34]) && this.newTouch)
			{
				this.helpPage = (this.helpPage != this.helpImages.Length - 1) ? this.helpPage + 1 : 0;
				this.PlayFX();
			}
		}
		else if (this.menuPage == 7)
		{
			if (this.newTouch)
			{
				for (int i = 0; i < 3; i++)
				{
					if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[i + 26]))
					{
						this.clothesType = i;
						this.clothesGUI.SetClothes(i);
						this.PlayFX();
					}
					if (this.GetButtonRect(new UnityEngine.Rect((float)(92 + i * 64), (float)92, (float)(148 + i * 64), (float)168)))
					{
						int wantClothes = this.clothesGUI.GetClothes(i);
						// -2 from GetClothes means the slot has nothing to wear. Otherwise the
						// item goes into skin entry clothesType+1, one less than the slot's item
						// number, is applied to the cat at once and saved.
						if (wantClothes != -2)
						{
							this.dressUpSkins[this.clothesType + 1] = wantClothes - 1;
							this.catDressUp.SetSkin(this.dressUpSkins);
							this.main.SaveClothesFromSkins();
							this.PlayFX();
						}
					}
				}
				// Scrolling on this page also requires the arrows to be shown.
				if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[29]) && this.showArrows)
				{
					this.clothesGUI.Scroll(1);
				}
				if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[30]) && this.showArrows)
				{
					this.clothesGUI.Scroll(-1);
				}
				if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[20]))
				{
					this.focusText = (this.focusText != 0) ? 0 : 1;
					if (this.focusText == 1)
					{
						this.prevName = this.catName;
					}
					this.PlayFX();
				}
			}
		}
		else if (this.menuPage == 11)
		{
			// Pause buttons form an else-if chain, so one tap triggers at most one action. Restart
			// goes through page 50, Menu quits to page 1, and Options and Help switch subpage.
			// Leaving help removes its arrows first.
			if (this.newTouch)
			{
				if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[39]))
				{
					if (this.pausePage == 2)
					{
						this.SetHelpArrows(false);
					}
					this.hud.SetPage(-1);
					this.game.OpenMenu();
					this.player.SetInControl(false);
					this.SetMenuPage(11, 50);
					this.PlayFX();
				}
				else if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[15]))
				{
					if (this.pausePage == 2)
					{
						this.SetHelpArrows(false);
					}
					this.menuLight1.enabled = true;
					this.menuLight2.enabled = true;
					this.hud.SetPage(-1);
					this.hud.GameOver();
					this.game.OpenMenu();
					this.player.SetInControl(false);
					this.SetMenuPage(11, 1);
					this.StartMusic();
					this.PlayFX();
				}
				else if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[17]) && this.pausePage != 1)
				{
					if (this.pausePage == 2)
					{
						this.SetHelpArrows(false);
					}
					this.pausePage = 1;
					this.PlayFX();
				}
				else if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[18]) && this.pausePage != 2)
				{
					this.SetHelpArrows(true);
					this.pausePage = 2;
					this.PlayFX();
				}
				else if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[19]))
				{
					if (this.pausePage == 2)
					{
						this.SetHelpArrows(false);
					}
					this.game.PauseGame();
					this.PlayFX();
				}
				if (this.pausePage == 2)
				{
					if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[33]))
					{
						this.helpPage = (this.helpPage == 0) ? this.helpImages.Length - 1 : this.helpPage - 1;
						this.PlayFX();
					}
					if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[34]))
					{
						this.helpPage = (this.helpPage != this.helpImages.Length - 1) ? this.helpPage + 1 : 0;
						this.PlayFX();
					}
				}
			}
		}
		else if (this.menuPage == 12)
		{
			if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[40]) && this.newTouch)
			{
				this.hud.SetPage(-1);
				this.SetMenuPage(12, 1);
				this.PlayFX();
			}
			else if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[16]) && this.newTouch)
			{
				// The action button's tap area is shared by sprites 16, 35, 36 and 42, so this one
				// test covers whichever is shown, and the result flags decide the action.
				if (this.allChallengesWin)
				{
					this.hud.SetPage(-1);
					// EnlistCat(-1) only looks for a free slot; when one exists the cat is added
					// there and page 3 opens. With a full team, page 13 asks which cat to replace.
					int catHired = this.EnlistCat(-1);
					if (catHired >= 0)
					{
						this.catDressUp = (OpponentControl)this.opponents[catHired];
						this.EnlistCat(catHired);
						this.SetMenuPage(12, 3);
					}
					else
					{
						this.SetMenuPage(12, 13);
					}
				}
				else if (this.gameWin)
				{
					this.gameModeNum = this.nextChallengeNum;
					this.Invoke("StartGame", 0.8f);
					this.SetMenuPage(12, 0);
				}
				else if (this.loseCat)
				{
					this.hud.SetPage(-1);
					this.SetMenuPage(12, 3);
				}
				else
				{
					this.Invoke("StartGame", 0.8f);
					this.SetMenuPage(12, 0);
				}
				this.PlayFX();
			}
		}
		else if (this.menuPage == 13)
		{
			// A replacement can start only when none is running; the slide itself is driven near
			// the top of MenuControl.
			if (this.newTouch && this.catReplaceState == 0)
			{
				for (int i = 0; i < 5; i++)
				{
					if (this.GetButtonRect((UnityEngine.Rect)this.btnRect[i + 21]) && _Main.cats[i] >= 0)
					{
						this.catDressUp = (OpponentControl)this.opponents[i];
						this.catChosen = i;
						this.main.SaveCatActive(this.catChosen);
						this.catReplaceState = 1;
						this.timer = 0f;
						this.PlayFX();
					}
				}
			}
		}
		this.newTouch = false;
	}

	public virtual void SetMenuPage(int @out, int i)
	{
		this.animOut = @out;
		this.animIn = i;
		this.menuPage = 0;
		this.timer = 0f;
		this.focusText = 0;
		this.showCheat = false;
		// The strip is shown for pages 1–10 except 2, and hidden for 0, 2 and pages above 10.
		if (this.animIn > 0 && this.animIn <= 10 && this.animIn != 2 && this.menuStripState == 0)
		{
			this.menuStripState = 1;
		}
		else if ((this.animIn == 0 || this.animIn == 2 || this.animIn > 10) && this.menuStripState == 2)
		{
			this.menuStripState = 3;
		}
		if (this.FadeBarOn(this.animIn) && this.fadeBarState == 0)
		{
			this.fadeBarState = 1;
		}
		else if (!this.FadeBarOn(this.animIn) && this.fadeBarState == 2)
		{
			this.fadeBarState = 3;
		}
		// Strip pages 3–7 highlight their strip button. Example: page 7 is menuStripPages[1], so
		// menuFocus becomes sprite 4.
		if (this.animIn >= 3 && this.animIn <= 7)
		{
			if (this.menuFocus >= 3)
			{
				this.SpriteHighlight(this.menuFocus, false);
			}
			for (int i0 = 0; i0 < 5; i0++)
			{
				if (this.animIn == RuntimeServices.UnboxInt32(this.menuStripPages[i0]))
				{
					this.menuFocus = i0 + 3;
				}
			}
			this.SpriteHighlight(this.menuFocus, true);
		}
		// The player model is placed on sprite 13 for the challenge page and for a result page
		// after winning everything, unless it is already there.
		if (this.animIn == 2 || (this.animIn == 12 && this.allChallengesWin))
		{
			if (!this.playerOnMenu)
			{
				object skins = _Main.catSkins[5];
				if (!(skins is UnityScript.Lang.Array))
				{
					skins = RuntimeServices.Coerce(skins, typeof(UnityScript.Lang.Array));
				}
				this.player.SetSkin((UnityScript.Lang.Array)skins);
				this.player.SetInMenu(true, (UnityEngine.Transform)this.sprite[13]);
				this.playerOnMenu = true;
			}
		}
		else if (this.animIn == 3 || this.animIn == 7 || this.animIn == 13)
		{
			// Pages 3, 7 and 13 place all five team cats on sprites 21–25 with their current
			// skins; opponents must already be set through SetOpponents.
			for (int i0 = 0; i0 < 5; i0++)
			{
				OpponentControl oc = (OpponentControl)this.opponents[i0];
				object skins = _Main.catSkins[i0];
				if (!(skins is UnityScript.Lang.Array))
				{
					skins = RuntimeServices.Coerce(skins, typeof(UnityScript.Lang.Array));
				}
				oc.SetSkin((UnityScript.Lang.Array)skins);
				oc.SetInMenu(true, (UnityEngine.Transform)this.sprite[i0 + 21]);
			}
			this.catsOnMenu = true;
		}
		else if (this.animIn == 11)
		{
			this.pausePage = (this.helpPage = 0);
		}
		if (this.animIn == 1 && this.menuFocus >= 0)
		{
			this.SpriteHighlight(this.menuFocus, false);
		}
		if (this.animIn == 4)
		{
			this.SetClothesArrows(true);
		}
		// Leaving the team page saves the team name, restoring the earlier name if the field was
		// left empty.
		if (this.animOut == 3)
		{
			if (string.Empty == this.teamName)
			{
				this.teamName = this.prevName;
			}
			this.main.SaveTeamName(this.teamName);
		}
		if (this.animOut == 4)
		{
			this.clothesHighlighted = -1;
			this.canBuy = false;
			this.buySprite.localPosition = (UnityEngine.Vector3)this.outPos[32];
			this.clothesGUI.EndMenu();
		}
		// Entering dress-up from anywhere but page 3 first turns the cat to 60 degrees and starts
		// its walk animation.
		if (this.animIn == 7)
		{
			this.moveYourCat = this.animOut != 3;
			if (this.moveYourCat)
			{
				UnityEngine.Transform catSpr = (UnityEngine.Transform)this.sprite[21 + this.catChosen];
				int start = 60;
				UnityEngine.Vector3 eulerAngles = catSpr.localEulerAngles;
				eulerAngles.y = start;
				catSpr.localEulerAngles = eulerAngles;
			}
			this.catDressUp = (OpponentControl)this.opponents[this.catChosen];
			this.catDressUp.PlayAnim("Walk", 0.5f, 1f);
		}
		// Leaving dress-up saves the cat name the same way and closes the clothing list.
		if (this.animOut == 7)
		{
			this.moveYourCat = this.animIn != 3;
			if (string.Empty == this.catName)
			{
				this.catName = this.prevName;
			}
			this.main.SaveCatName(this.catChosen, this.catName);
			this.clothesGUI.EndMenu();
		}
		if (this.animOut == 5 || this.animOut == 11)
		{
			this.main.SaveOptions();
		}
		if (this.animIn == 13)
		{
			this.catReplaceState = 0;
		}
		// Moving from dress-up to the store keeps the clothing tabs and arrows in place, since
		// both pages show them.
		this.moveClothesTypes = true;
		if (this.animOut == 7 && this.animIn == 4)
		{
			this.moveClothesTypes = false;
		}
		this.movePanel = true;
		if ((this.animOut == 5 && this.animIn == 6) || (this.animOut == 6 && this.animIn == 5))
		{
			this.movePanel = false;
		}
		this.moveArrows = true;
		if (this.animOut == 7 && this.animIn == 4)
		{
			this.moveArrows = false;
		}
	}

	public virtual void SetMenuPageDirect(int p)
	{
		this.menuPage = p;
	}

	/// <summary>
	/// Turns on the menu camera, the menu lights unless paused, and every sprite object.
	/// </summary>
	public virtual void ActivateMenu()
	{
		this.cam.enabled = true;
		if (!this.paused)
		{
			this.menuLight1.enabled = true;
			this.menuLight2.enabled = true;
		}
		foreach (object item in this.sprite)
		{
			UnityEngine.Transform spr = (UnityEngine.Transform)item;
			spr.gameObject.active = true;
		}
	}

	/// <summary>
	/// Turns off the camera and lights and parks every sprite far below the view, inactive. The
	/// strip and fade bar are marked hidden so they slide in again when next needed.
	/// </summary>
	public virtual void ClearMenu()
	{
		this.cam.enabled = (this.menuLight1.enabled = (this.menuLight2.enabled = false));
		foreach (object item in this.sprite)
		{
			UnityEngine.Transform spr = (UnityEngine.Transform)item;
			UnityEngine.Vector3 localPosition = spr.localPosition;
			localPosition.y = -1000f;
			spr.localPosition = localPosition;
			spr.gameObject.active = false;
		}
		this.menuStripState = (this.fadeBarState = 0);
	}

	/// <summary>
	/// Controls only the button-sound source; music plays from the separate root source.
	/// </summary>
	public virtual void SetAudio(bool on)
	{
		this.audio.volume = on ? 1f : 0f;
	}

	public virtual void PlayFX()
	{
		if (_Main.options[1] == 1)
		{
			this.audio.Play();
		}
	}

	/// <summary>
	/// Slides strip sprites 3–8 with a 0.05 s stagger. The last one (delay 0.25) decides done,
	/// which moves state 1 to 2 or state 3 to 0.
	/// </summary>
	public virtual void MenuStripAnim()
	{
		bool done = true;
		for (int i = 0; i < 6; i++)
		{
			done = this.SpriteAnimExtra(this.menuStripState, i + 3, i * 0.05f);
		}
		if (done)
		{
			if (this.menuStripState == 1)
			{
				this.menuStripState = 2;
			}
			else
			{
				this.menuStripState = 0;
			}
		}
	}

	/// <summary>
	/// The bar (sprite 1, 0.8 s) is animated last and is the longer slide, so it decides when the
	/// pair has finished.
	/// </summary>
	public virtual void FadeBarAnim()
	{
		bool done = this.SpriteAnimExtra(this.fadeBarState, 2, 0f);
		done = this.SpriteAnimExtra(this.fadeBarState, 1, 0f);
		if (done)
		{
			if (this.fadeBarState == 1)
			{
				this.fadeBarState = 2;
			}
			else
			{
				this.fadeBarState = 0;
			}
		}
	}

	public virtual bool FadeBarOn(int j)
	{
		foreach (object page in this.fadeBarPages)
		{
			if (RuntimeServices.UnboxInt32(page) == j)
			{
				return true;
			}
		}
		return false;
	}

	public virtual void SetMoneyWon(int i)
	{
		this.moneyWon = i;
	}

	/// <summary>
	/// Has two roles. With a negative argument it only returns the first empty team slot, or -1
	/// when full. With a slot it adds a cat there, applies that slot's skins to catDressUp, which
	/// the caller must set first, and returns 0.
	/// </summary>
	public virtual int EnlistCat(int i)
	{
		if (i < 0)
		{
			for (i = 0; i < 5; i++)
			{
				if (_Main.cats[i] < 0)
				{
					return i;
				}
			}
			return -1;
		}
		this.main.AddCat(i);
		object skins = _Main.catSkins[i];
		if (!(skins is UnityScript.Lang.Array))
		{
			skins = RuntimeServices.Coerce(skins, typeof(UnityScript.Lang.Array));
		}
		this.catDressUp.SetSkin((UnityScript.Lang.Array)skins);
		return 0;
	}

	/// <summary>
	/// Draws stats for team slot i, or for the cat of the day when i is negative. Data fields 1–4
	/// are scaled by multis: lives ×1, speed ×30, acceleration ×100, grip ×100. Boost is speed ×1.5
	/// and jump starts at 80. Example: speed field 2 gives 60 mph and boost 90.
	/// </summary>
	public virtual void DrawCatStats(int i, UnityEngine.GUIStyle style)
	{
		int catNum;
		UnityEngine.Vector2 btnPos;
		if (i >= 0)
		{
			catNum = _Main.cats[i];
			// Team boxes step 121 pixels right and alternate 40 pixels down; slot 3 sits at
			// (448,50).
			btnPos = new UnityEngine.Vector2((float)(85 + i * 121), (float)(10 + (i % 2) * 40));
		}
		else
		{
			catNum = _Main.catOfTheDay;
			if (this.menuPage != 2)
			{
				btnPos = new UnityEngine.Vector2((float)480, (float)85);
			}
			else
			{
				btnPos = new UnityEngine.Vector2((float)371, (float)68);
			}
		}
		UnityScript.Lang.Array amounts = new UnityScript.Lang.Array();
		UnityScript.Lang.Array multis = new UnityScript.Lang.Array(new object[]
		{
			0,
			1,
			30,
			100,
			100
		});
		for (int j = 1; j <= 4; j++)
		{
			float amount = RuntimeServices.UnboxSingle(this.main.GetCatData(catNum, j));
			int multi = RuntimeServices.UnboxInt32(multis[j]);
			amounts.Push(UnityEngine.Mathf.Round(amount * multi));
		}
		int amountSpeed = RuntimeServices.UnboxInt32(amounts[1]);
		int amountGrip = RuntimeServices.UnboxInt32(amounts[3]);
		int amountBoost = (int)UnityEngine.Mathf.Round(amountSpeed * 1.5f);
		int amountJump = 80;
		// For a team cat, lives come from the save data, and each of the three clothing slots
		// multiplies speed, grip, boost and jump, rounding after each step. Example: speed 60 with
		// one factor of 1.1 becomes 66.
		if (i >= 0)
		{
			amounts[0] = _Main.catLives[i];
			for (int j = 0; j < 3; j++)
			{
				float speedFactor = this.main.GetClothesFactor(i, j, 3);
				amountSpeed = (int)UnityEngine.Mathf.Round(amountSpeed * speedFactor);
				float gripFactor = this.main.GetClothesFactor(i, j, 2);
				amountGrip = (int)UnityEngine.Mathf.Round(amountGrip * gripFactor);
				float boostFactor = this.main.GetClothesFactor(i, j, 4);
				amountBoost = (int)UnityEngine.Mathf.Round(amountBoost * boostFactor);
				float jumpFactor = this.main.GetClothesFactor(i, j, 5);
				amountJump = (int)UnityEngine.Mathf.Round(amountJump * jumpFactor);
			}
		}
		string txt = string.Empty;
		if (i >= 0)
		{
			GUIClass.DrawBox(btnPos, 150, 110, string.Empty, 2);
		}
		else
		{
			txt = txt + "Name: " + this.main.GetCatData(catNum, 5) + "\n";
		}
		txt = txt + "Lives: " + amounts[0] + "\nSpeed: " + amountSpeed + "mph\nAcceleration: " + amounts[2] + "%\nGrip: " + amountGrip + "%";
		if (i >= 0)
		{
			txt = txt + "\nBoost: " + amountBoost + "mph\nJump: " + amountJump + "%";
		}
		style.normal.textColor = this.colBlue;
		UnityEngine.GUI.Label(new UnityEngine.Rect(btnPos.x + 15, btnPos.y + 15, (float)120, (float)70), txt, style);
	}

	/// <summary>
	/// Checks ownership in the jacket, hat or shoe array for the current tab; item numbers are
	/// 1-based, so item n reads entry n-1, and any non-zero entry counts as owned.
	/// </summary>
	public virtual bool GotClothes()
	{
		System.Array owned = null;
		if (this.clothesType == 0)
		{
			owned = _Main.jackets;
		}
		else if (this.clothesType == 1)
		{
			owned = _Main.hats;
		}
		else if (this.clothesType == 2)
		{
			owned = _Main.shoes;
		}
		return !RuntimeServices.EqualityOperator(owned.GetValue(this.clothesSelected - 1), 0);
	}

	/// <summary>
	/// Buys the selected item with the same 1-based to 0-based shift, refreshes the store sprites
	/// and clears the selection so it cannot be bought twice.
	/// </summary>
	public virtual void BuyClothes()
	{
		this.main.BuyClothes(this.clothesCost, this.clothesType, this.clothesSelected - 1, 1);
		this.clothesGUI.SetSpriteState();
		this.clothesInfo = "This item has been added to your collection.";
		this.clothesSelected = -1;
		this.clothesCost = -1;
		this.buySprite.localPosition = (UnityEngine.Vector3)this.outPos[32];
		this.canBuy = false;
	}

	/// <summary>
	/// showArrows also gates the dress-up scroll taps in MenuControl.
	/// </summary>
	public virtual void SetClothesArrows(bool show)
	{
		for (int i = 29; i <= 30; i++)
		{
			UnityEngine.Transform spr = (UnityEngine.Transform)this.sprite[i];
			spr.gameObject.active = show;
		}
		this.showArrows = show;
	}

	/// <summary>
	/// Dress-up shows a box over the hovered slot at 95 + slot*112; the store shows the text, the
	/// cost and the red status on the right. A cost of -1 or 0 hides the cost line. It recolours
	/// the style passed in.
	/// </summary>
	public virtual void DrawClothesData(UnityEngine.GUIStyle txtStyle)
	{
		if (this.menuPage == 7)
		{
			int x = 95 + this.clothesStatsNum * 112;
			GUIClass.DrawBox(new UnityEngine.Vector2((float)x, (float)80), 200, 90, string.Empty, 2);
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)(x + 10), (float)90, (float)180, (float)300), this.clothesInfo, txtStyle);
		}
		else
		{
			string cost = (this.clothesCost <= 0) ? string.Empty : "COST: $" + this.clothesCost;
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)430, (float)70, (float)250, (float)64), this.clothesInfo, txtStyle);
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)430, (float)133, (float)230, (float)64), cost, txtStyle);
			txtStyle.normal.textColor = this.colRed;
			txtStyle.alignment = UnityEngine.TextAnchor.UpperCenter;
			UnityEngine.GUI.Label(new UnityEngine.Rect((float)530, (float)130, (float)180, (float)64), this.clothesExtraInfo, txtStyle);
		}
	}

	/// <summary>
	/// s = 0 saves the highlight and hides it with an out-of-range value. Any other s restores the
	/// saved slot shifted by s, with -7 wrapping to 4 and 11 to 0. Example: saved 1 and s = 10
	/// gives 11, then 0.
	/// </summary>
	public virtual void ScrollHighlight(int s)
	{
		if (s == 0)
		{
			this.clothesHighlightedPrev = this.clothesHighlighted;
			this.clothesHighlighted = -1000;
		}
		else
		{
			this.clothesHighlighted = this.clothesHighlightedPrev + s;
			if (this.clothesHighlighted == -7)
			{
				this.clothesHighlighted = 4;
			}
			else if (this.clothesHighlighted == 11)
			{
				this.clothesHighlighted = 0;
			}
		}
	}

	/// <summary>
	/// Slides the help arrows in or out and adds or removes sprites 33 and 34 at the end of the
	/// pause page rollover list. Calls must alternate true and false, since hiding pops the last
	/// two entries whatever they are.
	/// </summary>
	public virtual void SetHelpArrows(bool show)
	{
		for (int i = 33; i <= 34; i++)
		{
			UnityEngine.Transform spr = (UnityEngine.Transform)this.sprite[i];
			spr.localPosition = (UnityEngine.Vector3)((!show) ? this.outPos[i] : this.inPos[i]);
		}
		UnityScript.Lang.Array sp = (UnityScript.Lang.Array)this.roSprites[11];
		if (show)
		{
			sp.Push(33, new object[]
			{
				34
			});
		}
		else
		{
			sp.Pop();
			sp.Pop();
		}
	}

	/// <summary>
	/// Draws the four option toggles bound to _Main.options[0..3], each 30 pixels apart. Hovering
	/// shows a help box sized from the table, and releasing the mouse over a toggle also calls
	/// game.ChangeOption.
	/// </summary>
	public virtual void DrawOptions()
	{
		UnityEngine.Vector2 btnPos = new UnityEngine.Vector2((float)200, (float)100);
		float mouseX = UnityEngine.Input.mousePosition.x;
		float height = 400f;
		// Mouse y counts from the bottom, so it is flipped against a fixed height of 400 for the
		// GUI hit test.
		UnityEngine.Vector2 mousePos = new UnityEngine.Vector2(mouseX, height - UnityEngine.Input.mousePosition.y);
		UnityScript.Lang.Array toggles = new UnityScript.Lang.Array(new object[]
		{
			new object[]
			{
				"MUSIC",
				"Turn music on and off",
				200,
				32
			},
			new object[]
			{
				"SOUND EFFECTS",
				"Turn sound effects on and off.",
				250,
				32
			},
			new object[]
			{
				"HIGH QUALITY",
				"High quality graphics look better but if the game runs slowly then try turning them off.",
				250,
				58
			},
			new object[]
			{
				"VISUAL EFFECTS",
				"Turn special visual effects on and off.",
				250,
				32
			}
		});
		int mouseOned = -1;
		UnityEngine.Vector2 msgPos = default(UnityEngine.Vector2);
		for (int i = 0; i < toggles.length; i++)
		{
			UnityEngine.Rect rect = new UnityEngine.Rect(btnPos.x, btnPos.y + i * 30, (float)180, (float)30);
			int toggleChanged = _Main.options[i];
			object[] toggle = (object[])toggles[i];
			string text = (string)toggle[0];
			toggleChanged = UnityEngine.GUI.Toggle(rect, toggleChanged == 1, text, (UnityEngine.GUIStyle)"Toggle") ? 1 : 0;
			_Main.options[i] = toggleChanged;
			if (rect.Contains(mousePos))
			{
				mouseOned = i;
				msgPos = new UnityEngine.Vector2(rect.x + 20, rect.y + 20);
			}
		}
		if (mouseOned >= 0)
		{
			object[] msg = (object[])toggles[mouseOned];
			GUIClass.DrawBox(msgPos, RuntimeServices.UnboxInt32(msg[2]), RuntimeServices.UnboxInt32(msg[3]), (string)msg[1], 1);
			if (UnityEngine.Input.GetMouseButtonUp(0))
			{
				this.game.ChangeOption(mouseOned);
				this.PlayFX();
			}
		}
	}

	/// <summary>
	/// Supplies the five team cat models, one per slot; pages 3, 7 and 13, dress-up and StartGame
	/// index this array.
	/// </summary>
	public virtual void SetOpponents(UnityScript.Lang.Array arr)
	{
		this.opponents = arr;
	}

	/// <summary>
	/// Returns the first sprite whose tap area holds the pointer, boxed as an int, or -1. The strip
	/// buttons are tested first while the strip is shown, then the current page's list.
	/// </summary>
	[Boo.Lang.DuckTyped]
	public virtual object GetRollOver()
	{
		UnityEngine.Vector2 pos = new UnityEngine.Vector2(UnityEngine.Input.mousePosition.x / this.widthF, UnityEngine.Input.mousePosition.y / this.heightF);
		UnityScript.Lang.Array roArr = null;
		UnityEngine.Rect limits = default(UnityEngine.Rect);
		if (this.menuStripState == 2)
		{
			roArr = new UnityScript.Lang.Array(new object[]
			{
				3,
				4,
				5,
				6,
				7,
				8
			});
			foreach (object item in roArr)
			{
				limits = (UnityEngine.Rect)this.btnRect[RuntimeServices.UnboxInt32(item)];
				if (pos.x > limits.x && pos.x < limits.width && pos.y > limits.y && pos.y < limits.height)
				{
					return item;
				}
			}
		}
		roArr = (UnityScript.Lang.Array)this.roSprites[this.menuPage];
		foreach (object item in roArr)
		{
			limits = (UnityEngine.Rect)this.btnRect[RuntimeServices.UnboxInt32(item)];
			if (pos.x > limits.x && pos.x < limits.width && pos.y > limits.y && pos.y < limits.height)
			{
				return item;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the first touch in reference coordinates, else the held left mouse button, else
	/// (-1,-1), which MenuControl treats as no press.
	/// </summary>
	public virtual UnityEngine.Vector2 GetTouch()
	{
		UnityEngine.Touch[] inputTouches = UnityEngine.Input.touches;
		foreach (UnityEngine.Touch touch in inputTouches)
		{
			return new UnityEngine.Vector2(touch.position.x / this.widthF, touch.position.y / this.heightF);
		}
		if (UnityEngine.Input.GetMouseButton(0))
		{
			return new UnityEngine.Vector2(UnityEngine.Input.mousePosition.x / this.widthF, UnityEngine.Input.mousePosition.y / this.heightF);
		}
		return new UnityEngine.Vector2(-1f, -1f);
	}

	/// <summary>
	/// Edges are exclusive, and width and height are the right and bottom edges (see btnRect).
	/// </summary>
	public virtual bool GetButtonRect(UnityEngine.Rect re)
	{
		return this.touchPos.x > re.x && this.touchPos.x < re.width && this.touchPos.y > re.y && this.touchPos.y < re.height;
	}

	/// <summary>
	/// Rounds to two decimals; 3.14159 gives 3.14.
	/// </summary>
	public virtual float Float2Point(float f)
	{
		return (float)UnityEngine.Mathf.RoundToInt(f * 100f) / 100f;
	}

	/// <summary>
	/// Eases between two values with the same smoothstep curve as the sprite animations; value 0.5
	/// gives the midpoint.
	/// </summary>
	public virtual float Hermite(float start, float end, float value)
	{
		return UnityEngine.Mathf.Lerp(start, end, value * value * (3f - 2f * value));
	}
}
