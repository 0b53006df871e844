/*
 * Works as a thrown hologram disc: Fire launches it, and Update runs a state machine that lands
 * it, grows the "Dog" child, makes nearby racers hiss, then shrinks it and destroys the object.
 * State -1 waits for Fire, 0 is flight with a four-second limit, 1 is growing, 2 is active for
 * three seconds and 3 is shrinking. The single timer field is reused with a different meaning in
 * each state. Once landed, the disc turns to face the camera horizontally.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class HologramWeapon : MonoBehaviour
{
	private GameControl game;
	private CatControl player;
	private UnityScript.Lang.Array cats;
	private int catFirer;
	private int state;
	private float timer;
	private Transform dogogram;
	private Vector3 dogScale;
	private bool playerHiss;
	public HologramWeapon()
	{
		this.state = -1;
		this.timer = 6f;
	}
	public virtual void Awake()
	{
		this.game = (GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl));
		this.player = (CatControl)UnityEngine.Object.FindObjectOfType(typeof(CatControl));
		// The child's starting scale is kept as full size, and the child is shrunk almost to
		// nothing until it grows in state 1.
		this.dogogram = base.transform.Find("Dog");
		this.dogScale = this.dogogram.localScale;
		this.dogogram.localScale = Vector3.one * 0.0001f;
	}
	public virtual void Update()
	{
		RaycastHit hit = default(RaycastHit);
		if (this.state == 0)
		{
			this.timer -= Time.deltaTime;
			if (this.timer < 0f)
			{
				this.DestroyMe();
				return;
			}
			// Counts as landed when a one-unit downward ray hits within 0.1. Objects whose names
			// start with "Opp" or "Cat" push it upward instead. Any other surface snaps it to the
			// hit point and activates it.
			if (Physics.Raycast(base.transform.position, -Vector3.up, out hit, 1f) && hit.distance < 0.1f)
			{
				string t = hit.collider.gameObject.name.Substring(0, 3);
				if (t == "Opp" || t == "Cat")
				{
					base.rigidbody.AddForce(Vector3.up * 300f);
				}
				else
				{
					base.transform.position = hit.point;
					this.Activate();
				}
			}
		}
		else if (this.state == 1)
		{
			// Growth takes 0.4 seconds at 2.5 per second. After that the timer is reused as the
			// three-second active period.
			this.timer = Mathf.Clamp01(this.timer + Time.deltaTime * 2.5f);
			this.dogogram.localScale = this.dogScale * this.timer;
			if (this.timer == 1f)
			{
				this.timer = 3f;
				this.state = 2;
			}
			if (GameControl.sfxOn && !base.audio.isPlaying)
			{
				base.audio.Play();
			}
		}
		else if (this.state == 2)
		{
			// Only when catFirer is zero or more can the player be made to hiss, once, within 1.2
			// units.
			if (this.catFirer >= 0 && !this.playerHiss)
			{
				float dis = Vector3.Distance(base.transform.position, this.player.transform.position);
				if (dis < 1.2f)
				{
					this.player.StartHiss(base.transform);
					this.playerHiss = true;
				}
			}
			for (int i = 0; i < this.cats.length; i++)
			{
				OpponentControl cat = (OpponentControl)this.cats[i];
				float catDis = Vector3.Distance(base.transform.position, cat.transform.position);
				// Opponents other than the firer within 6 units hiss only if a ray from just above
				// them toward the disc first hits something tagged HoloDisc. Otherwise they are
				// blocked from its view.
				if (i != this.catFirer && catDis < 6f)
				{
					Vector3 pos = cat.transform.position + Vector3.up * 0.2f;
					if (Physics.Raycast(pos, base.transform.position - pos, out hit, 10f))
					{
						string hitTag = hit.collider.gameObject.tag;
						if (hitTag == "HoloDisc")
						{
							cat.StartHiss(base.transform);
						}
					}
				}
			}
			this.timer -= Time.deltaTime;
			if (this.timer < 0f)
			{
				this.timer = 1f;
				this.state = 3;
				if (this.playerHiss)
				{
					this.player.StopHiss();
				}
			}
		}
		else if (this.state == 3)
		{
			// After a 0.4-second shrink, StopHiss is called on every entry in cats, whether or not
			// it hissed, before the object is destroyed.
			this.timer = Mathf.Clamp01(this.timer - Time.deltaTime * 2.5f);
			this.dogogram.localScale = this.dogScale * this.timer;
			if (this.timer == 0f)
			{
				foreach (object cat in this.cats)
				{
					cat.GetType().InvokeMember("StopHiss", System.Reflection.BindingFlags.InvokeMethod, null, cat, new object[0]);
				}
				this.DestroyMe();
			}
		}
		if (this.state > 0)
		{
			Vector3 point = Camera.main.transform.position;
			point.y = base.transform.position.y;
			base.transform.LookAt(point);
		}
	}
	public virtual void Fire(Vector3 vec, Collider col, int cf, UnityScript.Lang.Array arr)
	{
		// Ignoring the thrower's collider stops the disc from hitting whoever fired it. The
		// four-second timer destroys it if it never lands.
		Physics.IgnoreCollision(col, base.collider);
		base.rigidbody.AddForce(vec);
		this.catFirer = cf;
		this.cats = arr;
		this.timer = 4f;
		this.state = 0;
	}
	public virtual void Activate()
	{
		// Putting the rigidbody to sleep keeps the disc at its landing point while the hologram
		// grows from zero.
		base.rigidbody.Sleep();
		this.timer = 0;
		this.state = 1;
	}
	public virtual void DestroyMe()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
	public virtual void OnCollisionEnter(Collision collision)
	{
	}
}
