/*
 * Loads a level text file as rows of comma-split fields, then polls until rows exist, builds the
 * scene and hands the results to GameControl or, when a LevelCreator is present, gives it the
 * missing prefab names. Start launches the loading coroutine and schedules the poll every 0.2
 * seconds. BuildLevel reads a header row, then the Track, Money and Checkpoints marker rows choose
 * which creator receives the rows after them. Plain rows become prefab instances; static ones are
 * parented under this object and merged by CombineChildren.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LevelBuilder : MonoBehaviour
{
	public Transform checkpointPrefab;

	public Transform moneyPrefab;

	public Transform[] allPrefabs;

	private _Main main;

	private GameControl game;

	private CatControl player;

	/// <summary>
	/// Rows of the level being built, set by StoreLevel; BuildLevel removes its header row.
	/// </summary>
	private UnityScript.Lang.Array allObjects;

	/// <summary>
	/// Rows produced by LoadLevel; it stays empty until loading finishes, which CheckLevelIsLoaded
	/// polls for.
	/// </summary>
	private UnityScript.Lang.Array loadedObjects;

	private UnityScript.Lang.Array nextObjects;

	private bool setup;

	private bool endOfLevel;

	private int levelNum;

	private int difficulty;

	private UnityScript.Lang.Array trackArray;

	private UnityScript.Lang.Array checkpointArray;

	private UnityScript.Lang.Array moneyArray;

	/// <summary>
	/// Names from the file that match no prefab, passed to LevelCreator.
	/// </summary>
	private UnityScript.Lang.Array missingArray;

	private UnityScript.Lang.Array forwardArray;

	private UnityScript.Lang.Array reverseArray;

	/// <summary>
	/// True when a LevelCreator is in the scene; switches CheckLevelIsLoaded between the creator
	/// hand-off and game setup.
	/// </summary>
	private bool creator;

	public virtual void Awake()
	{
		game = (GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl));
		player = (CatControl)UnityEngine.Object.FindObjectOfType(typeof(CatControl));
		main = game.GetMain();
		creator = UnityEngine.Object.FindObjectOfType(typeof(LevelCreator)) != null;
		loadedObjects = new UnityScript.Lang.Array();
	}

	public virtual void Start()
	{
		StartCoroutine(LoadLevel(_Main.dayActive));
		Invoke("CheckLevelIsLoaded", 0.2f);
	}

	public virtual IEnumerator LoadLevel(int level)
	{
		levelNum = level;
		// Outside the editor the file is fetched with WWW; in the editor it is read through
		// FileIO.
		bool web = !Application.isEditor;
		// The level number is padded to two digits, so level 3 reads "level03.txt".
		string filename = "level" + level.ToString("00") + ".txt";
		loadedObjects = new UnityScript.Lang.Array();
		if (web)
		{
			WWW www = new WWW(Application.dataPath + "/levels/" + filename);
			yield return www;
			if (www.error != null)
			{
				// On a download error loadedObjects stays empty, so CheckLevelIsLoaded keeps
				// re-scheduling itself.
				yield break;
			}
			// Carriage returns are dropped, so a file with Windows line endings reads the same.
			UnityScript.Lang.Array all = www.text.Replace("\r", "").Split('\n');
			string text = (string)all[0];
			int count = 0;
			// Stops at the "finish" line, or at the end of a file without one; lines after it are
			// never stored.
			while (text != "finish" && text != null)
			{
				UnityScript.Lang.Array fields = text.Split(',');
				loadedObjects.Push(fields);
				count++;
				text = count < all.length ? (string)all[count] : null;
			}
		}
		else
		{
			loadedObjects = (UnityScript.Lang.Array)FileIO.LoadTextFile(filename, "/levels/", true);
		}
	}

	/// <summary>
	/// Re-schedules itself every 0.2 seconds until rows exist, then builds once; CancelInvoke drops
	/// any call still pending.
	/// </summary>
	public virtual void CheckLevelIsLoaded()
	{
		UnityScript.Lang.Array lvl = GetLevel();
		if (lvl.length > 0)
		{
			StoreLevel(lvl);
			BuildLevel();
			if (creator)
			{
				LevelCreator levelCreator = (LevelCreator)UnityEngine.Object.FindObjectOfType(typeof(LevelCreator));
				levelCreator.SetMissing(missingArray);
				game.FadeIn();
			}
			else
			{
				// Every data set is handed over before SetupGame is called.
				game.SetCheckpoints(checkpointArray);
				game.SetTrackpoints(trackArray);
				game.SetForwardReverse(forwardArray, reverseArray);
				game.SetMoney(moneyArray);
				game.SetupGame();
			}
			CancelInvoke("CheckLevelIsLoaded");
		}
		else
		{
			Invoke("CheckLevelIsLoaded", 0.2f);
		}
	}

	public virtual UnityScript.Lang.Array GetLevel()
	{
		return loadedObjects;
	}

	public virtual void StoreLevel(UnityScript.Lang.Array arr)
	{
		allObjects = arr;
	}

	public virtual void BuildLevel()
	{
		// At most one section flag is true at a time; rows before any marker go to CreateObject.
		bool track = false;
		bool money = false;
		bool checkpoint = false;
		checkpointArray = new UnityScript.Lang.Array();
		moneyArray = new UnityScript.Lang.Array();
		trackArray = new UnityScript.Lang.Array();
		missingArray = new UnityScript.Lang.Array();
		forwardArray = new UnityScript.Lang.Array();
		reverseArray = new UnityScript.Lang.Array();
		// The first line is a header whose first field is the lap time and whose second is the
		// money time; it is removed before the loop, so allObjects loses it.
		UnityScript.Lang.Array first = (UnityScript.Lang.Array)allObjects.Shift();
		int lapTime = UnityBuiltins.parseInt(first[0].ToString());
		int moneyTime = UnityBuiltins.parseInt(first[1].ToString());
		for (int i = 0; i < allObjects.length; i++)
		{
			UnityScript.Lang.Array arr = (UnityScript.Lang.Array)allObjects[i];
			string name = (string)arr[0];
			switch (name)
			{
			case "Track":
				checkpoint = false;
				money = false;
				track = true;
				break;
			case "Money":
				track = false;
				checkpoint = false;
				money = true;
				break;
			case "Checkpoints":
				money = false;
				track = false;
				checkpoint = true;
				break;
			default:
				if (track)
				{
					CreateTrack(arr);
					break;
				}
				if (money)
				{
					CreateMoney(arr);
					break;
				}
				if (checkpoint)
				{
					CreateCheckpoints(arr);
					break;
				}
				CreateObject(arr);
				break;
			}
		}
		// The second time is ten per coin, so 12 coins give 120.
		game.SetGameTimes(lapTime, moneyArray.length * 10);
		// Combine runs after every row is placed, on the children parented in CreateObject; this
		// object needs a CombineChildren component.
		CombineChildren combine = (CombineChildren)GetComponent(typeof(CombineChildren));
		combine.Combine();
	}

	public virtual void CreateObject(UnityScript.Lang.Array arr)
	{
		// Row layout: name, then x, y, z position, then either three rotation angles and three
		// scale values, or for "Point light" four colour values, range and intensity.
		string name = (string)arr.Shift();
		int index = GetPrefabIndex(name);
		if (index < 0)
		{
			missingArray.Push(name);
			return;
		}
		for (int i = 0; i < arr.length; i++)
		{
			// Every remaining field is parsed to a float in place, so later reads cast it
			// directly.
			arr[i] = UnityBuiltins.parseFloat(arr[i].ToString());
		}
		Vector3 pos = new Vector3((float)arr[0], (float)arr[1], (float)arr[2]);
		Quaternion rot = default(Quaternion);
		Transform trans;
		if (name == "Point light")
		{
			// Lights ignore rotation and scale, so rot stays at its default.
			trans = (Transform)UnityEngine.Object.Instantiate(allPrefabs[index], pos, Quaternion.identity);
			Light light = (Light)trans.gameObject.GetComponent(typeof(Light));
			light.color = new Color((float)arr[3], (float)arr[4], (float)arr[5], (float)arr[6]);
			light.range = (float)arr[7];
			light.intensity = (float)arr[8];
		}
		else
		{
			rot = Quaternion.Euler((float)arr[3], (float)arr[4], (float)arr[5]);
			Vector3 scale = new Vector3((float)arr[6], (float)arr[7], (float)arr[8]);
			trans = (Transform)UnityEngine.Object.Instantiate(allPrefabs[index], pos, rot);
			trans.localScale = scale;
		}
		// Drops the last seven characters, the "(Clone)" suffix Unity adds to instantiated names.
		trans.gameObject.name = trans.gameObject.name.Substring(0, trans.gameObject.name.Length - 7);
		if (name == "Start")
		{
			// The Start object's position and rotation are passed to the game.
			game.SetStart(pos, rot);
		}
		if (trans.gameObject.tag == "Forward")
		{
			forwardArray.Push(trans.gameObject);
		}
		if (trans.gameObject.tag == "Reverse")
		{
			reverseArray.Push(trans.gameObject);
		}
		// Only objects without a Rigidbody and without the NoCombine, Forward or Reverse tags are
		// parented here, so only these are children when Combine runs.
		if (!(trans.gameObject.GetComponent(typeof(Rigidbody)) != null) && !(trans.gameObject.tag == "NoCombine") && !(trans.gameObject.tag == "Forward") && !(trans.gameObject.tag == "Reverse"))
		{
			trans.parent = transform;
		}
	}

	public virtual void CreateCheckpoints(UnityScript.Lang.Array arr)
	{
		for (int i = 0; i < arr.length; i++)
		{
			arr[i] = UnityBuiltins.parseFloat(arr[i].ToString());
		}
		Vector3 pos = new Vector3((float)arr[0], (float)arr[1], (float)arr[2]);
		// A checkpoint entry is its position plus the fourth field as a float.
		UnityScript.Lang.Array obj = new UnityScript.Lang.Array(new object[] { pos, arr[3] });
		checkpointArray.Push(obj);
	}

	public virtual void CreateMoney(UnityScript.Lang.Array arr)
	{
		for (int i = 0; i < arr.length; i++)
		{
			arr[i] = UnityBuiltins.parseFloat(arr[i].ToString());
		}
		Vector3 pos = new Vector3((float)arr[0], (float)arr[1], (float)arr[2]);
		Transform trans = (Transform)UnityEngine.Object.Instantiate(moneyPrefab, pos, Quaternion.identity);
		GameObject glow = trans.Find("Glow").gameObject;
		// A money entry holds a true flag, the position, the instance and its Glow child; the
		// prefab needs a child named Glow or Find fails.
		UnityScript.Lang.Array obj = new UnityScript.Lang.Array(new object[] { true, pos, trans, glow });
		moneyArray.Push(obj);
	}

	public virtual void CreateTrack(UnityScript.Lang.Array arr)
	{
		for (int i = 0; i < arr.length; i++)
		{
			arr[i] = UnityBuiltins.parseFloat(arr[i].ToString());
		}
		Vector3 pos = new Vector3((float)arr[0], (float)arr[1], (float)arr[2]);
		// A track point entry is its position plus the fourth field as a float.
		UnityScript.Lang.Array obj = new UnityScript.Lang.Array(new object[] { pos, arr[3] });
		trackArray.Push(obj);
	}

	public virtual int GetPrefabIndex(string str)
	{
		// Matches exact prefab object names and returns the first match, or -1 when none matches.
		for (int i = 0; i < allPrefabs.Length; i++)
		{
			if (str == allPrefabs[i].gameObject.name)
			{
				return i;
			}
		}
		return -1;
	}
}
