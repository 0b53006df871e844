using System;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class WeaponControl : MonoBehaviour
{
	private GameControl game;
	private int state;
	private int type;
	private UnityScript.Lang.Array cats;
	private CatControl player;
	private int trackIndex;
	private int firedByNum;
	private Transform laser;
	private LineRenderer laserBeam;
	private AudioSource laserSFX;
	private bool laserLock;
	private GameObject glow;
	private float opponentPickupRange;

	public WeaponControl()
	{
		opponentPickupRange = 1.2f;
	}

	public virtual void Awake()
	{
		game = (GameControl)FindObjectOfType(typeof(GameControl));
		player = (CatControl)FindObjectOfType(typeof(CatControl));
		glow = ((Component)((Component)this).transform.Find("Glow")).gameObject;
	}

	public virtual void Update()
	{
		if (cats.length == 0)
		{
			return;
		}
		if (state == 0)
		{
			((Component)this).transform.Rotate(0, 30 * Time.deltaTime, 0);
			float num = Vector3.Distance(((Component)this).transform.position + Vector3.up * 0.4f, ((Component)player).transform.position);
			// The player is checked first, so the player wins a tie. Only a cat without a weapon
			// can pick it up.
			if (num < 1.2f && player.GetWeaponNum() < 0)
			{
				firedByNum = -1;
				AttachToCat(null);
			}
			else
			{
				for (int i = 0; i < cats.length; i++)
				{
					OpponentControl opponentControl = (OpponentControl)cats[i];
					num = Vector3.Distance(((Component)this).transform.position + Vector3.up * 0.4f, ((Component)opponentControl).transform.position);
					if (num < opponentPickupRange && opponentControl.GetWeaponNum() < 0)
					{
						firedByNum = i;
						AttachToCat(opponentControl);
						break;
					}
				}
			}
		}
	}

	public virtual void Setup(int t, UnityScript.Lang.Array arr, float diff)
	{
		type = t;
		cats = arr;
		opponentPickupRange = 1.2f;
	}

	public virtual void SetTrackIndex(int i)
	{
		trackIndex = i;
	}

	public virtual void SetState(int i)
	{
		state = i;
	}

	public virtual int GetState()
	{
		return state;
	}

	public virtual bool IsOkToClear()
	{
		int num = 0;
		num = player.GetTrackIndex() - trackIndex;
		// Clearable only while still unclaimed and when the player is more than 5 indices ahead or
		// more than 20 behind. For example, player 30 and weapon 24 give 6, so it is clearable.
		return (state == 0 && (num > 5 || num < -20)) ? true : false;
	}

	public virtual void AttachToCat(OpponentControl opp)
	{
		UnityEngine.Object.Destroy((UnityEngine.Object)glow);
		if (opp == null)
		{
			player.CollectWeapon(type, this);
		}
		else
		{
			opp.CollectWeapon(type, this);
		}
		if (type == 2)
		{
			SetupLaser();
		}
		// State 1 ends the spinning and pickup checks in Update.
		state = 1;
		if (GameControl.sfxOn)
		{
			((Component)this).audio.Play();
		}
	}

	public virtual void DropWeapon()
	{
		if (type == 2)
		{
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cats);
			while (enumerator.MoveNext())
			{
				OpponentControl opponentControl = (OpponentControl)enumerator.Current;
				// Clear every opponent's dazzle before the laser is destroyed, so none stays
				// lasered.
				opponentControl.Lasered(false, Vector3.zero);
				UnityRuntimeServices.Update(enumerator, (object)opponentControl);
			}
			if (laser != null)
			{
				UnityEngine.Object.Destroy((UnityEngine.Object)((Component)laser).gameObject);
			}
		}
		// Unity reports a destroyed object as null, and the glow is already gone once attached.
		if (glow != null)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)glow);
		}
		if (((Component)this).gameObject != null)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)((Component)this).gameObject);
		}
	}

	public virtual void FirecrackerExplode()
	{
		// An opponent holds it, so the player is hit at any distance. The holder's own index is
		// skipped below.
		if (firedByNum >= 0)
		{
			player.HitByWeapon(0, (Transform)null);
		}
		for (int i = 0; i < cats.length; i = checked(i + 1))
		{
			if (firedByNum != i)
			{
				OpponentControl opponentControl = (OpponentControl)cats[i];
				float num2 = Vector3.Distance(((Component)this).transform.position, ((Component)opponentControl).transform.position);
				if (!(num2 >= 3.4f))
				{
					opponentControl.HitByWeapon(0);
				}
			}
		}
	}

	public virtual void SetupLaser()
	{
		Transform transform = (Transform)game.GetLaser();
		// The marker spawns at y -1000, out of view, until a shot places it. StopLaser parks it
		// there again.
		laser = (Transform)UnityEngine.Object.Instantiate(transform, Vector3.up * -1000, Quaternion.identity);
		laserBeam = (LineRenderer)((Component)laser).gameObject.GetComponent(typeof(LineRenderer));
		laserSFX = (AudioSource)((Component)laser).gameObject.GetComponent(typeof(AudioSource));
	}

	public virtual void SetLaserLock(bool l)
	{
		laserLock = l;
	}

	public virtual void FireLaser()
	{
		RaycastHit raycastHit = default(RaycastHit);
		// The muzzle offset scales with the root's x scale. At scale 2 it is 0.3 forward and 1.18
		// up.
		Vector3 vector = ((Component)this).transform.position + ((Component)this).transform.forward * 0.15f * ((Component)this).transform.root.localScale.x + ((Component)this).transform.up * 0.59f * ((Component)this).transform.root.localScale.x;
		// This tilts forward toward up by at most 0.1. The raycast accepts a direction that is not
		// unit length.
		Vector3 vector2 = Vector3.MoveTowards(((Component)this).transform.forward, Vector3.up, 0.1f);
		if (laserLock)
		{
			vector2 = (((Component)player).transform.position + Vector3.up * 0.7f - vector).normalized;
		}
		if (Physics.Raycast(vector, vector2, out raycastHit, 50))
		{
			// Lifting the marker 0.05 along the normal keeps it just off the surface.
			laser.position = raycastHit.point + raycastHit.normal * 0.05f;
			CheckLaser(laser.position);
		}
		else
		{
			laser.position = vector + ((Component)this).transform.forward * 50;
		}
		laserBeam.SetPosition(0, vector);
		laserBeam.SetPosition(1, laser.position);
		if (!GameControl.sfxOn && laserSFX.isPlaying)
		{
			laserSFX.Stop();
		}
		else
		{
			if (GameControl.sfxOn && !laserSFX.isPlaying)
			{
				laserSFX.Play();
			}
		}
	}

	public virtual void FireLaserLocked()
	{
		RaycastHit raycastHit = default(RaycastHit);
		Vector3 vector = ((Component)this).transform.position + ((Component)this).transform.forward * 0.15f * ((Component)this).transform.root.localScale.x + ((Component)this).transform.up * 0.59f * ((Component)this).transform.root.localScale.x;
		Vector3 normalized = Vector3.MoveTowards(((Component)this).transform.forward, Vector3.up, 0.1f);
		if (Physics.Raycast(vector, normalized, out raycastHit, 50))
		{
			laser.position = raycastHit.point + raycastHit.normal * 0.05f;
			CheckLaser(laser.position);
		}
		else
		{
			laser.position = vector + ((Component)this).transform.forward * 50;
		}
		laserBeam.SetPosition(0, vector);
		laserBeam.SetPosition(1, laser.position);
		if (!GameControl.sfxOn && laserSFX.isPlaying)
		{
			laserSFX.Stop();
		}
		else
		{
			if (GameControl.sfxOn && !laserSFX.isPlaying)
			{
				laserSFX.Play();
			}
		}
	}

	public virtual void CheckLaser(Vector3 pos)
	{
		RaycastHit raycastHit = default(RaycastHit);
		// Only the player's laser dazzles opponents. firedByNum is -1 when the player holds the
		// weapon.
		if (firedByNum >= 0)
		{
			return;
		}
		for (int index = 0; index < cats.length; index = checked(index + 1))
		{
			OpponentControl opponentControl = (OpponentControl)cats[index];
			bool active = false;
			// Setting y to the opponent's height makes the distance horizontal. Each pass
			// overwrites y, and pos is a local copy.
			pos.y = ((Component)opponentControl).transform.position.y;
			float num2 = Vector3.Distance(pos, ((Component)opponentControl).transform.position);
			// An opponent is dazzled only if it is under 4 units away on the flat and the ray from
			// it toward the spot hits something beyond the spot. A miss within 50 units also
			// leaves it clear.
			if (!(num2 >= 4) && Physics.Raycast(((Component)opponentControl).transform.position, pos - ((Component)opponentControl).transform.position, out raycastHit, 50) && !(raycastHit.distance <= num2))
			{
				active = true;
			}
			opponentControl.Lasered(active, pos);
		}
	}

	public virtual void StopLaser()
	{
		Vector3 position = laser.position;
		position.y = -1000;
		laser.position = position;
		laserBeam.SetPosition(0, Vector3.up * -1000);
		laserBeam.SetPosition(1, Vector3.up * -1000);
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cats);
		while (enumerator.MoveNext())
		{
			OpponentControl opponentControl = (OpponentControl)enumerator.Current;
			opponentControl.Lasered(false, Vector3.zero);
			UnityRuntimeServices.Update(enumerator, (object)opponentControl);
		}
		if (laserSFX.isPlaying)
		{
			laserSFX.Stop();
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
	}

	public virtual void Main()
	{
	}
}
