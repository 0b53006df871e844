/*
 * Drives the main camera. In mode 5 it eases toward a menu position behind the target; in any mode
 * other than 5 and 23 it follows the target from a point given by GetFollow. Each LateUpdate then
 * applies FOV boost, shake and weapon-TV sliding. Other scripts steer it through SetMode,
 * SetBoost, SetOffsets, Shake, SetWeaponTV and SetImageEffects. Awake expects a CatControl in the
 * scene and a child named WeaponTV.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

	public bool disableMotionBlur;

	CharacterController catController;

	CatControl player;
	Transform weaponTV;
	int weaponTVMode;

	int mode;
	
	//follow cat
	Transform target;
	public static Vector3 targetPos;
	public float targetHeight = 0.3f;
	public float distance = 0.8f;
	public float height = 0.5f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 5.0f;
	/// <summary>
	/// Turn-catch-up rate for GetFollow: it grows by one per second up to rotationDamping, and
	/// SetLookAt resets it to zero so the camera swings gently at first.
	/// </summary>
	float rotationInc = 5.0f;
	float heightExtra;
	
	int lookAtMode;
	
	Vector3 lookAtPos, menuPos;
	
	Vector3 worldUp;
	float timer;
	
	//camera positions
	Vector3 posOffset, lookAtOffset;
	Vector3 posOffsetTarget, lookAtOffsetTarget;
	
	//fov vars
	float fovDefault, fovTarget;
	float distanceFactor = 1.0f;
	
	//boost fov
	bool boosting;
	
	//image effects
	bool fxOn;
	MotionBlur motionBlur;
	Fisheye fishEye;
	SSAOEffect ssao;
	BloomAndFlares bloom;

	//motion blur change stuff
	bool blurChanging;
	
	//camera shake
	float shakePower;
	float shakeDecay;
	
    void Awake()
    {
        player = (CatControl)FindObjectOfType( typeof( CatControl ) );
        target = player.transform;
        catController = (CharacterController)player.gameObject.GetComponent( typeof( CharacterController ) );

        weaponTV = transform.Find("WeaponTV");
        weaponTVMode = 0;
        Vector3 tvPos = weaponTV.localPosition;
        // Parking the TV 1000 units down in camera space keeps it out of view until SetWeaponTV is
        // called.
        tvPos.y = -1000;
        weaponTV.localPosition = tvPos;
        
        worldUp = Vector3.up;
        posOffset = lookAtOffset = posOffsetTarget = lookAtOffsetTarget = Vector3.zero;
        
        fovDefault = 90;
        
        boosting = blurChanging = false;
        
        motionBlur = (MotionBlur)FindObjectOfType(typeof(MotionBlur));
        fishEye = (Fisheye)FindObjectOfType(typeof(Fisheye));
        ssao = (SSAOEffect)FindObjectOfType(typeof(SSAOEffect));
        bloom = (BloomAndFlares)FindObjectOfType(typeof(BloomAndFlares));

        if(disableMotionBlur)
            motionBlur.enabled = false;

        // A level named Game starts in menu mode; any other level starts following.
        if( Application.loadedLevelName == "Game" )
            SetMode(5);
        else
            SetMode(0);


        // Snaps straight to the follow pose and default FOV, so the first frames do not sweep in
        // from the scene origin.
        UpdateCam();

        if(!SystemInfo.supportsImageEffects)
            SetImageEffects(false);

    }

	public void Start() {
	}

	//main update
	public void LateUpdate()
    {
        if( mode == 5 )
        {
            Menu();
        }
		else if(mode != 23)
        {
            Follow();

            if(blurChanging)
            {
                // After leaving the menu, blur falls 0.5 per second to a floor of 0.2; from the
                // menu's 0.9 that takes 1.4 seconds.
                motionBlur.blurAmount -= Time.deltaTime * 0.5f;
                if( motionBlur.blurAmount < 0.2f )
                {
                    motionBlur.blurAmount = 0.2f;
                    blurChanging = false;
                }
            }
        }
	
        //boosting and fish eye wrapping:
        if(boosting)
            UpdateBoost();

        //backbone jerk:
        if( shakePower > 0 )
        {
            shakePower -= Time.deltaTime * shakeDecay;
            // Each axis gets a random tilt within plus or minus shakePower, and the power falls
            // linearly: Shake(2, 4) lasts half a second.
            transform.Rotate( GetShake( shakePower ), GetShake( shakePower ), GetShake( shakePower ) );
        }
        
        //weapon tv appearing:
        if( weaponTVMode > 0 )
        {
            // Mode 1 eases the TV into view; mode 2 eases it back toward its start pose, and once
            // x passes 0.58 it is parked below and the mode returns to 0.
            if( weaponTVMode == 1 )
                weaponTV.localPosition = Vector3.Lerp( weaponTV.localPosition, new Vector3( 0.356f, 0.15f, 0.333f ), Time.deltaTime * 10 );
            else
            {
                if( weaponTV.localPosition.x > 0.58f )
                {
                    Vector3 hiddenPos = weaponTV.localPosition;
                    hiddenPos.y = -1000;
                    weaponTV.localPosition = hiddenPos;
                    weaponTVMode = 0;
                }
                else
                    weaponTV.localPosition = Vector3.Lerp( weaponTV.localPosition, new Vector3( 0.6f, 0.08f, 0.12f ), Time.deltaTime * 10 );
            }
        }

    }
	
	//set target to follow
	public void SetTarget(Transform tx) {
		target = tx;
        catController = (CharacterController)target.gameObject.GetComponent( typeof( CharacterController ) );
	}
	
	//menu position
	public void SetMenuPos(Vector3 pos) {
		menuPos = pos;	
	}
	
	//enable image effects
	public void SetImageEffects( bool en )
    {
        if(!SystemInfo.supportsImageEffects)
            en = false;

        // One chained assignment gives fxOn and all four effects the same state; motion blur is
        // then switched off again when disableMotionBlur is set.
        fxOn = motionBlur.enabled = fishEye.enabled = ssao.enabled = bloom.enabled = en;
        if(disableMotionBlur)
            motionBlur.enabled = false;
	}

    public void SetBloom( float b )
    {
        bloom.bloomIntensity = b;
    }
	
	//set the mode of the camera; 5 = menu
	public void SetMode(int m) {
		// Resetting timer makes Follow blend from wherever the camera is over about one second.
		timer = 0;
		mode = m;
		// The else pairs with the inner if: entering the menu with effects on sets heavy blur,
		// while any other change with effects on starts the blur fade.
		if( !disableMotionBlur )
			if( mode == 5 && fxOn )
				motionBlur.blurAmount = 0.9f;
			else
				if( fxOn ) blurChanging = true;
	}
	
	public int GetMode() {
      return mode;
	}
	
	//set FOV
	public void SetFOV(float f) {
			fovTarget = f;
	}
	
	//set fov
	public void SetBoost(bool b) {
		if(b) {
			boosting = true;
			// SetBoost(false) only retargets the FOV; boosting stays true until UpdateBoost
			// reaches the default and clears it.
			SetFOV(105);
		}
		else
			SetFOV(fovDefault);
	}
	
	//set look at mode
	public void SetLookAt(int la) {
		lookAtMode = la;
		rotationInc = 0;
	}
	
	//update cam
	public void UpdateCam()
    {
		camera.fieldOfView = fovTarget = fovDefault;

        Quaternion rotation = Quaternion.Euler( 0,target.eulerAngles.y,0 );
        Vector3 vec = target.position;
        vec.y += targetHeight;
        // With the defaults the camera sits 0.8 behind and 0.5 above a point 0.3 above the
        // target's pivot, along the target's yaw.
        transform.position = vec + (rotation * new Vector3( 0,height,-distance ));

        transform.LookAt( vec, Vector3.up );

	}

	public void SetOffsets(Vector3 pos, Vector3 lookAt) {
		posOffsetTarget = pos;
		lookAtOffsetTarget = lookAt;

	}

	public void SetWeaponTV(bool wa) {
		// true slides the TV in from its start pose; false slides it out, and LateUpdate hides it
		// at the end.
		weaponTVMode = wa ? 1 : 2;
		if( wa )
			weaponTV.localPosition = new Vector3 (0.6f,0.08f,0.12f);
	}
	
	//menu mode
	public void Menu()
    {
		// Drifts toward three units behind the menu point along the target's facing, looking well
		// above and ahead of it.
		transform.position = Vector3.Lerp( transform.position, menuPos - target.forward * 3, Time.deltaTime * 2 );
		transform.LookAt( transform.position + Vector3.up * 8 + target.forward * 5 );
	}

	public void Follow()
    {
        Vector3 vecGoal = GetFollow() + posOffset;
         // For the first second after SetMode, the lerp factor timer grows from 0 to 1, easing
         // into the goal; after that the camera locks onto it.
         if(timer > 1)
            transform.position = vecGoal;
        else
            transform.position = Vector3.Lerp(transform.position,vecGoal,timer);

        posOffset = Vector3.Lerp( posOffset, posOffsetTarget, Time.deltaTime );
        lookAtPos = target.position + new Vector3 (0,targetHeight,0);
        transform.LookAt( lookAtPos, Vector3.up );

        // Rolls against the player's bank at a fifth of its value.
        transform.Rotate( 0,0, player.GetBank() * -0.2f );

		timer += Time.deltaTime;
	}

    public void Leap()
    {
        // Only the side effects are used here: the call still updates heightExtra and rotationInc,
        // but the position is left alone.
        GetFollow();
        posOffset = Vector3.Lerp( posOffset, posOffsetTarget, Mathf.Clamp01( timer ) );
        lookAtPos = target.position + new Vector3 (0,targetHeight,0);
        transform.LookAt( lookAtPos, Vector3.up );

        transform.Rotate( 0,0, player.GetBank() * -0.2f );

		timer += Time.deltaTime;
    }
	
	public void UpdateBoost()
    {
        float dis = Mathf.Abs(camera.fieldOfView - fovTarget);
        if( dis > 0.0f )
        {
            // Fisheye strength scales with the FOV gain: 0.02 at the default 90 and 0.03 at the
            // boost 105, with blur ten times that (0.2 or 0.3).
            float bg = 0.02f + ( fovTarget - fovDefault ) / 1500;
            float bm = bg * 10;

            float step = Time.deltaTime * 4;
            // Once the gap is under one step, the values are set exactly, so the boost can end.
            if( dis < step )
            {
                camera.fieldOfView = fovTarget;
                if(fxOn)
                {
                    fishEye.strengthX = fishEye.strengthY = bg;
                    if(!disableMotionBlur)
                       motionBlur.blurAmount = bm;
                }
                if(fovTarget == fovDefault)
                    boosting = false;
            }
            else
            {
                // Lerping by a fixed fraction closes a share of the remaining gap each frame, so
                // the FOV approaches its target smoothly.
                camera.fieldOfView = Mathf.Lerp( camera.fieldOfView, fovTarget, step );
                if(fxOn)
                {
                    fishEye.strengthX = fishEye.strengthY = Mathf.Lerp( fishEye.strengthX, bg, step );
                    if(!disableMotionBlur)
                        motionBlur.blurAmount = Mathf.Lerp( motionBlur.blurAmount, bm, step );
                }
            }
        }
	}


    public Vector3 GetFollow3() {
        // Places the camera a distance behind the direction of travel, raised 1.5 times
        // targetHeight.
        Vector3 followPos = target.position + new Vector3( 0, targetHeight * 1.5f, 0 ) + catController.velocity.normalized * -distance;
        return followPos;
    }

	public Vector3 GetFollow()
    {
        //horizontal heading
        Vector3 vecVel = catController.velocity;
        vecVel.y  = 0;
        
        float heading;
        // Below 0.5 units per second the velocity direction is unreliable, so the target's own
        // facing is used.
        if(vecVel.magnitude > 0.5f)
            heading = Quaternion.LookRotation(vecVel).eulerAngles.y;
        else
            heading = target.eulerAngles.y;
            
        //camera's distance is affected by speed
        float distCamPtg = 1.0f + vecVel.magnitude * 0.02f;

        //height heading is affected by moving up and down
        float catPitch = target.eulerAngles.x;
        // Euler x lies in 0..360, so 350 becomes -10 and heightHeading becomes -0.5.
        if( catPitch > 90)
            catPitch -= 360;
        float heightHeading = catPitch * 0.05f;

        float rotationHeading = transform.eulerAngles.y;
        
        heightExtra = Mathf.Lerp (heightExtra, heightHeading , heightDamping * Time.deltaTime);
        
        float hh = height + heightExtra;
        
        if( rotationInc < rotationDamping )
            rotationInc += Time.deltaTime;
        rotationHeading = Mathf.LerpAngle( rotationHeading, heading, rotationInc * Time.deltaTime );
        Quaternion rotation = Quaternion.Euler( 0,rotationHeading,0 );

        // A wider FOV pulls the camera in: at 105 the factor is 1 - 15*0.015 = 0.775.
        float distCamPtgFov = 1 - ( camera.fieldOfView - fovDefault ) * 0.015f;

        return target.position + new Vector3( 0, targetHeight, 0 ) + rotation * new Vector3( 0,hh * distCamPtgFov,-distance * distCamPtg * distCamPtgFov );
    }

	//shake
	public void Shake( float p, float d ) {
		shakePower = p;
		shakeDecay = d;
	}
	
	public float GetShake( float p ) {
		// The difference of two uniform values lies in plus or minus p and clusters around zero.
		return ( Random.value - Random.value ) * p;
	}
	
	//cast ray from target
	public object castFromTarget(Vector3 tnSource, Vector3 tnTarget)
    {

        float distance = Vector3.Distance(tnSource,tnTarget);

		RaycastHit hit;
		hit = new RaycastHit();
		// Only layer 8 is tested.
		int layerMask = (1 << 8);
        Vector3 dir = (tnTarget-tnSource).normalized;

		// Returns the boxed hit point when something on layer 8 lies before tnTarget, otherwise
		// null, so callers must check for null before unboxing a Vector3.
		if(Physics.Raycast(tnSource, dir, out hit, 100,layerMask)) {
            if( hit.distance < distance )
			    return hit.point;
        }
		return null;
	}
}
