/*
 * Drives one computer-controlled racing cat. FixedUpdate steers it toward lookAtTarget and moves
 * it through a CharacterController. Update reads the ground under it, advances track points and
 * laps, decides when to fire a held weapon, and picks animations. The track is an Array whose
 * entries hold a position at element 0 and a jump flag at element 1. NextTrackpoint turns an entry
 * into lookAtTarget, and lasers, balls and hissing temporarily replace that target, saving it in
 * lookAtTargetDefault. StartGame, SetTrackpoints and the per-frame checks all index the track
 * modulo its length, so they need a non-empty track array.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class OpponentControl : MonoBehaviour
{
	/// <summary>
	/// Awake copies accel into accelMax, the ceiling ControlCat clamps acceleration to, and then
	/// zeroes accel. It also keeps grip, decel and speedMax as the defaults that Reset and SetBoost
	/// return to.
	/// </summary>
	private float speedMax				= 6;
	private float accel					= 0.1f;
	private float decel					= 0.5f;
	private float turnFactor			= 10;
	private float turnFade				= 50;
	private float turnMax				= 150;
	private float jumpSpeed				= 4;
	private float gravity				= 7;
	private float grip					= 2;

	private _Main main;
	private GameControl game;
	private CatControl player;
	private CameraControl cam;
	private GameHUD hud;
	private CatSFX sfx;
	private CharacterController controller;
	private Renderer skinRenderer;
	private AnimControl anim;
	private Transform catTransform;
	private int catIndex;
	private int state;
	private GameMode gameMode;
	private bool gameActive;
	private bool grounded;
	private bool inControl;
	private bool jumping;
	private bool reverse;
	private bool boosting;
	private float speed;
	private float actualSpeed;
	private float accelMax;
	private float speedMaxDefault;
	private float speedFactor;
	private float turn;
	private float jump;
	private float bank;
	private float skid;
	private float height;
	private float gripDefault;
	private float decelDefault;
	private bool readyToJump;
	private bool inMenu;
	/// <summary>
	/// Scale factor read from cat data for the current skin, or 1 when the skin id is -1; SetSkin
	/// and SetInMenu apply it to localScale.
	/// </summary>
	private float age					= 1;
	private int menuSkin;

	private Vector3 moveDirection;
	private Quaternion moveRotation;
	private Vector3 prevPosition;
	private string animPlaying;
	private float animSpeed;
	private float animSkidTimer;
	private Array animSkidRuns			= new Array("RunAlt2", "RunAlt1", "RunAlt1", "RunAlt2", "RunAlt1", "RunAlt2");
	private int animSkidRun;
	private float animForwardSpeed;
	private float menuPoseTimer;

	private Array checkpointArray;
	private int currentCheckpoint;
	private int nextCheckpoint;

	/// <summary>
	/// Each entry is an IList: element 0 is a Vector3 position, element 1 a jump flag, where 1
	/// means jump when raceDirection is 0 and 2 means jump when it is 1.
	/// </summary>
	private Array trackArray			= new Array();
	private int trackIndex;
	/// <summary>
	/// Lowest index ResetOnTrack may fall back to; it rises with each reset and returns to 0 on a
	/// new lap.
	/// </summary>
	private int trackResetIndex;
	private Vector3 prevTrackPosition;
	private Vector3 nextTrackPosition;
	/// <summary>
	/// Distance to the target when it was chosen, and the current distance; CheckTrack turns the
	/// two into the fraction of this leg covered.
	/// </summary>
	private float distanceToNextTrackpoint;
	private float distanceFromNextTrackpoint;
	private float trackLostTime;
	private float fallingTime;
	private float stuckTime;
	/// <summary>
	/// lookAtTarget is what the cat steers toward; lookAtTargetDefault keeps the race target while
	/// the cat is distracted.
	/// </summary>
	private Vector3 lookAtTarget;
	private Vector3 lookAtTargetDefault;
	private Quaternion rotTarget;

	private int lap;
	private int lapTotal;
	private bool readyForNextLap;
	private Vector3 startPos;
	private bool onTrack;
	private int raceDirection;

	private bool testing;
	private bool delayAnim;

	private int overlay					= -1;
	private Transform lookAtNull;

	private bool startled;
	private float startleTime;
	private bool lasered;
	private bool laserPawing;
	private bool balled;
	private bool ballPlaying;
	private BallWeapon ballFollow;
	private bool hissing;
	private Vector3 hologramPosition;
	private bool weaponCam;
	
	private Transform weaponAttachPoint;
	/// <summary>
	/// -1 means no weapon; the branches in CheckWeapon use 0 firecracker, 1 ball, 2 laser, 3
	/// hologram disc.
	/// </summary>
	private int weaponNum				= -1;
	private WeaponControl weapon;
	private float weaponPower;
	private float weaponTime;
	private bool firingWeapon;
	private int firecrackerExplosions;
	private bool laserLock;
	private float distanceFromPlayer;

	private LevelCreator levelCreator;
	private Vector3 jumpPos;


	/*************************** Mono Functions *********************************/
	public void Awake()
	{
		// Starting the lagging travel heading equal to the facing means the first move has no
		// sideways drift.
		moveRotation			= transform.rotation;

		game					= (GameControl)FindObjectOfType(typeof(GameControl));
		main					= game.GetMain();
		player					= (CatControl)FindObjectOfType(typeof(CatControl));
		cam						= (CameraControl)FindObjectOfType(typeof(CameraControl));
		hud						= (GameHUD)FindObjectOfType(typeof(GameHUD));
		sfx						= (CatSFX)transform.Find("CatSFX").gameObject.GetComponent(typeof(CatSFX));
		controller				= (CharacterController)GetComponent(typeof(CharacterController));
		catTransform			= transform.Find("CatTransform");
		weaponAttachPoint		= transform.Find("CatTransform/CatAnim/Base/Back/Weapon");
		anim					= (AnimControl)gameObject.GetComponentInChildren(typeof(AnimControl));
		animSkidTimer			= 0;

		skinRenderer			= (Renderer)anim.gameObject.GetComponent(typeof(Renderer));
		moveDirection			= Vector3.zero;
		prevPosition			= transform.position;

		gripDefault				= grip;
		turn = speed = actualSpeed = jump = bank = 0;
		accelMax				= accel;
		speedMaxDefault			= speedMax;
		accel					= 0;
		decelDefault			= decel;
		speedFactor				= 1;
		jumping					= reverse = boosting = false;
		inControl				= gameActive = testing = false;
		
		weaponCam				= false;

		// Makes the first stop into Wait start after a random delay (see ControlAnim).
		delayAnim				= true;

		overlay					= -1;
		state					= 0;
	}

	public void Start()
	{
		// Sound stays muted until Reset finds GameControl.sfxOn set.
		MuteFx(true);
	}


	/*************************** Set up *********************************/
	public void SetupFactors(float sp, float acc, float gr, float tf)
	{
		// Both the current and default values are set, so Reset and the end of a boost come back
		// to these numbers.
		speedMax = speedMaxDefault = sp;
		accel = acc;
		grip = gripDefault = gr;
		turnFactor = tf;
	}
	public void SetRaceDirection(int r)					{ raceDirection = r; }
	public void SetTesting(bool t)						{ testing = t; }

	public void SetGameMode(GameMode gm)				{ gameMode = gm; }


	public void Reset()
	{
		skinRenderer.enabled	= true;
		inControl				= gameActive = false;
		speedMax				= speedMaxDefault;
		grip					= gripDefault;
		speed = actualSpeed		= 0;
		decel					= 0.5f;
		prevPosition			= transform.position;
		
		if(GameControl.sfxOn)
			MuteFx(false);
		PlayAnim("Wait", 0, 1);

	}

	public void Hide()										
	{ 
		// Deactivates the whole GameObject; UnHide only re-enables the renderer and does not
		// reactivate the object.
		skinRenderer.enabled = false; 
		gameObject.active=false;
	}
	public void UnHide()									
	{ 
		skinRenderer.enabled = true; 
	}

	public void SetTransform(Vector3 pos, Quaternion rot)				{}
	public void SetIndex(int i)											{ catIndex = i; }


	public void SetRaceSkins()
	{
		// Entry 5 of _Main.catSkins is the race skin. Cat 4 wears it whole, and the others get
		// only a base id offset by their index modulo 8. For example, with raceSkin[0] 2 and
		// catIndex 3, the result is (2+3)%8 = 5, giving Array(5,-1,-1,-1).
		Array raceSkin = (Array)_Main.catSkins[5];
		int myCatIndex = (System.Convert.ToInt32(raceSkin[0]) + catIndex) % 8;
		if(catIndex == 4)
			SetSkin(raceSkin);
		else
			SetSkin(new Array(myCatIndex, -1, -1, -1));
	}
	/// <summary>
	/// Entry i of arr selects the texture for material slot i, so the renderer needs at least
	/// arr.length materials. Entry 0 also becomes menuSkin and sets the scale.
	/// </summary>
	public void SetSkin(Array arr)
	{
		for(int i = 0; i<arr.length; i++)
		{
			int id = System.Convert.ToInt32(arr[i]);
			Texture2D tex = game.GetClothes(i, id);
			skinRenderer.materials[i].mainTexture = tex;
		}
		menuSkin = System.Convert.ToInt32(arr[0]);
		age = menuSkin!=-1 ? System.Convert.ToSingle(main.GetCatData(menuSkin, 0)) : 1;
		transform.localScale = Vector3.one * age;		//scale this opponent's size

		SetQuality(true);
	}
	public void SetQuality(bool q)
	{
		// Only slots 1 to 3 are touched, and empty ones are skipped; true gives anisotropic level
		// 9, false gives 1.
		for(int i = 1; i<4; i++)
			if(skinRenderer.materials[i].mainTexture != null)
				skinRenderer.materials[i].mainTexture.anisoLevel = !q ? 1 : 9;
	}
	public void SetInMenu(bool im, Transform tx)
	{
		inMenu = im;
		if(inMenu)
		{
			UnHide();
			transform.parent = tx.transform;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one * age;
			// Pose name is built from the index, so catIndex 0 plays "MenuPose01"; the rate is 0
			// when no skin is set.
			PlayAnim("MenuPose0"+(catIndex+1), 0.5f, menuSkin==-1 ? 0 : 1);
			menuPoseTimer = Random.Range(5f,10f);
		}else
		{
			// Leaving the menu detaches the cat, parks it at x = -100 and lowers texture quality.
			transform.parent = null;
			Vector3 pos = transform.position;
			pos.x = -100;
			transform.position = pos;
			transform.localScale = Vector3.one * age;
			SetQuality(false);
		}
	}

	public void StartGame()
	{
		// State 1 lets Update run CheckTrack; the race is fixed at three laps.
		state					= 1;
		lap						= 1;
		lapTotal				= 3;
		decel					= decelDefault;
		
		inControl  = gameActive = true;
		readyForNextLap			= readyToJump = false;
		NextTrackpoint(0);
		PlayAnim("Wait", 0.5f, 1);
	}
	public void GameOver()
	{
		game.OpponentFinish();
		inControl = gameActive = false;
		// With inControl false, ControlCat brakes every step, and decel 1 makes that braking twice
		// the default rate.
		decel = 1;
	}

	public void SetPosition(Vector3 pos, Quaternion rot)
	{
		// The 0.1 lift starts the controller just clear of the ground.
		transform.position		= pos + Vector3.up*0.1f;
		transform.rotation		= rot;
	}


	/*************************** Loops *********************************/
	public void FixedUpdate()
	{
		if(!inMenu)
			ControlCat();
	}
	public void Update()
	{
		// Until SetTrackpoints has run, nothing here happens, including the menu pose swaps.
		if(trackArray.length==0)
			return;
		if(inMenu)
		{
			// Menu alternates between its pose and the dance.
			menuPoseTimer -= Time.deltaTime;
			if(menuPoseTimer < 0 && animPlaying != "Walk")
			{
				if(animPlaying == "MainDance")
					PlayAnim("MenuPose0"+(catIndex+1), 0.5f, 1);
				else
					PlayAnim("MainDance", 0.5f, 1);
				// PlayAnim has already updated animPlaying, so this reads the new clip: a dance
				// lasts 8 to 16 seconds and a pose 4.
				menuPoseTimer = animPlaying == "MainDance" ? Random.Range(8f,16f) : 4;
			}
		}else
		{
			// GetInfo runs first so ground height, boost and distanceFromPlayer are fresh for the
			// track, weapon and animation checks that follow.
			GetInfo();
			sfx.SetData(speed, animPlaying, animSpeed, skid);
			if(state == 1 && gameActive)
				CheckTrack();
			
			if(weaponNum >= 0)
				CheckWeapon();
			if(startled)
			{
				startleTime -= Time.deltaTime;
				if(startleTime < 0)
					startled = false;
			}
			ControlAnim();
		}
	}

	public void ControlCat()
	{
		// While the ball is held, the cat neither moves nor falls.
		if(ballPlaying)
			return;

		if(!jumping)
		{
			if(gameActive)
			{
				Vector3 dir		= (lookAtTarget - transform.position).normalized;
				rotTarget		= Quaternion.LookRotation(dir, Vector3.up);
				
				// Yaw difference to the target, folded into -180..180 so the steer goes the short
				// way round; both yaws are 0..360, so the difference is folded from either side.
				turn			= rotTarget.eulerAngles.y - transform.eulerAngles.y;
				if(turn > 180)
					turn		-= 360;
				else if(turn < -180)
					turn		+= 360;
				// turnMax is 150, so the clamp only trims turns sharper than that.
				turn			= Mathf.Clamp(turn, -turnMax, turnMax);

				// Facing turns toward the target at a rate of turnFactor per second.
				transform.rotation	= Quaternion.Slerp(transform.rotation, rotTarget, Time.deltaTime * turnFactor);
			}

			// tDir 1 accelerates; 0 coasts and brakes.
			float tDir		= 1;

			// The cat only accelerates while facing within 10 degrees of its target and free of
			// any startle, laser or hiss.
			if(Mathf.Abs(turn) > 10 || !inControl || startled || laserPawing || hissing)
				tDir		= 0;

			if(hissing)
				speed *= 0.9f;

			if(tDir == 0)
			{
				if(speed >= 0)
				{
					// Braking grows with grip: grip 2 gives factor 1, and boost grip 6 gives
					// 1+4*1.5 = 7. With decel 0.5, grip 2 and a 0.02 step, speed is multiplied by
					// 0.99.
					speed		*= 1 - (Time.deltaTime * decel * (1 + (grip-2)* 1.5f));
				}else
				{
					// Backward speed dies off at 5 per second, and reverse clears once it is above
					// -0.1.
					speed		*= 1 - (Time.deltaTime * 5);
					if(speed > -0.1f)
						reverse	= false;
				}

				// Zero forward animation speed makes ControlAnim pick Skid.
				animForwardSpeed = 0;

			}else if(tDir > 0)
			{
				// accel grows by 0.05*grip per second up to accelMax; with grip 2 that is 0.1 a
				// second. Speed then gains accel per step, not per second, times 1.5 while
				// boosting, and is capped at speedMax.
				accel			= Mathf.Clamp(accel + (Time.deltaTime * 0.05f * grip), 0, accelMax);
				speed			= Mathf.Clamp(speed + tDir * accel * (boosting ? 1.5f : 1), 0, speedMax);
				animForwardSpeed = Mathf.Clamp01(animForwardSpeed + Time.deltaTime*4);
				if(speed > 0 && reverse)
				{
					PlayAnim("Run", 0.5f, 1);
					reverse = false;
				}
			}else 
			{
				if(speed > 0.1f)
					speed		*= 1 - (Time.deltaTime * 2);
				else
				{
					speed 		= Mathf.Clamp(speed - Time.deltaTime, -1, 1);
					if(speed < 0 && !reverse)
						reverse	= true;
				}
			}

			// Below speed 1 acceleration decays, so a cat that has nearly stopped ramps up again
			// from low.
			if(speed < 1)
				accel *= 0.95f;
			
		}else 
		{
			// In the air only horizontal distance counts; within 2 units the next point is taken
			// while the facing keeps turning toward the rotation chosen at take-off.
			Vector3 lookAtTargetY = lookAtTarget;
			lookAtTargetY.y = transform.position.y;
			if(Vector3.Distance(transform.position, lookAtTargetY) < 2)
				NextTrackpoint( (trackIndex+1) % trackArray.length);
			
			transform.rotation = Quaternion.Slerp(transform.rotation, rotTarget, Time.deltaTime * turnFactor);
		}		

		// Travel heading lags the facing at grip per second, so low grip drifts. The facing is
		// swapped in just long enough to turn the forward speed into a world vector, then
		// restored.
		moveRotation			= Quaternion.Lerp(moveRotation, transform.rotation, Mathf.Clamp01(Time.deltaTime * grip));
		Quaternion tr			= transform.rotation;
		transform.rotation		= moveRotation;
		moveDirection			= transform.TransformDirection(new Vector3(0, 0, speed*speedFactor));
		
		transform.rotation		= tr;

		if(jumping)
		{
			// moveDirection is rebuilt each step, so its y is jump minus gravity. At take-off jump
			// is gravity+jumpSpeed, giving 7+4-7 = 4 upward, and it turns to falling once jump
			// decays below 7.
			moveDirection.y		+= jump;
			jump				*= 1 - Time.deltaTime;

			// grounded still comes from the previous Move here.
			if(grounded)
			{
				jump			= 0;
				jumping			= false;
				if(speed > 0.1f)
					PlayAnim("Run", 0.1f, 1);
				else if(startled)
					PlayAnim("Wait", 0.3f, 1);
				else
					PlayAnim("Wait", 0.3f, 1);
			}
		}

		// Skid is the angle between facing and travel. At 30 degrees with a 0.02 step, speed is
		// multiplied by 1-0.012.
		skid					= Vector3.Angle(transform.forward, moveDirection);
		if(!reverse && grounded)
			speed *= 1-(skid*0.02f*Time.deltaTime);

		// After a boost, speedMax sinks back at 3 per second until it reaches the default.
		if(!boosting && speedMax > speedMaxDefault)
			speedMax -= Time.deltaTime * 3;

		moveDirection.y			-= gravity;
		CollisionFlags controllerFlags		= controller.Move(moveDirection * Time.deltaTime);
		// Only a hit below counts as ground.
		grounded				= (controllerFlags & CollisionFlags.CollidedBelow) != 0;

		// Lean follows turn times speed; turn 30 at speed 5 leans toward -6 degrees. In the air it
		// eases back to 0.
		if(grounded)
			bank				= Mathf.Lerp(bank, -turn * speed * 0.04f, Time.deltaTime * 2);
		else
			bank				= Mathf.Lerp(bank, 0, Time.deltaTime * 4);
		Vector3 catAngles		= catTransform.eulerAngles;
		catAngles.z				= bank;
		catTransform.eulerAngles	= catAngles;


		// Both values are distance per step times 100. If the cat moved under 0.001 units while it
		// should have moved over 0.01, the time adds up, and 3 seconds of that triggers
		// StartUnstuck.
		actualSpeed 			= Vector3.Distance(transform.position, prevPosition) * 100;
		float mySpeed			= speed * speedFactor * Time.deltaTime * 100;
		if(actualSpeed < 0.1f && mySpeed > 1)
		{
			stuckTime += Time.deltaTime;
			if(stuckTime > 3)
				StartUnstuck();
		}else if(stuckTime > 0)
			stuckTime = 0;

		prevPosition			= transform.position;
	}	

	public void StartJump(Vector3 vec)
	{
		jumping					= true;
		jump					= gravity + jumpSpeed;
		// Speed comes from the vector's length minus its y, times 1.1. For example, (3,1,4) gives
		// about 5.10-1 = 4.10, then about 4.51. A straight forward*5 from StartUnstuck gives about
		// 5.5.
		speed					= (vec.magnitude - vec.y) * 1.1f;
		grounded				= false;

		PlayAnim("Jump", 0.2f, 1);
	}

	public void StartUnstuck()
	{
		bool doJump 			= true;
		RaycastHit hit;
		// The ray starts 1 unit up; anything closer than 1 unit ahead puts the cat back on the
		// track instead of jumping.
		if(Physics.Raycast(transform.position + Vector3.up, transform.forward, out hit, 100))
			if(hit.distance < 1)
				doJump 			= false;
		if(doJump)
			StartJump(transform.forward * 5);
		else
			ResetOnTrack();
	
		stuckTime				= 0;
	}

	/*************************** Get the myCat's status *********************************/
	public void GetInfo()
	{
		//check grounded and boost
		height 					= 10000;
		RaycastHit hit;
		// height stays 10000 when no ground is found within 100 units.
		if(Physics.Raycast(transform.position, -Vector3.up, out hit, 100))
		{
			//check boost
			string tag			= hit.collider.gameObject.tag;
			// "Boost" and "Start" surfaces both boost, and SetBoost is called only on a change, so
			// its sound cues fire once. A "Start" surface also counts a lap when readyForNextLap
			// is set.
			if(tag == "Boost" || tag == "Start")
				if(!boosting)
					SetBoost(true);
			if(tag != "Boost" && tag != "Start")
				if(boosting)
					SetBoost(false);

			//check lap passing
			if(tag == "Start" && readyForNextLap)
				NextLap();

			height				= hit.distance - 0.03f;

			if(fallingTime > 0)
				fallingTime		= 0;
		}else
		{
			// Time without ground counts triple while the cat is below the next point's height, so
			// a reset can come after 2/3 of a second instead of 2 seconds.
			fallingTime			+= Time.deltaTime;
			if(transform.position.y < nextTrackPosition.y)
				fallingTime		+= Time.deltaTime*2;
			
			//if unwantedly falling off the track
			if(fallingTime > 2)
				ResetOnTrack();
		}

		// Anything over 0.2 units above ground switches to the Jump clip, even without a jump.
		if(height > 0.2f && animPlaying != "Jump")
			PlayAnim("Jump", 0.2f, 1);
		distanceFromPlayer = Vector3.Distance(transform.position, player.transform.position);
	}
	public float GetBank()				 							{ return bank; }


	/*************************** Boost Control *********************************/
	public void SetBoost(bool b)
	{
		boosting				= b;
		if(boosting)
		{
			// Boost raises the top speed by 30% and sets grip to 6, which swings the travel
			// heading round faster and brakes harder.
			speedMax			= speedMaxDefault * 1.3f;
			grip				= 6;
			sfx.Boost(speed / speedMax);
		}else
		{
			grip				= gripDefault;
			sfx.FadeBoost();
		}
	}


	/*************************** AI control *********************************/
	public void SetTrackpoints(Array arr)							
	{
		// The first target is chosen at once, which indexes the new array.
		trackArray				= arr;
		trackResetIndex			= 0;			
		NextTrackpoint(0);
	}

	public void CheckTrack()
	{
		// Hissing suspends target advance and race-position pacing.
		if(hissing)
			return;
		if(balled)
		{
			if(!ballPlaying)
			{
				// A ball pulls the target onto itself, and reaching within 0.9 units grabs it.
				lookAtTarget = ballFollow.transform.position;
				if(Vector3.Distance(transform.position, lookAtTarget) < 0.9f)
					GrabBall();
			}
		}else
		{
			//goto next track
			if(Vector3.Distance(transform.position, lookAtTarget) < 1)
			{
				// A laser moves the target onto its spot, so reaching it starts pawing once
				// instead of advancing.
				if(lasered)
				{
					if(!laserPawing)
					{
						laserPawing = true;
						PlayAnim("Laser", 0.2f, 1);
						weaponCam = game.SetCatCam(3, transform, null);
						sfx.PlaySFX(3, 1);							//lasered sfx
					}
				}else
					NextTrackpoint( (trackIndex+1) % trackArray.length);
			}
			distanceFromNextTrackpoint = Vector3.Distance(transform.position, lookAtTarget);

			if(!testing)
			{
				// Position is whole track lengths per finished lap plus trackIndex-1 plus the leg
				// fraction, scaled by 1.2 so it reaches 1 early. For example, with 40 points, lap
				// 2, index 11, 10 to start and 4 left: 40+10+0.72 = 50.72.
				float myRacePosition = (((lap-1) * trackArray.length) + (trackIndex-1)) + Mathf.Clamp01(((distanceToNextTrackpoint - distanceFromNextTrackpoint) * 1.2f)/distanceToNextTrackpoint);
				hud.SetRacePosition(catIndex+1, myRacePosition);
				// Gap to the HUD's entry 0, scaled by 100.
				float pDiff = (System.Convert.ToSingle(hud.GetRacePosition(catIndex+1)) - System.Convert.ToSingle(hud.GetRacePosition(0))) * 100;

				// Below position 1 the cat runs 1.5 times faster. Later, being ahead by more than
				// difficulty slows it: with difficulty 10 and gap 15, the factor is 1-5*0.04 =
				// 0.8. Being behind by more than 3 speeds it up, so gap -4 gives 1.4, capped at
				// 1.5.
				speedFactor = myRacePosition >= 1 ? 1 : 1.5f;
				if(!jumping && myRacePosition > 1)
				{
					float diffMax = _Main.difficulty;
					if(pDiff > diffMax)
						speedFactor = Mathf.Clamp(1 -((pDiff-diffMax)*(0.4f/diffMax)), 0.3f, 1);
					else if(pDiff < -3)
						speedFactor = Mathf.Clamp(1 -(pDiff+3)*0.4f, 1, 1.5f);
				}
			}
		}
	}
	public void NextTrackpoint(int i)
	{
		trackIndex = i;
		prevTrackPosition = transform.position;
		// The target is the entry after i, not entry i itself.
		nextTrackPosition = (Vector3)((IList)trackArray[ (i+1) % trackArray.length])[0]; 

		// Passing index 6 or 7 arms the lap count, so the Start tag counts a lap only after that.
		if(trackIndex > 5 && trackIndex < 8 && !readyForNextLap)
			readyForNextLap = true;

		// The previous call found this leg flagged. The cat now faces the next point flat, jumps
		// toward it, and advances once more; the inner call sees readyToJump false and stops
		// there.
		if(readyToJump)
		{
			Vector3 dir		= nextTrackPosition;
			dir.y			= transform.position.y;
			dir				= (dir - transform.position).normalized;

			rotTarget		= Quaternion.LookRotation(dir, Vector3.up);
			lookAtTarget	= nextTrackPosition;
			readyToJump		= false;
			
			StartJump(transform.position - nextTrackPosition);
			NextTrackpoint( (trackIndex+1) % trackArray.length);
		}else
		{
			// The flag is read from the point being aimed at, so the jump happens on arriving
			// there.
			int jumpCheck	= System.Convert.ToInt32(((IList)trackArray[(i+1) % trackArray.length])[1]);
			readyToJump		= false;
			if(raceDirection == 0 && jumpCheck == 1 || raceDirection == 1 && jumpCheck == 2)
				readyToJump = true;

			// Ordinary points get up to one unit of random offset, kept at the point's height, to
			// vary the line; jump points are aimed exactly.
			lookAtTarget			= nextTrackPosition + (!readyToJump ? Random.insideUnitSphere : Vector3.zero);
			lookAtTarget.y			= nextTrackPosition.y;
		}
		distanceToNextTrackpoint= Vector3.Distance(transform.position, lookAtTarget);
		
	}
	public void ResetOnTrack()
	{
		print("-------------------reset on track");
		// Backs up three points but never below the last reset point. For example, index 10 with
		// reset 4 gives 7; a second reset at 8 gives 5, which is raised to 7.
		trackIndex -= 3;
		if(trackIndex < trackResetIndex)
			trackIndex = trackResetIndex;
		else if(trackIndex < 0)
			trackIndex += trackArray.length;
		trackResetIndex		= trackIndex;
		NextTrackpoint(trackIndex);

		// The cat is placed on the point itself and faces the following one horizontally, at zero
		// speed and without boost.
		transform.position	= (Vector3)((IList)trackArray[trackIndex])[0];
		int nextInd			= (trackIndex+1) % trackArray.length;
		Vector3 nextPos		= (Vector3)((IList)trackArray[nextInd])[0];
		nextPos.y			= transform.position.y;
		transform.LookAt(nextPos);
		speed				= 0;
		SetBoost(false);
		PlayAnim("Wait", 0, 1);
	}

	public void NextLap()
	{
		// On the last lap GameOver is called, but the target still returns to point 0.
		if(lap == lapTotal)
			GameOver();
		else
		{
			lap++;
			trackResetIndex = 0;
		}
		NextTrackpoint(0);

		readyForNextLap			= false;
	}


	/*************************** Weapon *********************************/
	public void CollectWeapon(int i, WeaponControl wc)
	{
		weaponNum = i;
		weapon = wc;
		firingWeapon = false;
		// The weapon is held for 6 times difficulty2 seconds; a laser also gets 2 seconds of
		// firing power.
		weaponTime = 6 * _Main.difficulty2;
		if(weaponNum == 2)
		{
			weaponPower = 2;
			laserLock = false;
		}
		weapon.transform.parent = weaponAttachPoint;
		weapon.transform.localPosition = Vector3.zero;
		weapon.transform.localRotation = Quaternion.identity;
	}
	public int GetWeaponNum()			
	{
		return weaponNum;
	}
	public void CheckWeapon()									//check if he should fire or not
	{
		// The weapon object can disappear while held, which drops the slot.
		if(weapon == null)
		{
			weaponNum = -1;
			return;
		}

		weaponTime -= Time.deltaTime;
		if(weaponTime < 0)
		{
			weapon.DropWeapon();
			weaponNum = -1;
			return;
		}

		RaycastHit hit;
		Vector3 pos;
		Vector3 dir;
		float dist;
		if(weaponNum == 0)					//firecracker
		{
			// Firecracker goes off when the player is within 3 units.
			if(distanceFromPlayer < 3)
				FireWeapon();
		}else if(weaponNum == 1)			//ball
		{
			// Ball fires at 2 to 6 units, only if a 7-unit ray toward the player's body first hits
			// an object named "Cat".
			if(distanceFromPlayer > 2 && distanceFromPlayer < 6)
			{
				pos					= transform.position + Vector3.up;
				dir					= (player.transform.position + Vector3.up*0.3f - pos).normalized;
				if(Physics.Raycast(pos, dir, out hit, 7))
					if(hit.collider.gameObject.name == "Cat")
						FireWeapon();
			}
		}else if(weaponNum == 2)			//laser
		{
			bool playerBehind = Utility.isBehind(transform.position+transform.forward, transform.forward, player.transform.position);
			// While locked, the laser keeps firing. The lock breaks when playerBehind is true or
			// something blocks the ray more than 2 units short of the player; otherwise the power
			// drains, and the weapon is dropped when it runs out.
			if(laserLock)		//laser is targeting you from distance
			{
				weapon.FireLaser();
				pos = transform.position + Vector3.up;
				if(playerBehind)	// battle lost if you pass the front line
					laserLock = false;
				dir = (player.transform.position + Vector3.up*0.3f - pos).normalized;
				if(Physics.Raycast(pos, dir, out hit, 50) && hit.distance < distanceFromPlayer-2)
					laserLock = false;

				if(!laserLock)
					player.StopLasered();
				else
				{
					weaponPower			-= Time.deltaTime;
					if(weaponPower < 0)
					{
						player.StopLasered();
						weaponNum		= -1;
						weapon.DropWeapon();
					}
				}
			}else
			{
				// The point is as far ahead along the facing as the player is away, so dist
				// measures how far the player sits off the aim line. For example, a player 5 units
				// away and 0.8 off the line is locked.
				pos	= transform.position + transform.forward*distanceFromPlayer;
				dist = Vector3.Distance(pos, player.transform.position);
				if(distanceFromPlayer > 2 && dist < 2 && !playerBehind)
				{
					firingWeapon = true;
					if(dist < 1)
					{
						laserLock = true;
						weapon.SetLaserLock(true);
						player.Lasered();
					}else
					{
						weapon.FireLaser();
						weaponPower -= Time.deltaTime;
						if(weaponPower < 0)
						{
							player.StopLasered();
							weaponNum = -1;
							weapon.DropWeapon();
						}
					}
				}else if(firingWeapon == true)
				{
					firingWeapon = false;
					weapon.StopLaser();
					player.StopLasered();

				}
			}
		}else if(weaponNum == 3)			//hologram disc
		{
			// Same test aimed backward, with a 4-unit window, so the disc is thrown at a player
			// behind.
			pos	= transform.position - transform.forward*distanceFromPlayer;

			dist = Vector3.Distance(pos, player.transform.position);
			if(distanceFromPlayer > 4 && dist < 4)
				FireWeapon();
		}
	}
	public void FireWeapon()
	{
		if(weaponNum == 0)					//firecracker
		{
			// The firecracker object stays attached until its fifth burst drops it; the others are
			// dropped as their projectile spawns.
			firecrackerExplosions = 0;
			FirecrackerExplode();
			weapon.FirecrackerExplode();
			sfx.PlaySFX(0, 1);
		}else{
			if(weaponNum == 1)			//ball
			{
				BallWeapon pb = (BallWeapon)Instantiate(game.GetBallProjectile(), weapon.transform.position + weapon.transform.up*0.6f, Quaternion.identity);
				Vector3 dir = (player.transform.position - transform.position).normalized;
				// The aim is tipped up by at most 0.2 toward vertical, and the force grows with
				// distance times 40.
				pb.Fire( Vector3.MoveTowards(dir, Vector3.up, 0.2f) * distanceFromPlayer * 40, collider, catIndex, game.GetOpponents());
				weapon.DropWeapon();
				sfx.PlaySFX(1, 1);
			}else if(weaponNum == 3)	//hologram disc
			{
				HologramWeapon ph = (HologramWeapon)Instantiate(game.GetHologramDisc(), weapon.transform.position + weapon.transform.up*0.7f + weapon.transform.forward*0.3f, Quaternion.identity);
				// The disc is thrown backward, tipped up by 0.7, with force distance times 20.
				ph.Fire( Vector3.MoveTowards(-transform.forward, Vector3.up, 0.7f) * distanceFromPlayer * 20, collider, catIndex, game.GetOpponents());
				weapon.DropWeapon();
				sfx.PlaySFX(1, 1);
			}
		}
		weaponNum = -1;
	}

	public void FirecrackerExplode()
	{
		Transform pfc = game.GetFirecrackerSparks();
		Vector3 pos = weapon.transform.position + weapon.transform.up*0.5f + weapon.transform.right*Random.Range(-0.1f, 0.1f);
		Instantiate(pfc, pos, weapon.transform.rotation);
		
		firecrackerExplosions ++;
		// Bursts repeat every 0.2 seconds through Invoke, five in all.
		if(firecrackerExplosions == 5)
			weapon.DropWeapon();
		else
			Invoke("FirecrackerExplode", 0.2f);
	}

	public void HitByWeapon(int i)
	{
		if(i == 0)						//if hit by firework
		{
			if(!startled)
			{
				// Only a firecracker (0) is handled: a 20% higher hop from rest, then 3 seconds in
				// which ControlCat will not accelerate.
				jumping				= true;
				jump				= gravity + jumpSpeed * 1.2f;
				speed				= 0;
				grounded			= false;

				PlayAnim("Startlejump", 0.2f, 1.5f);
				startled			= true;
				startleTime			= 3;
				game.SetCatCam(1, transform, null);
				sfx.PlaySFX(2, 1);							//started sfx
			}
		}
	}


	/*************************** Plot *********************************/
	public void Lasered(bool las, Vector3 pos)
	{
		if(las)
		{
			// Only the first laser call saves the race target; later calls just move the target to
			// the new spot.
			if(!lasered)
			{
				lookAtTargetDefault = lookAtTarget;
				lasered = true;
			}
			lookAtTarget = pos;
		}else if(lasered)
		{
			lookAtTarget = lookAtTargetDefault;
			if(weaponCam)
				game.ClearCatCam();

			lasered = laserPawing = weaponCam = false;

		}
	}

	public void Balled(bool b, BallWeapon ball)
	{
		if(b)
		{
			// Each Balled(true) saves the current target as the one to restore.
			lookAtTargetDefault = lookAtTarget;
			balled = true;
			ballFollow = ball;
		}else
		{
			balled = ballPlaying = false;
			lookAtTarget = lookAtTargetDefault;
		}
	}
	public void GrabBall()
	{
		ballFollow.Grabbed(weaponAttachPoint);
		PlayAnim("JumpBall", 0.2f, 1);
		speed = 0;
		ballPlaying = true;
		// ballPlaying freezes ControlCat until FinishBallPlaying runs 3.5 seconds later and
		// restores the target.
		Invoke("FinishBallPlaying", 3.5f);
		game.SetCatCam(2, transform, null);
		sfx.PlaySFX(3, 1);								//lasered sfx
	}
	public void FinishBallPlaying()
	{
		ballFollow.DestroyMe();
		Balled(false, null);
		game.ClearCatCam();
	}

	public void StartHiss(Transform tx)
	{
		if(!hissing)
		{
			lookAtTargetDefault = lookAtTarget;
			hissing = true;
			lookAtTarget = tx.position;
			// Speed is halved once here, and ControlCat keeps multiplying it by 0.9 each step
			// while hissing.
			speed *= 0.5f;
			PlayAnim("Hiss", 0.2f, 1);
			game.SetCatCam(4, transform, tx);
			sfx.PlaySFX(4, 1);							//hiss sfx
		}
	}
	public void StopHiss()
	{
		if(hissing)
		{
			hissing = false;
			lookAtTarget = lookAtTargetDefault;
		}
	}

	/*************************** Hologram Layer *********************************/

	public void SetOverlay(int i)
	{
		print("*********************** ol: "+i);
		overlay = i;
		hud.SetOverlay(i);
	}


	/*************************** Animation Control *********************************/
	public void PlayAnim(string str, float t, float sp)
	{
		// Starting a run clip resets animSkidTimer; the name and rate are recorded because other
		// code compares against animPlaying.
		if(str == "Run" || str == "RunAlt1" || str=="RunAlt2")
			animSkidTimer = 0;
			
		anim.PlayAnim(str, t, sp);
		animPlaying = str;
		animSpeed = sp;
	}
	public void SetAnimRate(float sp)
	{
		anim.SetAnimRate(sp);
		animSpeed = sp;
	}
	public void ControlAnim()
	{
		// In the air the jump clip is left alone.
		if(jumping || height > 0.1f )	return;
		if(reverse)
		{
			if(animPlaying != "Walk")
				PlayAnim("Walk", 0.5f, speed);
			SetAnimRate(speed);
		}else if(animPlaying == "Wait")
		{
			// Leaving Wait for Run needs speed above 0.1.
			if(speed > 0.1f)
				PlayAnim("Run", 0.5f, 1);
		}else
		{
			if(laserPawing || ballPlaying || hissing)
				return;

			if(speed < 0.1f)
			{
				// The first stop skips the Wait switch with 95% chance per frame, so it comes
				// after about 20 frames on average; later stops switch at once.
				if(delayAnim && Random.value < 0.95f)
					return;
				PlayAnim("Wait", 0.5f, 1);
				if(delayAnim)
					delayAnim = false;
			}
			else
			{
				// Zero forward animation speed means the cat is coasting or braking, shown as
				// Skid.
				if(animForwardSpeed == 0)
				{
					if(animPlaying != "Skid")
						PlayAnim("Skid", 0.5f, 1);
				}
				else
				{
					// Under 20 degrees of skid it plays a plain run; otherwise the side run
					// follows the lean's sign. The rate follows animForwardSpeed, which ramps from
					// 0 to 1 over a quarter second.
					if(skid < 20)
					{
						if(animPlaying != "Run")
							PlayAnim("Run", 0.5f, animForwardSpeed);
					}else
					{
						if(bank < 0 && animPlaying != "RunAlt1")
							PlayAnim("RunAlt1", 0.3f, animForwardSpeed);
						else if(bank > 0 && animPlaying != "RunAlt2")
							PlayAnim("RunAlt2", 0.3f, animForwardSpeed);
					}
					SetAnimRate(animForwardSpeed);
				}
				animSkidTimer += Time.deltaTime;
			}	
		}
	}

	public void MuteFx(bool m)
	{
		sfx.SetMute(m);
	}

    public void OnControllerColliderHit (ControllerColliderHit hit) {

        // Only non-kinematic rigidbodies are pushed.
        Rigidbody myRigidBody = hit.collider.attachedRigidbody;
        if (myRigidBody == null || myRigidBody.isKinematic)
            return;

        Vector3 dir = (hit.transform.position - transform.position);
        // Vertical push is cut to a fifth before normalizing, and the force scales with speed
        // times 0.8, so a stopped cat pushes nothing.
        dir.y *= 0.2f;
        
        myRigidBody.AddForce(dir.normalized*speed*0.8f);
    }
}
