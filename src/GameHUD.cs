/*
 * Draws the racing HUD with Unity's immediate-mode GUI and holds the race state it shows: the
 * timer, laps, money, lives, boost and each cat's share of the race completed. Other objects push
 * values in through the Set and Collect methods. Update advances the timer, ranks cat 0 against
 * the others and handles escape-to-pause. OnGUI draws whatever the current page, overlay, help
 * overlay and fade mode select. SetGameTimes and then SetupRace must run before positions are
 * reported, because SetupRace builds the catPosition array that SetRacePosition, Update and OnGUI
 * index, and it reads the times. Setting page 1 starts a chain of delayed Countdown calls that
 * starts the race and returns to page 0.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class GameHUD : MonoBehaviour
{
    public GUISkin guiSkin;
    private _Main main;
    private GameControl game;
    private CatControl player;
    public Texture2D guiBG;
    public Texture2D posScale;
    public Texture2D[] posMarker;
    public Texture2D[] countdownImages;
    public Texture2D catnipImage;
    public Texture2D[] overlayImages;
    private GameMode gameMode;
    private int page;
    private int countdown;
    private bool paused;
    private bool canPause;
    private int overlay;
    private string overlayText;
    private int helpOverlay;
    private bool helpContinue;
    private float helpTimer;
    private bool helpKeyUp;
    private float timer;
    private bool timerActive;
    private bool timerReverse;
    private float countdownTimer;
    private int lapTime;
    private int moneyTime;
    private int lap;
    private int lapTotal;
    private int racePosition;
    private int trackPoints;
    private int catTotal;
    private UnityScript.Lang.Array catPosition;
    private float boostLevel;
    private int money;
    private int moneyTotal;
    private int lives;
    public Texture2D fadeImage;
    private int fadeMode;
    private float fadeTime;
    private int fps;
    private float accum;
    private int frames;
    private float timeleft;
    private int fpsDropLevel;
    private int fpsDropPeriod;
    private int fpsDropCount;
    /// <summary>
    /// fps starts at 50 so the help delay has a rate before the first measurement, which comes
    /// after 3 seconds and then every second. Quality drops only after more than fpsDropPeriod
    /// consecutive readings below fpsDropLevel.
    /// </summary>
    public GameHUD()
    {
        this.fps = 50;
        this.timeleft = 3f;
        this.fpsDropLevel = 40;
        this.fpsDropPeriod = 3;
    }
    /// <summary>
    /// Returns the _Main whose GameObject is named "_Main". If there is none, it returns the last
    /// one found, or null when no _Main exists.
    /// </summary>
    public virtual _Main GetMain()
    {
        _Main result = null;
        foreach (_Main m in UnityEngine.Object.FindObjectsOfType(typeof(_Main)))
        {
            result = m;
            if (m.gameObject.name == "_Main")
            {
                return m;
            }
        }
        return result;
    }
    public virtual void Awake()
    {
        this.main = this.GetMain();
        this.game = (GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl));
        this.player = (CatControl)UnityEngine.Object.FindObjectOfType(typeof(CatControl));
        this.timerActive = false;
        this.timer = 0;
        // lap and lapTotal start at 1 so the lap text reads "1/1" until SetupRace gives the real
        // totals.
        this.lap = (this.lapTotal = 1);
        this.catTotal = 0;
        this.boostLevel = 0f;
        this.paused = (this.canPause = false);
        this.overlay = (this.helpOverlay = -1);
        this.page = -1;
        // Fade mode 2 draws the fade image fully opaque with no timing, so the screen stays
        // covered until another fade mode is set.
        this.SetFade(2);
    }
    public virtual void Start()
    {
    }
    public virtual void Update()
    {
        // The timer only runs from countdown step 3 until GameOver.
        if (this.timerActive)
        {
            // The timer counts down in modes that SetupRace gave a positive start time. It is
            // clamped at zero, pausing is blocked and the player's GameOver ends the run.
            if (this.timerReverse)
            {
                this.timer -= Time.deltaTime;
                if (this.timer < 0f)
                {
                    this.timer = 0;
                    this.canPause = false;
                    this.player.GameOver();
                }
            }
            else
            {
                this.timer += Time.deltaTime;
            }
            // The position is 1 plus the number of cats with strictly greater progress than cat 0,
            // so ties don't push cat 0 back. For example, progress [0.5, 0.6, 0.5, 0.7] gives 3rd.
            // While the timer runs, this overwrites any value from SetFinalRacePosition.
            this.racePosition = 1;
            if (this.catTotal > 1)
            {
                for (int i = 1; i < this.catTotal; i++)
                {
                    // catPosition holds boxed values, so the comparison goes through the runtime
                    // operator lookup.
                    if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", this.catPosition[i], this.catPosition[0])))
                    {
                        this.racePosition++;
                    }
                }
            }
        }
        // Both overlays are cleared first, so none is left on screen over the pause state.
        if (Input.GetKeyDown("escape") && this.canPause)
        {
            this.ClearOverlay();
            this.ClearHelpOverlay();
            this.game.PlaySFX(0, 1f);
            this.game.PauseGame();
        }
        if (this.helpOverlay >= 4 && !this.helpContinue)
        {
            // Adds 0.5 divided by the measured fps (clamped to 5–50) each frame, so the prompt
            // appears after about two seconds at 5–50 fps. At 50 fps that is 0.01 per frame and
            // 100 frames. Above 50 fps it comes sooner.
            this.helpTimer += 50f / (float)Mathf.Clamp(this.fps, 5, 50) * 0.01f;
            if (this.helpTimer > 1f)
            {
                this.helpContinue = true;
            }
        }
        this.CheckFPS();
    }
    public virtual void OnGUI()
    {
        GUI.skin = this.guiSkin;
        // The styles are fresh copies on each call, so DrawHelpOverlay can change the text colour
        // without changing the skin. sty2b is the black shadow style for DrawTopText.
        GUIStyle sty1 = new GUIStyle(GUI.skin.GetStyle("TextHUD"));
        GUIStyle sty2 = new GUIStyle(GUI.skin.GetStyle("TextHUD2"));
        GUIStyle sty2b = new GUIStyle(GUI.skin.GetStyle("TextHUD2"));
        sty2b.normal.textColor = Color.black;
        // Page -1 hides the whole bottom bar, including the pause button.
        if (this.page >= 0)
        {
            GUIClass.DrawImage(new Vector2(0f, 368f), 0, this.guiBG);
            // boostLevel is cut to an int before it becomes the bar value.
            GUIClass.DrawProgressBar(new Vector2(3f, 371f), 0, (int)this.boostLevel, 112, 26, string.Empty, new Vector2(0f, 0f));
            GUIClass.DrawImageScaled(new Vector2(5f, 371f), 0.8f, this.catnipImage);
            int top = 7;
            this.DrawTopText(new Vector2(7f, (float)top), Utility.TimeToString(this.timer), sty2, sty2b);
            if (this.gameMode == GameMode.Money)
            {
                this.DrawTopText(new Vector2(626f, (float)top), RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MONEY: ", this.money), "/"), this.moneyTotal), sty2, sty2b);
            }
            else
            {
                GUIClass.DrawText(new Vector2(675f, 377f), 0, 100, 100, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("LAP: ", this.lap), "/"), this.lapTotal), sty1);
                if (this.gameMode != GameMode.TimeTrial)
                {
                    this.DrawTopText(new Vector2(750f, (float)top), Utility.NumberToOrder(this.racePosition), sty2, sty2b);
                }
                int left = 40;
                GUIClass.DrawImage(new Vector2((float)left, 368f), 0, this.posScale);
                if (this.catTotal > 0)
                {
                    for (int i = 0; i < this.catTotal; i++)
                    {
                        // Marker x is 140 plus progress times 500, so progress 0 gives 140 and
                        // progress 1 gives 640. Cat 0 uses the first marker on the upper row (y
                        // 372) and the others use the second marker at y 390.
                        Vector2 posC = new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", left + 100, RuntimeServices.InvokeBinaryOperator("op_Multiply", this.catPosition[i], 500))), (float)((i != 0) ? 390 : 372));
                        GUIClass.DrawImage(posC, 0, (i == 0) ? this.posMarker[0] : this.posMarker[1]);
                    }
                }
            }
            // GUI.Button is evaluated first, so the button is always drawn. A click does nothing
            // while pausing is blocked.
            if (GUI.Button(new Rect(767f, 372f, 32f, 32f), string.Empty, "BtnPause") && this.canPause)
            {
                this.game.PlaySFX(0, 1f);
                this.game.PauseGame();
            }
        }
        if (this.page == 1)
        {
            float scale = 1f;
            // On the last countdown image the scale shrinks from 1. Unity can call OnGUI more than
            // once per frame, and this decrement runs on every call.
            if (this.countdown == 3)
            {
                this.countdownTimer -= Time.deltaTime * 0.5f;
                scale = this.countdownTimer;
            }
            GUIClass.DrawImageCentreScaled(new Vector2(272f, 86f), scale, this.countdownImages[this.countdown]);
        }
        else if (this.page == 2 && GUI.Button(new Rect(350f, 316f, 150f, 50f), "PLAY AGAIN", "BtnText"))
        {
            this.game.PlaySFX(0, 1f);
            this.game.StartRestart();
            this.timer = 0;
            this.SetPage(0);
        }
        // Overlays are drawn after the bar and the fade is drawn last, so a fade covers everything
        // else.
        if (this.overlay >= 0)
        {
            this.DrawOverlay();
        }
        if (this.helpOverlay >= 0)
        {
            this.DrawHelpOverlay(sty1);
        }
        if (this.fadeMode != 0)
        {
            this.Fade();
        }
    }
    public virtual void DrawTopText(Vector2 pos, string str, GUIStyle s1, GUIStyle s2)
    {
        // The shadow is drawn 2 pixels down and to the right first, so the main text lands on top
        // of it.
        GUIClass.DrawText(pos + new Vector2(2f, 2f), 0, 100, 100, str, s2);
        GUIClass.DrawText(pos, 0, 100, 100, str, s1);
    }
    public virtual void SetPage(int p)
    {
        this.page = p;
        if (this.page == 1)
        {
            // Page 1 shows countdown image 0 and plays sound 1. Countdown then fires one second
            // later, and pausing stays blocked until step 4.
            this.countdown = 0;
            this.Invoke("Countdown", 1f);
            this.game.PlaySFX(this.countdown + 1, 1f);
            this.canPause = false;
        }
    }
    public virtual void SetPaused(bool p)
    {
        this.paused = p;
        // Pausing is allowed only while unpaused, and never while the bar is hidden (page below
        // 0).
        this.canPause = !p;
        if (this.page < 0)
        {
            this.canPause = false;
        }
    }
    public virtual void SetCanPause(bool p)
    {
        this.canPause = p;
    }
    public virtual void SetupRace(GameMode gm, int ct, int tp, int lt, int nt)
    {
        this.gameMode = gm;
        this.catTotal = ct;
        this.trackPoints = tp;
        this.lapTotal = lt;
        this.moneyTotal = nt;
        // Every cat starts at zero progress, and the displayed position starts as last.
        this.racePosition = this.catTotal;
        this.lap = 1;
        this.money = 0;
        this.catPosition = new UnityScript.Lang.Array();
        for (int i = 0; i < this.catTotal; i++)
        {
            this.catPosition.Push(0);
        }
        this.timer = 0;
        // A time trial starts from lapTime and a money hunt from moneyTime. Any positive start
        // makes the timer count down. A zero time, or another mode, counts up from zero.
        if (this.gameMode == GameMode.TimeTrial)
        {
            this.timer = (float)this.lapTime;
        }
        else if (this.gameMode == GameMode.Money)
        {
            this.timer = (float)this.moneyTime;
        }
        if (this.timer > 0f)
        {
            this.timerReverse = true;
        }
        else
        {
            this.timerReverse = false;
        }
        // The timer stays stopped until Countdown reaches step 3.
        this.timerActive = false;
        this.ShowChallengeInfo();
    }
    /// <summary>
    /// Both times are read by SetupRace and ShowChallengeInfo, so this must be called before them.
    /// </summary>
    public virtual void SetGameTimes(int lt, int nt)
    {
        this.lapTime = lt;
        this.moneyTime = nt;
    }
    /// <summary>
    /// Steps 1–3 each reschedule the next call one second later and play sound step+1. Step 3
    /// starts the race and the timer. Step 4 ends the chain, shows the normal HUD and allows
    /// pausing.
    /// </summary>
    public virtual void Countdown()
    {
        this.countdown++;
        if (this.countdown == 4)
        {
            this.SetPage(0);
            this.canPause = true;
        }
        else
        {
            this.Invoke("Countdown", 1f);
            if (this.countdown == 3)
            {
                this.game.StartRace();
                this.timerActive = true;
                this.countdownTimer = 1f;
            }
            this.game.PlaySFX(this.countdown + 1, 1f);
        }
    }
    public virtual void SetLap(int l)
    {
        this.lap = l;
    }
    public virtual void SetRacePosition(int cat, float pos)
    {
        // pos counts track points over the whole race, so it is divided by points per lap times
        // laps. For example, 20 points and 3 laps with pos 30 give 0.5. The result is clamped to
        // 0–1 for the marker scale.
        this.catPosition[cat] = Mathf.Clamp01(pos / (float)(this.trackPoints * this.lapTotal));
    }
    [DuckTyped]
    public virtual object GetRacePosition(int cat)
    {
        return this.catPosition[cat];
    }
    public virtual void SetFinalRacePosition(int rp)
    {
        this.racePosition = rp;
    }
    public virtual int GetFinalRacePosition()
    {
        return this.racePosition;
    }
    public virtual void SetBoost(float i)
    {
        this.boostLevel = i;
    }
    public virtual void CollectMoney()
    {
        this.money++;
        // The game ends only when the count equals the total exactly, so the player's GameOver
        // runs once.
        if (this.money == this.moneyTotal)
        {
            this.player.GameOver();
        }
    }
    public virtual bool CollectedAllMoney()
    {
        return this.money == this.moneyTotal;
    }
    public virtual string GetMoneyCollected()
    {
        return RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.money, "/"), this.moneyTotal);
    }
    public virtual void SetLives(int i)
    {
        this.lives = i;
    }
    public virtual void LoseLife()
    {
        // Shows the lost-life box for two seconds. The delayed clear also removes any other
        // overlay shown in the meantime.
        this.lives--;
        this.SetOverlay(1);
        this.Invoke("ClearOverlay", 2f);
    }
    public virtual float GetTimer()
    {
        return this.timer;
    }
    public virtual void GameOver()
    {
        // Delayed ClearOverlay, ClearHelpOverlay and Countdown calls that are already scheduled
        // still fire after this.
        this.timerActive = false;
        this.canPause = false;
        this.ClearOverlay();
        this.ClearHelpOverlay();
    }
    public virtual void SetOverlay(int i)
    {
        this.overlay = i;
    }
    public virtual void ShowChallengeInfo()
    {
        // The time-trial text and overlay 2 are the default for any mode not matched below. Race,
        // reverse race and money use 3, 4 and 5, all drawn by the same branch of DrawOverlay.
        this.overlay = 2;
        this.overlayText = RuntimeServices.op_Addition("Time Trial: Complete a single lap under the qualifying time of ", Utility.TimeToString((float)this.lapTime));
        if (this.gameMode == GameMode.Race)
        {
            this.overlay = 3;
            this.overlayText = "Race: Beat all 5 opponents over a 3 lap race.";
        }
        else if (this.gameMode == GameMode.RaceReverse)
        {
            this.overlay = 4;
            this.overlayText = "Reverse Race: Beat all 5 opponents over a 3 lap race.";
        }
        else if (this.gameMode == GameMode.Money)
        {
            this.overlay = 5;
            this.overlayText = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Money Hunt: Collect ", this.moneyTotal), " money icons under "), Utility.TimeToString((float)this.moneyTime)), " to win the cash.");
        }
        this.Invoke("ClearOverlay", 4f);
    }
    public virtual void ClearOverlay()
    {
        this.overlay = -1;
    }
    public virtual void DrawOverlay()
    {
        if (this.overlay == 0)
        {
            // Overlay 0 is the wrong-way warning. Overlay 1 uses "LIFE" only when exactly one is
            // left.
            GUIClass.DrawBox(new Vector2(250f, 100f), 300, 90, "GOING WRONG WAY!\nTURN AROUND.", 2);
        }
        else if (this.overlay == 1)
        {
            string str = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("LOST A LIFE!\n", this.lives), " "), (this.lives != 1) ? "LIVES" : "LIFE"), " LEFT.");
            GUIClass.DrawBox(new Vector2(250f, 100f), 300, 90, str, 2);
        }
        else if (this.overlay >= 2 && this.overlay <= 5)
        {
            GUIClass.DrawBox(new Vector2(200f, 10f), 400, 90, this.overlayText, 2);
        }
    }
    public virtual void SetHelpOverlay(int i)
    {
        // Nothing is shown when that help entry's value is zero or less, or while another help
        // overlay is up. The request is dropped, not queued.
        if (_Main.help[i] <= 0)
        {
            return;
        }
        if (this.helpOverlay >= 0)
        {
            return;
        }
        this.main.SaveHelp(i);
        this.helpOverlay = i;
        this.helpContinue = (this.helpKeyUp = false);
        // Indices below 4 are small hints that clear after three seconds without pausing. Index 4
        // and above restart the continue delay and call PauseForHelp, and they stay until a key is
        // pressed.
        if (i < 4)
        {
            this.Invoke("ClearHelpOverlay", 3f);
            return;
        }
        this.helpTimer = 0;
        this.game.PauseForHelp();
    }
    public virtual void ClearHelpOverlay()
    {
        this.helpOverlay = -1;
    }
    public virtual void DrawHelpOverlay(GUIStyle style)
    {
        // Index 0 uses the large box at (510, 110). Indices 1–3 use the small box at (570, 110).
        // Index 4 and above use the large box moved to (262, 50). overlayImages must have an entry
        // for every index used.
        Vector2 boxPos = (this.helpOverlay != 0) ? new Vector2(570f, 110f) : new Vector2(510f, 110f);
        Vector2 boxSize = (this.helpOverlay == 0 || this.helpOverlay > 3) ? new Vector2(276f, 148f) : new Vector2(216f, 84f);
        if (this.helpOverlay > 3)
        {
            boxPos = new Vector2(262f, 50f);
        }
        checked
        {
            GUIClass.DrawBox(boxPos, (int)boxSize.x, (int)boxSize.y, string.Empty, 2);
        }
        GUIClass.DrawImage(boxPos + new Vector2(10f, 10f), 0, this.overlayImages[this.helpOverlay]);
        if (this.helpContinue)
        {
            style.normal.textColor = new Color(0.83f, 0.03f, 0.03f, 1f);
            GUIClass.DrawText(boxPos + new Vector2(24f, 120f), 0, 400, 100, "Press any key to continue", style);
            // All keys must be released after the prompt appears before a press counts, so a key
            // already held can't dismiss the help. Dismissing calls PauseForHelp again.
            if (!this.helpKeyUp && !Input.anyKey)
            {
                this.helpKeyUp = true;
            }
            if (this.helpKeyUp && Input.anyKeyDown)
            {
                this.game.PauseForHelp();
                this.ClearHelpOverlay();
            }
        }
    }
    public virtual void SetFade(int f)
    {
        this.fadeMode = f;
        // Resetting fadeTime makes each new fade start from the beginning.
        this.fadeTime = 0;
    }
    public virtual void Fade()
    {
        if (this.fadeMode == 2)
        {
            GUI.DrawTexture(new Rect(0f, 0f, 800f, 400f), this.fadeImage, ScaleMode.StretchToFill);
            return;
        }
        // fadeTime rises by deltaTime on each call and is clamped to 1. Mode -1 fades from opaque
        // to clear and then switches to mode 0. Other modes fade to opaque and keep drawing the
        // image. GUI alpha is reset to 1 afterwards so later GUI drawing isn't faded.
        this.fadeTime = Mathf.Clamp01(this.fadeTime + Time.deltaTime);
        float alpha = (this.fadeMode != -1) ? this.fadeTime : (1f - this.fadeTime);
        Color color = GUI.color;
        color.a = alpha;
        GUI.color = color;
        GUI.DrawTexture(new Rect(0f, 0f, 800f, 400f), this.fadeImage, ScaleMode.StretchToFill);
        Color opaqueColor = GUI.color;
        opaqueColor.a = 1f;
        GUI.color = opaqueColor;
        if (alpha == 0f)
        {
            this.fadeMode = 0;
        }
    }
    public virtual void CheckFPS()
    {
        this.timeleft -= Time.deltaTime;
        if (Time.timeScale > 0f)
        {
            // Frames where timeScale is 0 are skipped, so paused time doesn't count. At timeScale
            // 1 each sample is 1/deltaTime. For example, 60 frames of 1/60 s average to 60.
            this.accum += Time.timeScale / Time.deltaTime;
            this.frames++;
        }
        if (this.timeleft <= 0f)
        {
            this.fps = Mathf.RoundToInt(this.accum / (float)this.frames);
            this.timeleft = 1f;
            this.accum = 0f;
            this.frames = 0;
            // Only on page 0 at Good quality does a low reading add to the count. The fourth in a
            // row sets options 2 and 3 to 0, then saves and applies them. A reading that isn't
            // low, or one taken on another page, resets the count.
            if (this.page == 0 && this.fps < this.fpsDropLevel)
            {
                if (QualitySettings.currentLevel == QualityLevel.Good)
                {
                    this.fpsDropCount++;
                    if (this.fpsDropCount > this.fpsDropPeriod)
                    {
                        MonoBehaviour.print("-------- change quality --------");
                        _Main.options[2] = 0;
                        _Main.options[3] = 0;
                        this.main.SaveOptions();
                        this.game.ChangeOption(2);
                        this.game.ChangeOption(3);
                        this.fpsDropCount = 0;
                    }
                }
            }
            else if (this.fpsDropCount > 0)
            {
                this.fpsDropCount = 0;
            }
        }
    }
}
