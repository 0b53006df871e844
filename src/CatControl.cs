/*
 * Drives the player cat: it reads keyboard and axis input, moves the cat through a
 * CharacterController, follows its progress along track points and checkpoints, and reacts to
 * boost pads, catnip, money, weapons and hazards. Awake caches scene objects and defaults.
 * SetTrackpoints, SetCheckpoints, SetGameMode, SetSkin and then SetFactors (which reads the
 * clothes SetSkin stored) are expected before StartGame, which sets state 1 and hands over
 * control. FixedUpdate runs ControlPlayer for physics, while Update runs the ground probe, track
 * checks, jump, catnip and weapon input, then ControlAnim. Shared flags such as inControl,
 * grounded, jumping, boosting and nipping link the two loops, and Invoke timers later restore
 * control taken away by weapon effects.
 */
using System;
using UnityScript;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class CatControl : MonoBehaviour {
	/// <summary>
	/// Current forward speed cap. SetFactors derives it, SetBoost raises it, and ControlPlayer lets
	/// it sink back toward speedMaxDefault at 3 units per second once boosting ends.
	/// </summary>
	public float speedMax = 50f;
	/// <summary>
	/// After Awake this is the live acceleration, starting at zero; the inspector value is kept in
	/// accelMax as its ceiling.
	/// </summary>
	public float accel = 0.1f;
	/// <summary>
	/// Damping used while no throttle is held. GameOver multiplies it by 5 and StartGame restores
	/// it from decelDefault.
	/// </summary>
	public float decel = 1f;
	/// <summary>
	/// Turn rate added each physics step per unit of horizontal input. Because turn is applied as
	/// degrees times deltaTime, turnMax caps it in degrees per second, and turnFade decays it when
	/// there is no input.
	/// </summary>
	public float turnFactor = 20f;
	public float turnFade = 10f;
	public float turnMax = 150f;
	/// <summary>
	/// Upward speed at takeoff, since jump starts at gravity + jumpSpeed and gravity is subtracted
	/// again in ControlPlayer.
	/// </summary>
	public float jumpSpeed = 20f;
	public float gravity = 30f;
	/// <summary>
	/// How fast the travel heading (moveRotation) catches up with the facing. It also scales
	/// coasting drag and the acceleration ramp, and boosting forces it to 6.
	/// </summary>
	public float grip = 3f;

	private _Main main;
	private GameControl game;
	private CameraControl cam;
	private GameHUD hud;
	private CatSFX sfx;
	private BirdControl bird;
	private MenuGUI menu;

	private CharacterController controller;
	private AnimControl anim;
	private Transform catTransform;
	private Renderer skinRenderer;

	/// <summary>
	/// 0 after Awake, 1 once StartGame runs (race checks active), and 23 after StartTrackCreation,
	/// where jumps and landings are reported to LevelCreator.
	/// </summary>
	private int state = 0;
	private GameMode gameMode;

	private bool gameActive;
	private bool grounded;
	private bool inControl;
	private bool jumping;
	private bool reverse;
	private bool boosting;

	private int catNum;
	/// <summary>
	/// Entry 0 picks the cat data; entries 1 to 3 pick clothing, with -1 meaning no item.
	/// </summary>
	private UnityScript.Lang.Array clothes;

	// private vars
	private float speed;
	private float accelMax;
	private float speedMaxDefault;

	private float turn;
	private float jump;
	private float bank;
	private float skid;

	private float height;
	private float gripDefault;
	private float decelDefault;
	private float boostFactor;

	/// <summary>
	/// Uniform scale applied to the transform, read from cat data field 0 in SetSkin.
	/// </summary>
	private float age = 1;
	private int lives = 9;

	private Vector3 moveDirection = Vector3.zero;
	/// <summary>
	/// Heading the cat actually travels along; it lags behind transform.rotation, and the angle
	/// between them is the skid.
	/// </summary>
	private Quaternion moveRotation;

	private Transform catnipIcon;
	/// <summary>
	/// Index of the track point the catnip icon sits on.
	/// </summary>
	private int catnipTrackPoint = 5;
	private float catnipLevel = 0;
	private bool nipping = false;

	private string animPlaying;
	private float animSpeed;
	private float animSkidTimer = 0;
	private UnityScript.Lang.Array animSkidRuns = new UnityScript.Lang.Array(new object[] { "RunAlt2", "RunAlt1", "RunAlt1", "RunAlt2", "RunAlt1", "RunAlt2" });
	private int animSkidRun;
	/// <summary>
	/// Ramps from 0 to 1 over a quarter second while forward is held and drops to 0 on release; it
	/// sets the run animation rate, and 0 selects the Skid animation.
	/// </summary>
	private float animForwardSpeed;

	/// <summary>
	/// Each entry holds a position at slot 0 and a radius at slot 1; checkpoints must be touched in
	/// order.
	/// </summary>
	private UnityScript.Lang.Array checkpointArray;
	private int currentCheckpoint;
	private int nextCheckpoint;

	/// <summary>
	/// Each entry holds a position at slot 0 and a jump flag at slot 1, where 1 or 2 marks a jump
	/// point for one driving direction.
	/// </summary>
	private UnityScript.Lang.Array trackArray;
	private int trackIndex;
	/// <summary>
	/// Lowest index ResetOnTrack may step back to; it is set at each respawn and reset to 0 at each
	/// lap.
	/// </summary>
	private int trackResetIndex;
	private Vector3 prevTrackPosition;
	private Vector3 nextTrackPosition;

	/// <summary>
	/// Distance to the next point at the moment the current point was reached; CheckTrack compares
	/// the live distance against it to spot a cat heading away.
	/// </summary>
	private float distanceToNextTrackpoint;
	private float distanceFromNextTrackpoint;
	private float trackLostTime;

	/// <summary>
	/// Seconds without ground under the cat during play; more than 2 costs a life.
	/// </summary>
	private float fallingTime;

	private UnityScript.Lang.Array moneyArray;

	private int lap;
	private int lapTotal;
	private bool readyForNextLap;
	private Vector3 startPos;

	private bool onTrack = false;
	private bool nearJumpPoint = false;

	private bool showingJumpOverlay = false;
	/// <summary>
	/// -1 means no track overlay is shown; CheckTrack shows overlay 0 while the cat drifts away
	/// from the track.
	/// </summary>
	private int overlay;

	/// <summary>
	/// -1 means unarmed; FireWeapon treats 0 as firecracker, 1 as ball, 2 as laser (held fire) and
	/// 3 as hologram disc.
	/// </summary>
	private int weaponNum = -1;
	private WeaponControl weapon;
	private Transform weaponAttachPoint;
	private int weaponTrackPoint = 3;
	private bool firingWeapon;
	private int firecrackerExplosions;
	/// <summary>
	/// Seconds of laser fire left, set to 3 on pickup.
	/// </summary>
	private float weaponPower;
	/// <summary>
	/// Four flags set from clothing, checked for firecracker hits (0), ball grabs (1), laser (2)
	/// and hiss (3).
	/// </summary>
	private UnityScript.Lang.Array weaponImmunity;

	/// <summary>
	/// False from pickup until shortly after firing; GetWeaponNum reports 0 while it is false.
	/// </summary>
	private bool canPickupWeapon;

	private BallWeapon ballFollow;
	private bool ballPlaying = false;

	private bool laserPawing = false;

	private bool hissing = false;
	private Vector3 hissTarget;
	private Vector3 hissTargetEnd;
	private Quaternion hissRotation;

	private bool inMenu = false;

	private LevelCreator levelCreator;
	private Vector3 jumpPos;

	/// <summary>
	/// Indexes into an untyped entry through the Boo runtime, so track, checkpoint and cat data can
	/// be read from dynamic arrays.
	/// </summary>
	private object GetItem(object entry, int index) {
		return RuntimeServices.GetSlice(entry, string.Empty, new object[] { index });
	}

	public virtual void Awake() {
		moveRotation = transform.rotation;
		game = (GameControl) FindObjectOfType(typeof(GameControl));
		main = game.GetMain();
		cam = (CameraControl) FindObjectOfType(typeof(CameraControl));
		hud = (GameHUD) FindObjectOfType(typeof(GameHUD));
		menu = (MenuGUI) FindObjectOfType(typeof(MenuGUI));
		bird = (BirdControl) FindObjectOfType(typeof(BirdControl));
		sfx = (CatSFX) transform.Find("CatSFX").gameObject.GetComponent(typeof(CatSFX));
		controller = (CharacterController) GetComponent(typeof(CharacterController));
		catTransform = transform.Find("CatTransform");
		weaponAttachPoint = transform.Find("CatTransform/CatAnim/Base/Back/Weapon");
		catnipIcon = GameObject.Find("Catnip").transform;
		sfx.SetIsPlayer();
		anim = (AnimControl) gameObject.GetComponentInChildren(typeof(AnimControl));
		animSkidTimer = 0;
		skinRenderer = (Renderer) anim.gameObject.GetComponent(typeof(Renderer));
		moveDirection = Vector3.zero;
		gripDefault = grip;
		turn = speed = jump = bank = 0;
		// The inspector accel becomes the ceiling and the live value starts at zero, so each run
		// ramps up from rest.
		accelMax = accel;
		speedMaxDefault = speedMax;
		accel = 0;
		decelDefault = decel;
		jumping = reverse = boosting = nipping = false;
		inControl = gameActive = false;
		catnipLevel = 0;
		overlay = -1;
		state = 0;
	}

	/// <summary>
	/// Effects stay muted until ResetGame unmutes them when sound is on.
	/// </summary>
	public virtual void Start() {
		MuteFx(true);
	}

	public virtual void StartGame() {
		state = 1;
		lap = 1;
		hud.SetLap(lap);
		hud.SetLives(lives);
		decel = decelDefault;
		inControl = gameActive = canPickupWeapon = true;
		readyForNextLap = false;
		ballPlaying = laserPawing = false;
		trackResetIndex = 0;
		NextTrackpoint(0);
		nearJumpPoint = false;
		PlayAnim("Wait", 0.5f, 1f);
		// The integer overload excludes the maximum, so the first catnip sits at track point 3, 4
		// or 5.
		catnipTrackPoint = UnityEngine.Random.Range(3, 6);
		catnipLevel = 0;
		hud.SetBoost(catnipLevel);
		UpdateCatnipIcon();
		Invoke("ShowFirstHelp", (float) 1);
	}

	/// <summary>
	/// Control is already gone, so the harder damping brings the cat to a quick stop in the
	/// coasting branch.
	/// </summary>
	public virtual void GameOver() {
		inControl = gameActive = false;
		game.GameOver();
		decel *= 5;
	}

	public virtual void SetInControl(bool ic) {
		inControl = ic;
	}

	public virtual void SetPosition(Vector3 pos, Quaternion rot) {
		// Lifts the cat 0.1 units so the controller starts just above the given point.
		transform.position = pos + Vector3.up * 0.1f;
		transform.rotation = rot;
	}

	public virtual void ResetGame() {
		ResetBird();
		// Drops any held weapon so a new round starts unarmed.
		if(weaponNum >= 0 || weapon != null) {
			weaponNum = -1;
			weapon.DropWeapon();
		}
		if(GameControl.sfxOn) MuteFx(false);
		readyForNextLap = inControl = false;
		currentCheckpoint = 0;
		nextCheckpoint = 1;
		catnipLevel = 0;
		hud.SetBoost(catnipLevel);
		speed = 0;
		PlayAnim("Wait", 0.1f, 1f);
	}

	public virtual void ResetBird() {
		// In Money mode the bird is parked 100 units below the origin; otherwise it sits at track
		// point 1 facing point 2, so the track needs at least 3 points.
		if(gameMode == GameMode.Money) {
			bird.SetTransform(new Vector3 (0, -100, 0), new Vector3(0, -100, 10));
		} else {
			bird.SetTransform((Vector3) GetItem(trackArray[1], 0), (Vector3) GetItem(trackArray[2], 0));
		}		
	}

	public virtual void ShowFirstHelp() {
		hud.SetHelpOverlay(4);		
	}

	public virtual void SetLapTotal(int i) {
		lapTotal = i;	
	}

	public virtual void SetGameMode(GameMode gm) {
		gameMode = gm;
	}

	/// <summary>
	/// Entry i chooses the texture for material slot i, and entry 0 also chooses the cat data that
	/// gives the scale.
	/// </summary>
	public virtual void SetSkin(UnityScript.Lang.Array arr) {
		for ( int i = 0 ; i < arr.length; i ++) {
			int j = RuntimeServices.UnboxInt32(arr[i]);
			Texture2D t2d = game.GetClothes(i, j);
			skinRenderer.materials[i].mainTexture = t2d;
		}
		clothes = arr;
		age = RuntimeServices.UnboxSingle(main.GetCatData(RuntimeServices.UnboxInt32(arr[0]), 0));
		transform.localScale = Vector3.one * age;
	}

	/// <summary>
	/// Example: cat data field 2 of 0.8 gives speedMax 2 + 5 × 0.8 = 6, before clothing
	/// multipliers. Grip falls as _Main.difficulty rises.
	/// </summary>
	public virtual void SetFactors(int i) {
		catNum = i;
		lives = _Main.catLives[catNum];
		speedMax = speedMaxDefault = 2 + 5 * RuntimeServices.UnboxSingle(main.GetCatData(_Main.cats[catNum], 2));
		accel = 0.1f * RuntimeServices.UnboxSingle(main.GetCatData(_Main.cats[catNum], 3));
		grip = 2f * RuntimeServices.UnboxSingle(main.GetCatData(_Main.cats[catNum], 4)) / (_Main.difficulty);
		boostFactor = 1.5f;
		jumpSpeed = 4;
		weaponImmunity = new UnityScript.Lang.Array(new object[]{0, 0, 0, 0});
		for ( int clothesType = 0 ; clothesType < 3; clothesType ++) {
			// Adding 1 maps the -1 "no item" value to 0, which the check below skips.
			int j = RuntimeServices.UnboxInt32(clothes[clothesType+1]) + 1;
			if (j>0) {
				grip = grip * RuntimeServices.UnboxSingle(main.GetClothes(clothesType, j, 2));
				speedMax = speedMax * RuntimeServices.UnboxSingle(main.GetClothes(clothesType, j, 3));
				boostFactor = boostFactor * RuntimeServices.UnboxSingle(main.GetClothes(clothesType, j, 4));
				jumpSpeed = jumpSpeed * RuntimeServices.UnboxSingle(main.GetClothes(clothesType, j, 5));
				int k = RuntimeServices.UnboxInt32(main.GetClothes(clothesType, j, 6));
				// A clothing item with a non-negative value at field 6 grants immunity to that
				// weapon slot.
				if (k >= 0) weaponImmunity[k] = 1;
			}
		}	
		print ("speedMax: " + speedMax + " grip: " + grip + " jumpSpeed: " + jumpSpeed + " boostFactor: " + boostFactor + " weaponImmunity: " + weaponImmunity);	
	}

	public virtual float GetSpeedMax() {
		return speedMax;
	}

	public virtual int GetLives() {
		return lives;
	}

	/// <summary>
	/// Starts track-recording mode with cat 1 and no clothing, then derives factors from cat slot
	/// 0.
	/// </summary>
	public virtual void StartTrackCreation() {
		levelCreator = (LevelCreator) FindObjectOfType(typeof(LevelCreator));
		inControl = true;
		inMenu = false;
		SetSkin(new UnityScript.Lang.Array(new object[]{
			1,
			-1,
			-1,
			-1
		}));
		SetFactors(0);
		state = 23;
	}

	public virtual void UpdateTrack(int typ) {
		levelCreator.UpdateTrack(transform.position, typ);
	}

	/// <summary>
	/// Entering the menu parents the cat to tx in a fixed pose without control; leaving unparents
	/// it and moves it to x = -100.
	/// </summary>
	public virtual void SetInMenu(bool im, Transform tx) {
		inMenu = im;
		if (inMenu) {
			transform.parent = tx.transform;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one * age;
			PlayAnim("MenuPose04", 0.5f, 1);
			inControl = false;
		} else {
			transform.parent = null;
			transform.position = new Vector3(-100, transform.position.y, transform.position.z);
			transform.localScale = Vector3.one * age;
		}
	}

	/// <summary>
	/// Physics movement is skipped while the cat is shown in the menu.
	/// </summary>
	public virtual void FixedUpdate() {
		if (!inMenu)
			ControlPlayer();
	}

	/// <summary>
	/// The ground probe runs first so height, boosting and fallingTime are current for the jump,
	/// sound and animation logic that follow.
	/// </summary>
	public virtual void Update() {
		if (inMenu)
			return;
		GetInfo();
		sfx.SetData(speed, animPlaying, animSpeed, skid);
		if (state == 1 && gameActive) {
			if (gameMode == GameMode.Money)
				CheckMoney();
			CheckTrack();
		}
		// A user reset steps back one track point instead of three.
		if (Input.GetKeyDown(KeyCode.Return)) ResetOnTrack(true);
		if (grounded && !jumping && Input.GetButtonDown("Jump") && inControl) {
			jumping=true;
			// Net upward speed starts at jumpSpeed, because ControlPlayer subtracts gravity again
			// and jump then decays each step until the cat lands.
			jump = gravity + jumpSpeed;
			grounded = false;
			// Gives a slow cat (under 6) 2 extra speed when jumping near a jump point.
			if (nearJumpPoint && speed < 6) speed += 2;
			PlayAnim("Jump", 0.2f, 1f);
			// A jump clears the jump hint, never a panel that pauses the race (GameHUD ends those).
			if (showingJumpOverlay && Time.timeScale > 0) hud.ClearHelpOverlay();
			// In recording mode the takeoff spot is stored as the respawn point and sent to
			// LevelCreator.
			if (state == 23) {
				jumpPos = transform.position;
				UpdateTrack(1);
			}
		}
		CheckCatnip();
		// The press frame starts a boost if any catnip is stored. Later frames drain it at 20 per
		// second, so a full 100 lasts 5 seconds, and the boost ends on key release, empty level or
		// loss of control.
		if (Input.GetKeyDown("z") || Input.GetKeyDown("n")) {
			if (catnipLevel > 0 && inControl) {
				SetBoost(true);
				nipping = true;
			}
		} else {
			if (nipping) {
				catnipLevel -= Time.deltaTime * 20;
				if (catnipLevel < 0) catnipLevel = 0;
				hud.SetBoost(catnipLevel);
				if ((!Input.GetKey("z") && !Input.GetKey("n")) || catnipLevel <= 0 || !inControl) {
					nipping = false;
					SetBoost(false);					
				}
			}			 
		}
		// The laser fires continuously while held and is dropped once its 3 seconds run out; the
		// other weapons fire once per press.
		if (weaponNum >= 0) {
			if (weaponNum == 2) {
				if (Input.GetKey("x") || Input.GetKey("m")) {
					firingWeapon = true;
					weapon.FireLaser();
					weaponPower -= Time.deltaTime;
					if (weaponPower < 0) {
						weaponNum = -1;
						weapon.DropWeapon();
						Invoke("ResetCanPickupWeapon", 0.5f);
					}
				} else {
					if (firingWeapon) {
						firingWeapon = false;
						weapon.StopLaser();
					}
				}
			} else {
				if (Input.GetKeyDown("x") || Input.GetKeyDown("m")) FireWeapon();
			}
		}
		ControlAnim();
		if (state == 23 && Input.GetKeyDown("b")) {
			UpdateTrack(0);
		}
	}

	/// <summary>
	/// Steering and throttle act only while grounded; in the air the cat keeps its speed and
	/// heading.
	/// </summary>
	public virtual void ControlPlayer() {
		float dtFactor = 1;
		if (grounded) {
			float turnDir = (!inControl) ? 0 : Input.GetAxis("Horizontal");
			if (turnDir == 0) turn *= 1 - Time.deltaTime * turnFade;
			// While reversing, steering is flipped and cut to a tenth.
			turn = Mathf.Clamp(turn + turnDir * turnFactor * ((!reverse) ? 1f : -0.1f), -turnMax, turnMax);
			// A hissing cat turns toward the hiss source instead of following input.
			if (hissing) {
				hissTargetEnd.y = transform.position.y;
				Vector3 hissDir = (hissTargetEnd - transform.position).normalized;
				hissRotation = Quaternion.LookRotation(hissDir, Vector3.up);
				transform.rotation = Quaternion.Slerp(transform.rotation, hissRotation, Time.deltaTime);
			} else transform.Rotate(0, turn * Time.deltaTime * dtFactor, 0);
			float forwardDir = (!inControl) ? 0 : Input.GetAxisRaw("Vertical");
			if (forwardDir == 0) {
				// Coasting drag grows with grip: grip 2 gives decel per second, grip 3 gives 2.5 ×
				// decel, and boost grip 6 gives 7 × decel.
				if (speed >= 0) speed *= 1 - Time.deltaTime * decel * (1 + (grip-2) * 1.5f);
				else {
					speed *= 1 - Time.deltaTime * 5;
					if (speed > -0.1f) reverse = false;
				}
				animForwardSpeed = 0;
			} else if (forwardDir > 0) {
				// Acceleration ramps by 0.05 × grip per second up to accelMax and is added to
				// speed each physics step, 1.5 times as much while boosting.
				accel = Mathf.Clamp(accel + Time.deltaTime * 0.05f * grip, 0, accelMax);
				speed = Mathf.Clamp(speed + forwardDir * accel * ((!boosting)? 1 : 1.5f), 0, speedMax);
				animForwardSpeed = Mathf.Clamp01(animForwardSpeed + Time.deltaTime * 4);
				if (speed > 0 && reverse) {
					PlayAnim("Run", 0.5f, 1f);
					reverse = false;
				}
			} else {
				// Holding back brakes above 0.3, then drifts down to -1.5 at 2 per second and
				// enters reverse once speed goes negative.
				if (speed > 0.3f)
					speed *= 1 - Time.deltaTime * 3;
				else {
				  speed = Mathf.Clamp(speed - Time.deltaTime * 2, -1.5f, 1);
				  if (speed < 0 && !reverse)
				    reverse = true;
				}
			}
			// Near standstill the acceleration decays, so the next start ramps up again.
			if (speed < 1) accel *= 0.95f;
			if (hissing) speed *= 0.95f;
		}
		// Motion is computed along the lagging moveRotation by swapping the rotation in briefly,
		// so lower grip gives more drift.
		moveRotation = Quaternion.Lerp(moveRotation, transform.rotation, Mathf.Clamp01(Time.deltaTime * grip));
		Quaternion tempRotation = transform.rotation;
		transform.rotation = moveRotation;
		moveDirection = transform.TransformDirection(new Vector3 (0, 0, speed));
		transform.rotation = tempRotation;
		if (jumping) {
			moveDirection.y += jump;
			jump *=  1 - Time.deltaTime;
			if (grounded) {
				jump = 0;
				jumping = false;
				if (speed > 0.1f)
					PlayAnim("Run", 0.1f, 1f);
				else
					PlayAnim("Wait", 0.3f, 1f);
				if (state == 23) {
					UpdateTrack(0);
				}
			}
		}
		// Skid scrubs speed by 2% per degree per second; at 30 degrees about 60% per second.
		skid = Vector3.Angle(transform.forward, moveDirection);
		if (!reverse && grounded)
			speed *= 1 - skid * 0.02f * Time.deltaTime;
		// SetBoost raises speedMax but never lowers it; it sinks back here instead.
		if (!boosting && speedMax > speedMaxDefault) speedMax -= Time.deltaTime * 3;
		// Gravity also applies while grounded, which keeps the controller pressed down so
		// CollidedBelow keeps reporting ground.
		moveDirection.y -= gravity;
		CollisionFlags flags = controller.Move(moveDirection * Time.deltaTime * dtFactor);
		grounded = (flags & CollisionFlags.CollidedBelow) != 0;
		// Lean grows with turn rate times speed and eases back to level in the air.
		if (grounded)
			bank = Mathf.Lerp(bank, -turn * speed * 0.04f, Time.deltaTime * 2);
		else bank = Mathf.Lerp(bank, 0, Time.deltaTime * 4);
		Vector3 rot = catTransform.eulerAngles;
		rot.z = bank;
		catTransform.eulerAngles = rot;
	}

	/// <summary>
	/// Casts 100 units down to measure height for ControlAnim and read the ground tag for lap and
	/// boost pads.
	/// </summary>
	public virtual void GetInfo() {
		height = 10000;
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(transform.position, -Vector3.up, out hit, 100)) {
			height = hit.distance - 0.03f;
			string tg = hit.collider.gameObject.tag;
			// Crossing a Start surface ends the lap only after all checkpoints set
			// readyForNextLap.
			if (tg == "Start" && readyForNextLap && gameActive) {
				NextLap();
			}
			if (gameActive) {
				if (((((tg == "Boost") || (tg == "Start")) && !((boosting))))) {
					SetBoost(true);
				} else {
					// Leaving a pad ends its boost, but a catnip boost keeps running.
					if (tg != "Boost" && tg != "Start" && boosting && !nipping) SetBoost(false);
				}
			}
			if (fallingTime > 0) fallingTime = 0;
			if (state == 23 && !(jumping) && grounded) {
				jumpPos = transform.position;
			}
		}
		else if (gameActive) {
			fallingTime += Time.deltaTime;
			if (state != 23) {
				if (transform.position.y < nextTrackPosition.y) fallingTime += Time.deltaTime * 2; 
			}
			if (fallingTime > 2) {
				lives -= 1;
				hud.LoseLife();
				main.LoseLife(catNum);
				// The respawn below still runs on the last life; the game ends one second later.
				if (lives == 0) Invoke("GameOver", 1);
				ResetOnTrack(false);
			}
		}
	}

	public virtual float GetBank() {
		return bank;
	}

	/// <summary>
	/// Repeated calls with the same value do nothing, so pads can call this every frame.
	/// </summary>
	public virtual void SetBoost(bool b) {
		if (boosting == b) return;
		boosting = b;
		if (boosting) {
			speedMax = speedMaxDefault * boostFactor;
			grip = 6;
			// The camera boost effect is withheld on the first lap until past track point 3.
			if (lap > 1 || trackIndex > 3) cam.SetBoost(true);
			sfx.Boost(speed / speedMax);
		} else {
			// Grip, camera and sound are only restored when not nipping; the catnip path clears
			// nipping before it calls this.
			if (!nipping) {
				grip = gripDefault;
				cam.SetBoost(false);
				sfx.FadeBoost();
			}
		}
	}

	public virtual void SetMoney(UnityScript.Lang.Array arr) {
		moneyArray = arr;
	}

	/// <summary>
	/// Each entry holds an active flag, a position, a spinning transform and a second object whose
	/// active property is cleared on pickup within 0.8 units.
	/// </summary>
	public virtual void CheckMoney() {
		foreach (UnityScript.Lang.Array arr in moneyArray) {
			if (RuntimeServices.ToBool(arr[0])) {
				Transform mMoneyTransform = (Transform) arr[2];
				mMoneyTransform.Rotate(0, Time.deltaTime * 200, 0);
				float dis = Vector3.Distance(transform.position, (Vector3) arr[1]);
				if (dis < 0.8f) {
					hud.CollectMoney();
					arr[0] = false;
					mMoneyTransform.gameObject.active = false;
					RuntimeServices.SetProperty(arr[3], "active", false);
					sfx.PlaySFX(5, 1);
				}
			}
		}
	}

	public virtual void UpdateCatnipIcon() {
		Vector3 markerPos = (Vector3) GetItem(trackArray[catnipTrackPoint], 0);
		catnipIcon.position = markerPos + Vector3.up * 0.3f;
	}
	public virtual void CheckCatnip() {
		float dis = Vector3.Distance(transform.position, catnipIcon.position);
		if (dis < 0.8f) {
			// Each pickup adds 30, capped at 100.
			catnipLevel = Mathf.Clamp(catnipLevel + 30, 0, 100);
			sfx.PlaySFX(6, 1);
			hud.SetBoost(catnipLevel);
			if (_Main.help[6] > 0) hud.SetHelpOverlay(6);
			else hud.SetHelpOverlay(1);
			// The next catnip appears 6 to 11 points ahead, wrapping; a missed one moves 4 to 7
			// ahead once the cat is two points past it (not when it wrapped to the next lap).
			catnipTrackPoint = (trackIndex + UnityEngine.Random.Range(6, 12)) % trackArray.length;
			UpdateCatnipIcon();
		} else {
			if (trackIndex > catnipTrackPoint + 2 && trackIndex - catnipTrackPoint < trackArray.length / 2) {
				catnipTrackPoint = (trackIndex + UnityEngine.Random.Range(4, 8)) % trackArray.length;
				UpdateCatnipIcon();
			}
		}		
	}

	public virtual void SetCheckpoints(UnityScript.Lang.Array arr) {
		checkpointArray = arr;
		currentCheckpoint = 0;
		nextCheckpoint = 1;
	}

	public virtual void SetTrackpoints(UnityScript.Lang.Array arr) {
		trackArray = arr;
		trackResetIndex = 0;
		NextTrackpoint(0);
	}

	/// <summary>
	/// Scans the next 8 track points, wrapping; any within 4 units becomes current, and a later
	/// match overrides an earlier one, so the farthest point in range wins.
	/// </summary>
	public virtual void CheckTrack() {
		for (int i = trackIndex + 1; i < trackIndex + 9; i ++) {
			int j = i % trackArray.length;
			Vector3 trkpos = (Vector3) GetItem(trackArray[j], 0);
			if (Vector3.Distance(transform.position, trkpos) < 4) {
				NextTrackpoint(j);
				int jmps = RuntimeServices.UnboxInt32(GetItem(trackArray[j], 1));
				nearJumpPoint = (jmps > 0) ? true : false;
			}
		}
		if (gameMode == GameMode.Money) return;
		for (int i = 0; i < checkpointArray.length; i ++) {
			Vector3 clocation = (Vector3) GetItem(checkpointArray[i], 0);
			// Only 60% of a checkpoint radius counts as touching it.
			float cradius = RuntimeServices.UnboxSingle(GetItem(checkpointArray[i], 1)) * 0.6f;
			if (Vector3.Distance(transform.position, clocation) < cradius) {
				// Touching any checkpoint other than the current or the next one counts as
				// skipping track and respawns the cat.
				if (i != currentCheckpoint) {
					if (i == nextCheckpoint) {
						currentCheckpoint = i;
						nextCheckpoint ++;
						// After the last checkpoint the cycle wraps to 0 and the lap can finish on
						// the Start surface.
						if (nextCheckpoint == checkpointArray.length) {
							nextCheckpoint = 0;
							readyForNextLap = true;
						}
					} else {
						ResetOnTrack(false);
						print ("-------- skipped track ---------");
					}
				}
			}
		}
		// The cat is drifting when it is 8 units farther than the reference distance and still
		// moving away. After 0.5 seconds the overlay shows, and past 24 units and 3 seconds it
		// respawns; ResetOnTrack sets the timer to -3, giving 6 seconds of grace.
		float currentDistance = Vector3.Distance(transform.position, nextTrackPosition);
		if (currentDistance > distanceToNextTrackpoint+8 && currentDistance > distanceFromNextTrackpoint) {
			trackLostTime += Time.deltaTime;
			if (currentDistance > distanceToNextTrackpoint + 24 && trackLostTime > 3)
				ResetOnTrack(false);
			else if (overlay < 0 && trackLostTime > 0.5f) SetOverlay(0);
		} else {
			if (overlay >= 0) {
				trackLostTime = 0;
				SetOverlay(-1);
			}
		}
		distanceFromNextTrackpoint = currentDistance - 0.2f;
		// Example: lap 2 on 40 points at trackIndex 5, halfway to the next point, gives 40 + 4 +
		// 0.5 = 44.5.
		float racePos = (lap - 1) * trackArray.length + (trackIndex - 1) + Mathf.Clamp01((distanceToNextTrackpoint - distanceFromNextTrackpoint) * 1f / distanceToNextTrackpoint);
		hud.SetRacePosition(0, racePos);
	}

	/// <summary>
	/// Makes point i current, measures the distance to the following point (wrapping), shows help
	/// overlays at points 2, 6 and 13, and sets weapons up in race modes from weaponTrackPoint on.
	/// </summary>
	public virtual void NextTrackpoint(int i) {
		if (trackArray.length == 0) return;
		trackIndex = i;
		if (trackIndex == 2)
			hud.SetHelpOverlay(5);
		else if (trackIndex == 6)
			hud.SetHelpOverlay(7);
		else if (trackIndex == 13)
			hud.SetHelpOverlay(8);
		prevTrackPosition = transform.position;
		nextTrackPosition = (Vector3) GetItem(trackArray[(i+1) % trackArray.length], 0);
		distanceToNextTrackpoint = Vector3.Distance(transform.position, nextTrackPosition);
		int jmp = RuntimeServices.UnboxInt32(GetItem(trackArray[i], 1));
		// Jump flag 1 marks jump points in forward modes and flag 2 marks them in RaceReverse.
		if (((gameMode == GameMode.TimeTrial || gameMode == GameMode.Race) && jmp == 1) || (gameMode == GameMode.RaceReverse && jmp == 2)) {
			hud.SetHelpOverlay(3);
			showingJumpOverlay = true;
		}
		if (gameMode != GameMode.Money) bird.FlyToTarget(nextTrackPosition);
		if (gameMode == GameMode.Race || gameMode == GameMode.RaceReverse)
			if (trackIndex >= weaponTrackPoint) game.SetupWeapon(trackIndex);
	}

	/// <summary>
	/// In recording mode the cat returns to the last takeoff spot; otherwise it steps back along
	/// the track and faces the next point.
	/// </summary>
	public virtual void ResetOnTrack(bool byUser) {
		if (state == 23) {
			transform.position = jumpPos;
		} else {
			// Example: trackIndex 10 steps back to 7, and if point 7 is a forward jump point in
			// Race it goes to 6, so the cat never lands on a jump.
			trackIndex = trackIndex - ((byUser != true) ? 3 : 1);
			if (trackIndex < trackResetIndex) trackIndex = trackResetIndex; else
			if (trackIndex < 0) trackIndex += trackArray.length;
			int jmp = RuntimeServices.UnboxInt32(GetItem(trackArray[trackIndex], 1));
			if (jmp == 1 || jmp == 2) {
				if (gameMode == GameMode.Money) trackIndex -= 2;
				else if (gameMode == GameMode.RaceReverse) {if (jmp==2) trackIndex -= 1;}
				else if (jmp == 1) trackIndex -= 1;
			}
			// Recording the new floor keeps repeated resets from stepping further back than this
			// point.
			trackResetIndex = trackIndex;
			NextTrackpoint(trackIndex);
			trackLostTime = -3;
			transform.position = (Vector3) GetItem(trackArray[trackIndex], 0);
			int nt = (trackIndex+1) % trackArray.length;
			Vector3 npos = (Vector3) GetItem(trackArray[nt], 0);
			npos.y = transform.position.y;
			transform.LookAt(npos);
		}
		speed = 0;
		nipping = false;
		SetBoost(false);
		PlayAnim("Wait", 0, 1f);
		hud.SetFade(-1);
	}

	public virtual void NextLap() {
		if (gameMode == GameMode.Money) return;
		if (lap == lapTotal) {
			GameOver();
		} else {
			lap ++;
			hud.SetLap(lap);
			trackResetIndex = 0;
			NextTrackpoint(0);
			// A catnip placed later in the track becomes negative, so CheckCatnip's missed-catnip
			// rule moves it ahead once the cat is far enough past it.
			if (catnipTrackPoint > 5) catnipTrackPoint = -10;
		}
		readyForNextLap = false;
	}

	public virtual int GetTrackIndex() {
		return trackIndex;
	}

	public virtual void SetWeaponTrackPoint(int i) {
		weaponTrackPoint = i;
	}

	public virtual int GetWeaponNum() {
		return (canPickupWeapon) ? weaponNum : 0;
	}

	/// <summary>
	/// Replaces any held weapon and mounts the new one on the cat's back attachment point.
	/// </summary>
	public virtual void CollectWeapon(int i, WeaponControl wc) {
		if (weaponNum >= 0) weapon.DropWeapon();
		if (_Main.help[9] > 0) hud.SetHelpOverlay(9);
		else hud.SetHelpOverlay(2);
		canPickupWeapon = false;
		weaponNum = i;
		weapon = wc;
		firingWeapon = false;
		if (weaponNum == 2) weaponPower = 3;
		weapon.transform.parent = weaponAttachPoint;
		weapon.transform.localPosition = Vector3.zero;
		weapon.transform.localRotation = Quaternion.identity;
		weapon.transform.localScale = Vector3.one;
	}

	public virtual void FireWeapon() {
		if (weaponNum == 0) {
			firecrackerExplosions = 0;
			FirecrackerExplode();
			sfx.PlaySFX(0, 1);
		} else if (weaponNum == 1) {
			// Ball and hologram projectiles are spawned above the weapon and pushed along the
			// facing tilted slightly upward.
			BallWeapon bw = (BallWeapon) Instantiate(game.GetBallProjectile(), weapon.transform.position + weapon.transform.up * 0.6f, Quaternion.identity);
			bw.Fire(Vector3.MoveTowards(transform.forward, Vector3.up, 0.1f) * 1000, collider, -1, game.GetOpponents());
			weapon.DropWeapon();
			sfx.PlaySFX(1, 1);
		} else if (weaponNum == 3) {
			HologramWeapon hw = (HologramWeapon) Instantiate(game.GetHologramDisc(), weapon.transform.position + weapon.transform.up * 0.7f + weapon.transform.forward * 0.3f, Quaternion.identity);
			hw.Fire(Vector3.MoveTowards(transform.forward, Vector3.up, 0.3f) * 900, collider, -1, game.GetOpponents());
			weapon.DropWeapon();
			sfx.PlaySFX(1, 1);
		}
		// Pickups unlock 0.5 seconds after firing, or 1 second for the firecracker.
		Invoke("ResetCanPickupWeapon", (weaponNum != 0) ? 0.5f : 1);
		weaponNum = -1;
	}

	/// <summary>
	/// Repeats every 0.2 seconds until five bursts have gone off, then drops the weapon.
	/// </summary>
	public virtual void FirecrackerExplode() {
		Transform fs = game.GetFirecrackerSparks();
		Vector3 wp = weapon.transform.position + weapon.transform.up * 0.5f + weapon.transform.right * UnityEngine.Random.Range(-0.1f, 0.1f);
		Instantiate(fs, wp, weapon.transform.rotation);
		weapon.FirecrackerExplode();
		firecrackerExplosions ++;
		if (firecrackerExplosions == 5) weapon.DropWeapon();
		else Invoke("FirecrackerExplode", 0.2f);
	}

	public virtual void ResetCanPickupWeapon() {
		canPickupWeapon = true;
	}

	/// <summary>
	/// Only the firecracker has an effect here: speed falls to 20% and the cat is thrown up with
	/// 1.5 × jumpSpeed.
	/// </summary>
	public virtual void HitByWeapon(int wp, Transform tx) {
		if (wp == 0 && !jumping && RuntimeServices.EqualityOperator(weaponImmunity[0], 0)) {
			speed *= 0.2f;
			jumping = true;
			jump = gravity + jumpSpeed * 1.5f;
			grounded = false;
			PlayAnim("Jump", 0.2f, 1f);
		}
	}

	/// <summary>
	/// Control is taken for 3.5 seconds while the cat plays with the ball, with the camera raised.
	/// </summary>
	public virtual void GrabBall(BallWeapon bw) {
		if (RuntimeServices.EqualityOperator(weaponImmunity[1], 1)) return;
		ballFollow = bw;
		ballFollow.Grabbed(weaponAttachPoint);
		PlayAnim("JumpBall", 0.2f, 1);
		speed = 0;
		inControl = false;
		ballPlaying = true;
		Invoke("FinishBallPlaying", 3.5f);
		sfx.PlaySFX(3, 1);
		cam.SetOffsets(Vector3.up * 0.5f, Vector3.zero);
	}
	
	public virtual void FinishBallPlaying() {
		ballFollow.DestroyMe();
		inControl = true;
		ballPlaying = false;
		cam.SetOffsets(Vector3.zero, Vector3.zero);
	}

	public virtual void Lasered() {
		if (RuntimeServices.EqualityOperator(weaponImmunity[2], 1)) return;
		speed = 0;
		laserPawing = true;
		inControl = false;
		PlayAnim("Laser", 0.2f, 1);	
		sfx.PlaySFX(3, 1);	
		Invoke("StopLasered", 3);
	}

	public virtual void StopLasered() {
		// Another effect may have ended the pawing first, so control is only returned if it is
		// still active.
		if (laserPawing) {
			laserPawing = false;
			inControl = true;
		}
	}

	/// <summary>
	/// Halves speed and takes control while ControlPlayer turns the cat toward tx; control returns
	/// only when StopHiss is called.
	/// </summary>
	public virtual void StartHiss(Transform tx) {
		if (RuntimeServices.EqualityOperator(weaponImmunity[3], 1)) return;
		if (!hissing && !jumping) {
			hissing = true;
			inControl = false;
			hissTargetEnd = tx.position;
			hissTarget = transform.position + transform.forward * Vector3.Distance(transform.position, tx.position);
			hissRotation = transform.rotation;
			speed *= 0.5f;
			PlayAnim("Hiss", 0.2f, 1);	
			sfx.PlaySFX(4, 1);	
		}
	}

	public virtual void StopHiss() {
		hissing = false;
		inControl = true;
	}

	public virtual void SetOverlay(int i) {
		print("*********************** ol: " + i);
		overlay = i;
		hud.SetOverlay(i);
	}

	/// <summary>
	/// Stores the clip name and rate so ControlAnim avoids restarting clips and the sound effects
	/// can follow them.
	/// </summary>
	public virtual void PlayAnim(string str, float t, float sp) {
		if (str == "Run" || str == "RunAlt1" || str == "RunAlt2") animSkidTimer = 0;
		anim.PlayAnim(str, t, sp);
		animPlaying = str;
		animSpeed = sp;
	}

	public virtual void SetAnimRate(float sp) {
		anim.SetAnimRate(sp);
		animSpeed = sp;
	}

	public virtual void ControlAnim() {
		if (inMenu) {
			if (animPlaying != "Walk") PlayAnim("Walk", 0.5f, 1);
		} else {
			// Airborne cats (height over 0.1) and weapon effects keep their own clips.
			if (jumping || height > 0.1f || ballPlaying || laserPawing || hissing) return;
			if (reverse) {
				if (animPlaying != "Walk") PlayAnim("Walk", 0.5f, speed);
				SetAnimRate(speed);
			} else {
				if (animPlaying == "Wait") {
					if (speed > 0.1f) PlayAnim("Run", 0.5f, 1f);
				} else {
					 if (speed < 0.1f) PlayAnim("Wait", 0.5f, 1f);
					 else {
						// Throttle released while moving plays Skid; otherwise the cat runs
						// straight under 20 degrees of skid, or uses the side run matching its
						// lean.
						if (animForwardSpeed == 0) {
							if (animPlaying != "Skid") PlayAnim("Skid", 0.5f, 1);
						} else {
							if (skid < 20) {
								if (animPlaying != "Run") PlayAnim("Run", 0.5f, animForwardSpeed);
							} else {
								if (bank < 0) {
									if (animPlaying != "RunAlt1") PlayAnim("RunAlt1", 0.3f, animForwardSpeed);
								} else if (bank > 0) {
									if (animPlaying != "RunAlt2") PlayAnim("RunAlt2", 0.3f, animForwardSpeed);
								}
							}
							SetAnimRate(animForwardSpeed);
						}
						animSkidTimer += Time.deltaTime;
					}
				}
			}
		}
	}

	public virtual void MuteFx(bool m) {
		sfx.SetMute(m);
	}

	/// <summary>
	/// Pushes non-kinematic rigid bodies away with a force scaled by speed, keeping only 20% of the
	/// vertical part.
	/// </summary>
	public virtual void OnControllerColliderHit(ControllerColliderHit hit) {
		Rigidbody body = hit.collider.attachedRigidbody;
		if (body == null || body.isKinematic) return;
		Vector3 pushDir = hit.transform.position - transform.position;
		pushDir.y *= 0.2f;
		body.AddForce(pushDir.normalized * speed * 0.6f);
	}
}
