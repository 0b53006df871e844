/*
 * Runs a loading screen that shows how much of the "Game" level has streamed, then reveals a Play
 * button that starts the game. The Play button follows a state machine in playBtnState: 0 while
 * waiting, 1 while sliding in, 2 while it responds to input, and 3 once pressed. OnGUI moves it
 * from 0 to 1 once the level can be loaded, and Update handles the later steps. Pressing the
 * button starts a fade overlay and calls main.StartGame 1.1 seconds later.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LoadingGUI : MonoBehaviour
{
	public GUISkin guiSkin;
	
	private _Main main;
	
	public Texture2D bg;
	public Material[] guiMaterials;
	
	private Transform playBtn;
	private int playBtnState;
	private Rect playBtnRec;
	private Renderer playBtnRen;
	private bool playBtnRO;
	
	private float timer;
	
	private Vector2 touchPos;

	private int page;
	private int insPage;
	
	/// <summary>
	/// Returns the _Main object named "_Main" if there is one, otherwise the last one found, or
	/// null when none exist.
	/// </summary>
	public virtual _Main GetMain()
	{
		_Main tm = null;
		foreach (_Main item in FindObjectsOfType(typeof(_Main))) {
			tm = item;
			if (item.gameObject.name == "_Main") {
				return item;
			}
		}
		return tm;
	}
	
	string cheatLevel = string.Empty;
	bool showCheat;
	string cheatCode = string.Empty;
	
	public virtual void Awake()
	{
		main = GetMain();
		
		page = insPage = 0;

		playBtn = transform.Find("Play");
		playBtn.localPosition = new Vector3(playBtn.localPosition.x, -0.35f, playBtn.localPosition.z);
		// The hit tests read width and height as the right and bottom edges, so this covers x from
		// 207 to 277 and y from 34 to 94 in scaled units.
		playBtnRec = new Rect(207, 34, 277, 94);
		playBtnRen = (Renderer)playBtn.gameObject.GetComponent(typeof(Renderer));
		playBtnState = 0;

		// Converts screen pixels to a 480x320 reference layout (320x480 in portrait); for example,
		// 960x640 gives factors of 2 and 2.
		if (Screen.width > Screen.height)
		{
			widthF = (float)Screen.width / 480.0f;
			heightF = (float)Screen.height / 320.0f;
		} else {
			widthF = (float)Screen.width / 320.0f;
			heightF = (float)Screen.height / 480.0f;
		}
		iPad = Screen.width == 1024 || Screen.width == 768;
		xOffset = iPad ? 0.07f : 0;
	}

	public virtual void Start ()
	{
	}

	public virtual void Update ()
	{
		if (playBtnState == 1)
		{
			timer += Time.deltaTime;
			
			float t = Mathf.Clamp01(timer);
			// Smoothstep easing: a timer of 0.25 gives 0.0625*2.5=0.156, and 0.5 gives 0.5; t
			// reaches exactly 1 after one second.
			t = Mathf.Clamp01(t * t * (3f - 2f * t));
			
			playBtn.localPosition = new Vector3(playBtn.localPosition.x, Mathf.Lerp(-0.35f, -0.1638f, t), playBtn.localPosition.z);
			if (t == 1) playBtnState = 2;
		}
		else if (playBtnState == 2)
		{
			if (GetRollOver(playBtnRec)) {
				if (!playBtnRO) {
					// Materials are swapped only when the rollover state changes; index 0 is the
					// normal look and index 1 the hover look.
					playBtnRen.sharedMaterial = guiMaterials[1];
					playBtnRO = true;
				}
			} else {
				if (playBtnRO) {
					playBtnRen.sharedMaterial = guiMaterials[0];
					playBtnRO = false;
				}
			}
			touchPos = GetTouch();
			// GetTouch returns (-1,-1) when nothing is pressed, so a negative y means no input
			// this frame.
			if (touchPos.y >= 0) {
				if (GetButtonRect(playBtnRec)) {
					
					PlayButtonFX();
					FadeToGame();
						
					// Update has no branch for state 3, so the button ignores further presses.
					playBtnState = 3;
					timer = 0;
				}
			}
		}
		else if (playBtnState == 3)
		{
		}
	}
	
	public virtual void OnGUI()
	{
		Vector2 iPos;
		int hVal;

		GUI.skin = guiSkin;
		
		GUIClass.DrawText(new Vector2(85, 370), 0, 800, 100, "These are the craziest fastest cats ever! No car ever handled like this!", GUI.skin.GetStyle("TextHUD"));
				
		if (page == 0)
		{
			if (!Application.CanStreamedLevelBeLoaded("Game")) {
				
				iPos = new Vector2(328, 324);
				// Converts stream progress to a percentage, so 0.42 becomes 42.
				hVal = Mathf.RoundToInt(Application.GetStreamProgressForLevel("Game") * 100);
				
				GUIClass.DrawProgressBar(iPos, 0, hVal, 140, 32, string.Empty, new Vector2(-68, 0));

			} else if (playBtnState == 0) {
				
				timer = 0;
				playBtnState = 1;
			}
		}

		GUI.Label(new Rect(764, 385, 100, 100), "v" + _Main.version.ToString("f2"));
		
		if (fadeMode != 0) Fade();
	}

	public virtual void SetPage(int p)
	{
		page = p;
	}
	
	public virtual void FadeToGame()
	{
		SetFade(1);
		SetPage(-1);
		// The 1.1 second delay lets the one-second fade finish first.
		Invoke("StartGame", 1.1f);

	}
	
	public virtual void StartGame()
	{
		main.StartGame();
	}

	public virtual void PlayButtonFX()
	{
		audio.Play();
	}
	
	// CHECK ROLL OVER
	
	float widthF;
	float heightF;
	
	public virtual bool GetRollOver(Rect re)
	{
		Vector2 mp = new Vector2(Input.mousePosition.x / widthF, Input.mousePosition.y / heightF);
		// The comparisons are strict, so a point exactly on an edge counts as outside.
		return ((mp.x <= re.x || mp.x >= re.width || mp.y <= re.y || mp.y >= re.height) ? false : true);
	}
	
	public virtual Vector2 GetTouch()
	{
		// Uses only the first touch, and falls back to the held left mouse button.
		foreach (Touch t in Input.touches){
			return new Vector2(t.position.x / widthF, t.position.y / heightF);
		}
		if (Input.GetMouseButton(0))
		{
			return new Vector2(Input.mousePosition.x / widthF, Input.mousePosition.y / heightF);
		}
		return new Vector2(-1, -1);
	}
	
	public virtual bool GetButtonRect(Rect re) {
		return ((touchPos.x <= re.x || touchPos.x >= re.width || touchPos.y <= re.y || touchPos.y >= re.height) ? false : true);
	}
	
	public Texture2D fadeImage;
	
	bool iPad;
	
	float xOffset;
	
	int fadeMode;
	
	float fadeTime;
	
	public virtual void SetFade(int f)
	{
		fadeMode = f;
		fadeTime = 0;
	}
	
	public virtual void Fade()
	{
		// Mode 2 draws the image fully opaque; mode 1 fades its alpha from 0 to 1, and mode -1
		// fades it from 1 to 0.
		if (fadeMode == 2)
		{
			GUI.DrawTexture(new Rect(0, 0, 800, 400), fadeImage);
		} else {
			fadeTime = Mathf.Clamp01(fadeTime + Time.deltaTime);
			var a = fadeMode != -1 ? fadeTime : 1 - fadeTime;
			Color c = GUI.color;
			c.a = a;
			GUI.color = c;
			GUI.DrawTexture(new Rect(0, 0, 800, 400), fadeImage);
			c = GUI.color;
			c.a = 1;
			GUI.color = c;
			// Only a fade-out ends, at alpha 0; a fade-in keeps drawing at alpha 1.
			if (a == 0) fadeMode = 0;
		}
	}
}
