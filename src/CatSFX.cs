/*
 * Drives one cat's engine-like audio: Awake finds five child audio sources, silences the run, idle
 * and skid loops and starts them playing, and each later SetData call eases those loop volumes
 * toward targets derived from speed, animation name, animation speed and skid. Only a cat marked
 * by SetIsPlayer gets the idle loop, the acceleration sound and boost sounds. A muted flag, set by
 * SetMute or by the global sfxOn switch being off, makes SetData do nothing. PlaySFX plays one
 * clip from sfxClips on the object's own source, and FadeBoost lowers the boost volume by
 * re-invoking itself every 0.05 s.
 */
using UnityEngine;

[System.Serializable]
public class CatSFX : MonoBehaviour
{
private GameControl game;
private bool isPlayer;
private bool muted;

private AudioSource runSource;
private AudioSource idleSource;
private AudioSource skidSource;
private AudioSource boostSource;
private AudioSource accelSource;
private AudioSource sfxSource;

private float runTarget;
private float idleTarget;
private float skidTarget;

public AudioClip[] sfxClips;

//-----------------------------------------------------------------

public virtual void Awake ()  {
	game = (GameControl)FindObjectOfType(typeof(GameControl));
	
	runSource = (AudioSource)transform.Find("RunFX").gameObject.GetComponent(typeof(AudioSource));
	idleSource = (AudioSource)transform.Find("IdleFX").gameObject.GetComponent(typeof(AudioSource));
	skidSource = (AudioSource)transform.Find("SkidFX").gameObject.GetComponent(typeof(AudioSource));
	boostSource = (AudioSource)transform.Find("BoostFX").gameObject.GetComponent(typeof(AudioSource));
	accelSource = (AudioSource)transform.Find("AccelFX").gameObject.GetComponent(typeof(AudioSource));
	sfxSource = this.audio;

	// The loops run continuously from here on, and only their volume changes, so they start silent
	// until SetData raises them.
	runSource.volume = idleSource.volume = skidSource.volume = 0.0f;
	runSource.Play();
	idleSource.Play();
	skidSource.Play();
}

//-----------------------------------------------------------------

public virtual void Update ()  {}

public virtual void SetIsPlayer () {isPlayer = true;}

public virtual void SetMute (bool m)  {
	muted = m;
	
	if (muted)
		runSource.volume = idleSource.volume = skidSource.volume = 0.0f;
}

//-----------------------------------------------------------------

public virtual void SetData (float speed, string anim, float animSpeed, float skid)  {
	if (muted)  
		return;

	// Once this mutes the cat, the early return above skips every later call, even if sfxOn comes
	// back, until SetMute(false) is called.
	if (!GameControl.sfxOn)  {
		SetMute (true);
		return;
	}

	if (isPlayer)  {
		if (anim == "Wait" || anim == "Walk")
			idleTarget = 0.6f;
		else
			idleTarget = 0.0f;
		
		// Lerp by a deltaTime-scaled factor gives an exponential ease: at 60 fps the factor is
		// about 0.033, so the volume closes roughly 3% of the gap each frame.
		idleSource.volume = Mathf.Lerp (idleSource.volume, idleTarget, Time.deltaTime * 2);
	}

	if (anim == "Jump" || anim == "Walk" || anim == "Skid")
		runTarget = 0.0f;
	else 
		runTarget = Mathf.Clamp01(speed * 0.04f);
	
	runSource.volume = Mathf.Lerp (runSource.volume, runTarget, Time.deltaTime * 5);
		
	skidTarget = 0.0f;
	
	if (anim == "Skid")
		skidTarget = Mathf.Clamp01((speed - 2) * 0.6f);
	else if (anim == "Run" || anim == "RunAlt1" || anim == "RunAlt2" || anim == "Skid") 
		skidTarget = Mathf.Clamp01((speed - 1) * (skid - 20) / 150);
	
	skidSource.volume = Mathf.Lerp (skidSource.volume, skidTarget, Time.deltaTime * 10);

	if (isPlayer)
		if (anim == "Run" || anim == "RunAlt1" || anim == "RunAlt2")
			if (animSpeed > 0.9f && speed < 3 && !accelSource.isPlaying)
				accelSource.Play();

}

//-----------------------------------------------------------------

public virtual void PlaySFX (int fx, float vol)  {
	if (!GameControl.sfxOn)
		return;
		
	this.audio.volume = vol;
	this.audio.clip = sfxClips[fx];
	this.audio.Play();
}


//-----------------------------------------------------------------

public virtual void Boost (float vol)  {
	if (isPlayer && GameControl.sfxOn)  {
		boostSource.volume = vol;
		boostSource.Play();
	}
}


//-----------------------------------------------------------------

public virtual void FadeBoost ()  {
	if (isPlayer && GameControl.sfxOn)  {
		// Starting from 1.0 this takes 20 steps, about one second, to reach silence.
		boostSource.volume = Mathf.Clamp01(boostSource.volume - 0.05f);
		
		if (boostSource.volume > 0)
			Invoke ("FadeBoost", 0.05f);
	}
}
}
