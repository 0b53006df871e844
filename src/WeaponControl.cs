/*
 * A pickup weapon that spins where it lies until the player or an opponent comes close enough,
 * then attaches to that cat and, for type 2, drives a laser. Update handles pickup while state is
 * 0, and AttachToCat hands the weapon over through CollectWeapon and sets state 1. Setup has to
 * run before the first Update, because Update reads cats.length every frame. firedByNum records
 * the holder: -1 for the player, otherwise the opponent's index in cats, and it decides who a
 * firecracker or laser can hit.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class WeaponControl : MonoBehaviour
{
	private GameControl game;
	/// <summary>
	/// 0 while lying on the track waiting for pickup, 1 once attached.
	/// </summary>
	private int state;
	private int type;
	private UnityScript.Lang.Array cats;
	private CatControl player;
	/// <summary>
	/// Compared with the player's track index in IsOkToClear.
	/// </summary>
	private int trackIndex;
	private int firedByNum;
	private Transform laser;
	private LineRenderer laserBeam;
	private AudioSource laserSFX;
	private bool laserLock;
	private GameObject glow;
	/// <summary>
	/// Applies only to opponents; the player's pickup range is the fixed 1.2 in Update.
	/// </summary>
	private float opponentPickupRange;

	public WeaponControl()
	{
		opponentPickupRange = 1.2f;
	}

	public virtual void Awake()
	{
		game = (GameControl)FindObjectOfType(typeof(GameControl));
		player = (CatControl)FindObjectOfType(typeof(CatControl));
		glow = transform.Find("Glow").gameObject;
	}

	public virtual void Update()
	{
		if (cats.length == 0)
		{
			return;
		}
		if (state == 0)
		{
			transform.Rotate(0, 30 * Time.deltaTime, 0);
			// Distance is measured from a point 0.4 units above the weapon's pivot.
			float dist = Vector3.Distance(transform.position + Vector3.up * 0.4f, player.transform.position);
			// The player is checked first, so the player wins when both are in range. Only a cat
			// whose GetWeaponNum is negative can take it.
			if (dist < 1.2f && player.GetWeaponNum() < 0)
			{
				firedByNum = -1;
				AttachToCat(null);
			}
			else
			{
				// Opponents are scanned in list order, and the first one in range takes the
				// weapon.
				for (int i = 0; i < cats.length; i++)
				{
					OpponentControl opponentControl = (OpponentControl)cats[i];
					dist = Vector3.Distance(transform.position + Vector3.up * 0.4f, opponentControl.transform.position);
					if (dist < opponentPickupRange && opponentControl.GetWeaponNum() < 0)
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
		// Example: the player is at index 30 and the weapon at 20, so the lead is 10, which is
		// over 5. The weapon can then be cleared if it is still unclaimed. At index 55 the lead
		// would be -25, also clearable.
		int playerLead = player.GetTrackIndex() - trackIndex;
		return (state == 0 && (playerLead > 5 || playerLead < -20)) ? true : false;
	}

	public virtual void AttachToCat(OpponentControl opp)
	{
		UnityEngine.Object.Destroy(glow);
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
		// Leaving state 0 stops Update's pickup checks.
		state = 1;
		if (GameControl.sfxOn)
		{
			audio.Play();
		}
	}

	public virtual void DropWeapon()
	{
		if (type == 2)
		{
			// Every opponent's laser effect is switched off before the laser object is destroyed.
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cats);
			while (enumerator.MoveNext())
			{
				OpponentControl opponentControl = (OpponentControl)enumerator.Current;
				opponentControl.Lasered(false, Vector3.zero);
				UnityRuntimeServices.Update(enumerator, opponentControl);
			}
			if (laser != null)
			{
				UnityEngine.Object.Destroy(laser.gameObject);
			}
		}
		if (glow != null)
		{
			UnityEngine.Object.Destroy(glow);
		}
		if (gameObject != null)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void FirecrackerExplode()
	{
		// A firecracker fired by an opponent hits the player at any distance. It hits every other
		// opponent within 3.4 units, and the firer is skipped.
		if (firedByNum >= 0)
		{
			player.HitByWeapon(0, null);
		}
		for (int i = 0; i < cats.length; i = checked(i + 1))
		{
			if (firedByNum != i)
			{
				OpponentControl opponentControl = (OpponentControl)cats[i];
				float dist = Vector3.Distance(transform.position, opponentControl.transform.position);
				if (!(dist >= 3.4f))
				{
					opponentControl.HitByWeapon(0);
				}
			}
		}
	}

	public virtual void SetupLaser()
	{
		Transform laserPrefab = game.GetLaser();
		// Spawned 1000 units below the origin so it stays out of view until FireLaser moves it.
		laser = (Transform)UnityEngine.Object.Instantiate(laserPrefab, Vector3.up * -1000, Quaternion.identity);
		laserBeam = (LineRenderer)laser.gameObject.GetComponent(typeof(LineRenderer));
		laserSFX = (AudioSource)laser.gameObject.GetComponent(typeof(AudioSource));
	}

	public virtual void SetLaserLock(bool l)
	{
		laserLock = l;
	}

	public virtual void FireLaser()
	{
		RaycastHit raycastHit = default(RaycastHit);
		// The muzzle offset scales with the root's x scale.
		Vector3 muzzlePos = transform.position + transform.forward * 0.15f * transform.root.localScale.x + transform.up * 0.59f * transform.root.localScale.x;
		// Tilts the aim at most 0.1 toward straight up.
		Vector3 aimDir = Vector3.MoveTowards(transform.forward, Vector3.up, 0.1f);
		if (laserLock)
		{
			// With the lock on, the beam aims at a point 0.7 above the player.
			aimDir = (player.transform.position + Vector3.up * 0.7f - muzzlePos).normalized;
		}
		if (Physics.Raycast(muzzlePos, aimDir, out raycastHit, 50))
		{
			// The 0.05 offset along the surface normal keeps the laser just off the surface it
			// hit.
			laser.position = raycastHit.point + raycastHit.normal * 0.05f;
			CheckLaser(laser.position);
		}
		else
		{
			laser.position = muzzlePos + transform.forward * 50;
		}
		laserBeam.SetPosition(0, muzzlePos);
		laserBeam.SetPosition(1, laser.position);
		// The sound is brought in line with sfxOn on each call.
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

	/// <summary>
	/// Same as FireLaser, but ignores laserLock.
	/// </summary>
	public virtual void FireLaserLocked()
	{
		RaycastHit raycastHit = default(RaycastHit);
		Vector3 muzzlePos = transform.position + transform.forward * 0.15f * transform.root.localScale.x + transform.up * 0.59f * transform.root.localScale.x;
		Vector3 aimDir = Vector3.MoveTowards(transform.forward, Vector3.up, 0.1f);
		if (Physics.Raycast(muzzlePos, aimDir, out raycastHit, 50))
		{
			laser.position = raycastHit.point + raycastHit.normal * 0.05f;
			CheckLaser(laser.position);
		}
		else
		{
			laser.position = muzzlePos + transform.forward * 50;
		}
		laserBeam.SetPosition(0, muzzlePos);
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
		// Only the player's laser (firedByNum -1) marks opponents.
		if (firedByNum >= 0)
		{
			return;
		}
		for (int index = 0; index < cats.length; index = checked(index + 1))
		{
			OpponentControl opponentControl = (OpponentControl)cats[index];
			bool active = false;
			// The point is moved to the opponent's height, so the distance is horizontal.
			pos.y = opponentControl.transform.position.y;
			float flatDist = Vector3.Distance(pos, opponentControl.transform.position);
			// Active when within 4 units and the ray from the opponent hits nothing before the
			// point. Example: flatDist 3 and a hit at 5 means active. A hit at 2, or no hit at
			// all, means not.
			if (!(flatDist >= 4) && Physics.Raycast(opponentControl.transform.position, pos - opponentControl.transform.position, out raycastHit, 50) && !(raycastHit.distance <= flatDist))
			{
				active = true;
			}
			opponentControl.Lasered(active, pos);
		}
	}

	public virtual void StopLaser()
	{
		// Parks the laser at y -1000 and collapses the beam there.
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
			UnityRuntimeServices.Update(enumerator, opponentControl);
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
