// Stand-in for the engine's renderer, cameras, lights, animation and sound, written for this
// project from what the game's scripts call. Nothing is drawn or heard: these hold the values the
// scripts set, and Camera.ScreenPointToRay gives real rays.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int w, h;

		public int anisoLevel = 1;
		public int width { get { return w; } }
		public int height { get { return h; } }

		internal Texture() { }
	}

	public class Texture2D : Texture
	{
		/// <summary>Host: a texture of that size; name it through name.</summary>
		public Texture2D(int width, int height) { w = width; h = height; }
	}

	public class Material : Object
	{
		internal Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		internal Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		internal Renderer instanceOf;

		public Color color = Color.white;
		public Texture mainTexture;

		public Material() { }

		public Material(Material source)
		{
			objectName = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
	}

	public class Renderer : Component
	{
		Material[] mats = new Material[0];

		public bool enabled = true;

		// The first use of material or materials gives this renderer its own copies, as the engine
		// does; sharedMaterial is what was assigned. A copied renderer owns none of the copies.
		Material Own(int i)
		{
			Material m = mats[i];
			if (m != null && !ReferenceEquals(m.instanceOf, this))
			{
				m = new Material(m) { name = m.name + " (Instance)" };
				m.instanceOf = this;
				mats[i] = m;
			}
			return m;
		}

		public Material material { get { return mats.Length == 0 ? null : Own(0); } }

		/// <summary>Getting gives the renderer's own copies; setting (host) assigns these materials.</summary>
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < mats.Length; i++) Own(i);
				return (Material[])mats.Clone();
			}
			set { mats = (Material[])value.Clone(); }
		}

		public Material sharedMaterial
		{
			get { return mats.Length == 0 ? null : mats[0]; }
			set
			{
				if (mats.Length == 0) mats = new Material[1];
				mats[0] = value;
			}
		}
	}

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			if (index >= 0 && index < positions.Length) positions[index] = position;
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float range = 10;
		public float intensity = 1;
	}

	public class Camera : Behaviour
	{
		internal const float near = 0.3f;
		internal bool rectSet;
		internal Rect rect;

		public float fieldOfView = 60;

		/// <summary>The part of the screen the camera draws to, in pixels from the bottom left; the whole screen unless set.</summary>
		public Rect pixelRect
		{
			get { return rectSet ? rect : new Rect(0, 0, Screen.width, Screen.height); }
			set { rect = value; rectSet = true; }
		}

		/// <summary>
		/// The ray from the near plane through a screen point (pixels, y from the bottom) of a
		/// perspective view with the vertical fieldOfView over pixelRect.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect r = pixelRect;
			float nx = (position.x - r.x) / r.width * 2 - 1;
			float ny = (position.y - r.y) / r.height * 2 - 1;
			float tan = (float)System.Math.Tan(fieldOfView * 0.5 * System.Math.PI / 180);
			Vector3 local = new Vector3(nx * tan * r.width / r.height, ny * tan, 1);
			Vector3 dir = transform.rotation * local;
			return new Ray(transform.position + dir * near, dir);
		}

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					foreach (Component c in go.components)
						if (c is Camera && c && ((Camera)c).enabled) return (Camera)c;
				}
				return null;
			}
		}
	}

	/// <summary>
	/// A clip's playback state. Time runs on with Time.time at speed while its clip plays and is
	/// not wrapped; Play and CrossFade stop the other clips at once and rewind them.
	/// </summary>
	public class AnimationState
	{
		float baseTime, since, rate = 1;
		internal bool playing;

		public float time
		{
			get { return playing ? baseTime + (Time.time - since) * rate : baseTime; }
			set { baseTime = value; since = Time.time; }
		}

		public float speed
		{
			get { return rate; }
			set { time = time; rate = value; }
		}

		internal void Start()
		{
			if (playing) return;
			time = baseTime;
			playing = true;
		}

		internal void Stop()
		{
			playing = false;
			baseTime = 0;
		}

		internal AnimationState Copy()
		{
			return new AnimationState { baseTime = time, since = Time.time, rate = rate, playing = playing };
		}
	}

	public class Animation : Behaviour
	{
		// Not an Object, so a copy made by Instantiate still points at the original's set and
		// makes its own on first use.
		class StateSet
		{
			public Animation owner;
			public Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		}

		StateSet set;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (set == null || !ReferenceEquals(set.owner, this))
				{
					var mine = new StateSet { owner = this };
					if (set != null) foreach (var pair in set.states) mine.states[pair.Key] = pair.Value.Copy();
					set = mine;
				}
				return set.states;
			}
		}

		/// <summary>The state of that clip, made when first asked.</summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!States.TryGetValue(name, out s)) { s = new AnimationState(); set.states[name] = s; }
				return s;
			}
		}

		/// <summary>Plays the clip from where its state stands and stops the others.</summary>
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			foreach (AnimationState o in set.states.Values) if (o != s) o.Stop();
			s.Start();
			return true;
		}

		/// <summary>As Play; the fade is not modelled.</summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
	}

	public class AudioClip : Object
	{
		float clipLength;

		public float length { get { return clipLength; } }

		/// <summary>Host: a clip of that name and length in seconds.</summary>
		public AudioClip(string name, float length)
		{
			objectName = name;
			clipLength = length;
		}
	}

	/// <summary>isPlaying is true from Play until Stop.</summary>
	public class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip;
		public float volume = 1;
		public bool ignoreListenerVolume;

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
	}

	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Good;
	}

	public static class SystemInfo
	{
		/// <summary>Set by the host; true unless it says otherwise.</summary>
		public static bool supportsImageEffects = true;
	}
}
