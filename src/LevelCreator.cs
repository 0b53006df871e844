/*
 * Builds a level file from the objects placed in the current scene and then serves as an in-game
 * editor for that level's race track. At Start it reads any track already saved for this scene and
 * records the transforms of checkpoints, money pickups and scenery. It writes them all back to the
 * file and destroys the scene objects. It then loads the "Game" scene additively and waits for the
 * player. The state field drives the OnGUI menus and the marker-dragging input, and every track
 * edit goes through trackArray and is saved again by SaveLevel.
 */
using System;

using System.Collections;

using UnityEngine;

using UnityScript.Lang;


[Serializable]
public class LevelCreator : MonoBehaviour
{
	private GameControl game;

	private CatControl player;

	private CameraControl cam;

	public GUISkin guiSkin;

	public Transform marker;

	/// <summary>
	/// Written as the first value of the file's header line by SaveLevel; as a serialized public
	/// field, an Inspector value replaces the constructor default.
	/// </summary>
	public int lapTime;

	public int moneyTime;

	private LevelBuilder levelBuilder;

	/// <summary>
	/// Roots of the checkpoint and money hierarchies; IsObjectOK leaves out anything under them
	/// because those objects get their own sections.
	/// </summary>
	private Transform cpRoot;

	private Transform moneyRoot;

	/// <summary>
	/// Raw rows returned by FileIO for this scene's file; only LoadLevel reads it.
	/// </summary>
	private global::UnityScript.Lang.Array fileArray;

	private global::UnityScript.Lang.Array levelArray;

	/// <summary>
	/// Index 0 holds the "Track" header string and each later entry is one point of x, y, z and a
	/// marker type, so real points start at index 1.
	/// </summary>
	private global::UnityScript.Lang.Array trackArray;

	private global::UnityScript.Lang.Array checkpointArray;

	private global::UnityScript.Lang.Array moneyArray;

	private Vector3 startPos;

	private Quaternion startRot;

	private Transform markerMove;

	/// <summary>
	/// Index into trackArray of the marker being dragged, or -1 when none is selected.
	/// </summary>
	private int markerMoveNum;

	private int markerMoveType;

	/// <summary>
	/// Mouse position at the previous frame of a drag, so each frame moves things only by the new
	/// delta.
	/// </summary>
	private Vector3 mouseStart;

	private string missingText;

	/// <summary>
	/// 0 browsing the level, 1 main menu, 2 recording a new track, 3 dragging existing track
	/// markers.
	/// </summary>
	private int state;

	private int levelNum;

	public LevelCreator()
	{
		lapTime = 40;
		moneyTime = 90;
		missingText = string.Empty;
	}

	public virtual void Awake()
	{
		state = 0;
		fileArray = new global::UnityScript.Lang.Array();
		cpRoot = GameObject.Find("_Checkpoints").transform;
		moneyRoot = GameObject.Find("_Money").transform;
		// Takes the two characters at positions 5 and 6 of the scene name, so a scene whose name
		// has "07" there gives 7; the name must be at least seven characters long.
		levelNum = global::UnityScript.Lang.UnityBuiltins.parseInt(Application.loadedLevelName.Substring(5, 2));
		PlayerPrefs.SetInt("creatorDay", levelNum);
	}

	public virtual void Start()
	{
		// Order matters: the track must be read from the old file before SaveLevel overwrites it,
		// and CreateLevel must capture the scene before it destroys it.
		LoadLevel();
		CreateLevel();
		SaveLevel();
		Application.LoadLevelAdditive("Game");
		// The additive load does not finish in this frame, so the references are looked up later.
		Invoke("GetGameRefs", 0.2f);
		state = 1;
		AudioListener.volume = 0f;
	}

	public virtual void GetGameRefs()
	{
		game = (GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl));
		player = (CatControl)UnityEngine.Object.FindObjectOfType(typeof(CatControl));
		cam = (CameraControl)UnityEngine.Object.FindObjectOfType(typeof(CameraControl));
		if (player == null)
		{
			// Retries every 0.2 seconds until a CatControl exists, then places the player at the
			// spawn point captured by CreateLevel.
			Invoke("GetGameRefs", 0.2f);
		}
		else
		{
			player.SetPosition(startPos, startRot);
			CancelInvoke("GetGameRefs");
		}
	}

	public virtual void Update()
	{
		if (state == 3)
		{
			MoveTrackPoints();
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = guiSkin;
		if (state == 0)
		{
			// Relies on GetGameRefs having already set game.
			if (GUI.Button(new Rect(680f, 20f, 100f, 20f), "Menu"))
			{
				game.SetCatToStart();
				state = 1;
			}
		}
		else if (state == 1)
		{
			if (missingText != string.Empty)
			{
				GUI.Box(new Rect(150f, 20f, 600f, 26f), missingText);
			}
			if (GUI.Button(new Rect(20f, 20f, 100f, 20f), "Browse Level"))
			{
				TestLevel();
			}
			else if (GUI.Button(new Rect(20f, 50f, 100f, 20f), "Create Track"))
			{
				CreateNewTrack();
			}
			else if (trackArray.length > 1)
			{
				if (GUI.Button(new Rect(20f, 80f, 100f, 20f), "Modify Track"))
				{
					ModifyTrack();
				}
				else if (GUI.Button(new Rect(20f, 130f, 100f, 20f), "Time Trial"))
				{
					SaveGameType("TimeTrial");
					// Loads "Game" on its own, replacing this editor scene; the mode and level
					// number stored just before are left in PlayerPrefs.
					Application.LoadLevel("Game");
				}
				else if (GUI.Button(new Rect(20f, 160f, 100f, 20f), "Race"))
				{
					SaveGameType("Race");
					Application.LoadLevel("Game");
				}
				else if (GUI.Button(new Rect(20f, 190f, 100f, 20f), "Race Reverse"))
				{
					SaveGameType("RaceReverse");
					Application.LoadLevel("Game");
				}
				else if (GUI.Button(new Rect(20f, 220f, 100f, 20f), "Money"))
				{
					SaveGameType("Money");
					Application.LoadLevel("Game");
				}
				else if (GUI.Button(new Rect(20f, 250f, 100f, 20f), "Test AI"))
				{
					SaveGameType("TestAI");
					Application.LoadLevel("Game");
				}
				else if (GUI.Button(new Rect(20f, 280f, 100f, 20f), "Test AI Reverse"))
				{
					SaveGameType("TestAIReverse");
					Application.LoadLevel("Game");
				}
			}
		}
		else if (state == 2)
		{
			if (GUI.Button(new Rect(680f, 20f, 100f, 20f), "Save Track"))
			{
				EndTrack();
			}
			GUI.Box(new Rect(20f, 20f, 220f, 40f), "Press B to drop track points\nJump points added automatically.");
		}
		else if (state == 3)
		{
			if (GUI.Button(new Rect(680f, 20f, 100f, 20f), "Save Track"))
			{
				EndTrack();
			}
			GUI.Box(new Rect(20f, 20f, 220f, 40f), "Drag mouse to move around\nand move markers.");
			// Only true between pressing the mouse on a marker and releasing it, so the type hint
			// shows only during a drag.
			if (markerMoveNum >= 0)
			{
				string text = global::Boo.Lang.Runtime.RuntimeServices.op_Addition(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("Marker Type: ", markerMoveType), "\nPress 0, 1 or 2 to set marker type:\n0 = normal, 1 = jump forward, 2 = jump reverse");
				GUI.Box(new Rect(250f, 20f, 320f, 55f), text);
			}
		}
	}

	public virtual void SaveGameType(string gm)
	{
		PlayerPrefs.SetInt("creatorDay", levelNum);
		PlayerPrefs.SetString("gameMode", gm);
	}

	/// <summary>
	/// Keeps only the rows after the file's "Track" line, adding each row unchanged; rows before it
	/// are dropped because CreateLevel rebuilds those sections from the scene.
	/// </summary>
	public virtual void LoadLevel()
	{
		object loaded = FileIO.LoadTextFile(global::Boo.Lang.Runtime.RuntimeServices.op_Addition(Application.loadedLevelName, ".txt"), "/Levels/", true);
		if (!(loaded is global::UnityScript.Lang.Array))
		{
			loaded = global::Boo.Lang.Runtime.RuntimeServices.Coerce(loaded, typeof(global::UnityScript.Lang.Array));
		}
		fileArray = (global::UnityScript.Lang.Array)loaded;
		trackArray = new global::UnityScript.Lang.Array("Track");
		bool inTrack = false;
		for (int i = 0; i < fileArray.length; i = checked(i + 1))
		{
			object lineValue = fileArray[i];
			if (!(lineValue is global::UnityScript.Lang.Array))
			{
				lineValue = global::Boo.Lang.Runtime.RuntimeServices.Coerce(lineValue, typeof(global::UnityScript.Lang.Array));
			}
			global::UnityScript.Lang.Array line = (global::UnityScript.Lang.Array)lineValue;
			object firstValue = line[0];
			if (!(firstValue is string))
			{
				firstValue = global::Boo.Lang.Runtime.RuntimeServices.Coerce(firstValue, typeof(string));
			}
			string text = (string)firstValue;
			// The header row is not pushed, since trackArray already starts with its own "Track"
			// element.
			if (text == "Track")
			{
				inTrack = true;
			}
			else if (inTrack)
			{
				trackArray.Push(line);
			}
		}
	}

	public virtual void CreateLevel()
	{
		global::UnityScript.Lang.Array found = null;
		global::UnityScript.Lang.Array row = null;
		// Checkpoints are found by counting tagged objects but fetched by name, so N tagged
		// objects must be named c01 through cN. Each becomes x, y, z and the x scale.
		checkpointArray = new global::UnityScript.Lang.Array("Checkpoints");
		found = (global::UnityScript.Lang.Array)GameObject.FindGameObjectsWithTag("Checkpoint");
		int length = found.length;
		checked
		{
			for (int i = 1; i <= length; i++)
			{
				Transform checkpoint = GameObject.Find(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("c", i.ToString("d2"))).transform;
				checkpointArray.Push(new global::UnityScript.Lang.Array(new object[4] { checkpoint.position.x, checkpoint.position.y, checkpoint.position.z, checkpoint.localScale.x }));
			}
			moneyArray = new global::UnityScript.Lang.Array("Money");
			found = (global::UnityScript.Lang.Array)GameObject.FindGameObjectsWithTag("Money");
			IEnumerator moneyEnumerator = global::UnityScript.Lang.UnityRuntimeServices.GetEnumerator(found);
			while (moneyEnumerator.MoveNext())
			{
				object money = moneyEnumerator.Current;
				object moneyValue = global::UnityScript.Lang.UnityRuntimeServices.GetProperty(money, "transform");
				if (!(moneyValue is Transform))
				{
					moneyValue = global::Boo.Lang.Runtime.RuntimeServices.Coerce(moneyValue, typeof(Transform));
				}
				Transform moneyTransform = (Transform)moneyValue;
				global::UnityScript.Lang.UnityRuntimeServices.Update(moneyEnumerator, money);
				moneyArray.Push(new global::UnityScript.Lang.Array(new object[3] { moneyTransform.position.x, moneyTransform.position.y, moneyTransform.position.z }));
			}
			levelArray = new global::UnityScript.Lang.Array();
			found = (global::UnityScript.Lang.Array)UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
			IEnumerator objectEnumerator = global::UnityScript.Lang.UnityRuntimeServices.GetEnumerator(found);
			while (objectEnumerator.MoveNext())
			{
				object sceneObject = objectEnumerator.Current;
				object transformValue = global::UnityScript.Lang.UnityRuntimeServices.GetProperty(sceneObject, "transform");
				if (!(transformValue is Transform))
				{
					transformValue = global::Boo.Lang.Runtime.RuntimeServices.Coerce(transformValue, typeof(Transform));
				}
				Transform objectTransform = (Transform)transformValue;
				global::UnityScript.Lang.UnityRuntimeServices.Update(objectEnumerator, sceneObject);
				// Checked before IsObjectOK, so the spawn point is taken from an object named
				// "Start" even if it is left out of the saved rows.
				if (global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(sceneObject, "name"), "Start"))
				{
					startPos = objectTransform.position;
					startRot = objectTransform.rotation;
				}
				object gameObjectValue = sceneObject;
				if (!(sceneObject is GameObject))
				{
					gameObjectValue = global::Boo.Lang.Runtime.RuntimeServices.Coerce(gameObjectValue, typeof(GameObject));
				}
				if (!IsObjectOK((GameObject)gameObjectValue))
				{
					continue;
				}
				// Unparenting keeps the world position and rotation and turns the scale into a
				// local scale relative to no parent, so the values written below are world values.
				if (objectTransform.parent != null)
				{
					objectTransform.parent = null;
				}
				if (global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(sceneObject, "name"), "Point light"))
				{
					object lightValue = global::UnityScript.Lang.UnityRuntimeServices.Invoke(sceneObject, "GetComponent", new object[1] { typeof(Light) }, typeof(MonoBehaviour));
					if (!(lightValue is Light))
					{
						lightValue = global::Boo.Lang.Runtime.RuntimeServices.Coerce(lightValue, typeof(Light));
					}
					Light light = (Light)lightValue;
					global::UnityScript.Lang.UnityRuntimeServices.Update(objectEnumerator, sceneObject);
					row = new global::UnityScript.Lang.Array(new object[10]
					{
						global::UnityScript.Lang.UnityRuntimeServices.GetProperty(sceneObject, "name"),
						objectTransform.position.x,
						objectTransform.position.y,
						objectTransform.position.z,
						light.color.r,
						light.color.g,
						light.color.b,
						light.color.a,
						light.range,
						light.intensity
					});
					global::UnityScript.Lang.UnityRuntimeServices.Update(objectEnumerator, sceneObject);
				}
				else
				{
					row = new global::UnityScript.Lang.Array(new object[10]
					{
						global::UnityScript.Lang.UnityRuntimeServices.GetProperty(sceneObject, "name"),
						objectTransform.position.x,
						objectTransform.position.y,
						objectTransform.position.z,
						objectTransform.eulerAngles.x,
						objectTransform.eulerAngles.y,
						objectTransform.eulerAngles.z,
						objectTransform.localScale.x,
						objectTransform.localScale.y,
						objectTransform.localScale.z
					});
					global::UnityScript.Lang.UnityRuntimeServices.Update(objectEnumerator, sceneObject);
				}
				levelArray.Push(row);
			}
			// Removes every found object except the one holding this component, including the
			// roots and objects excluded above; the level then exists only in the saved file.
			IEnumerator destroyEnumerator = global::UnityScript.Lang.UnityRuntimeServices.GetEnumerator(found);
			while (destroyEnumerator.MoveNext())
			{
				object leftover = destroyEnumerator.Current;
				if (!global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(leftover, gameObject))
				{
					object leftoverValue = leftover;
					if (!(leftover is UnityEngine.Object))
					{
						leftoverValue = global::Boo.Lang.Runtime.RuntimeServices.Coerce(leftoverValue, typeof(UnityEngine.Object));
					}
					UnityEngine.Object.Destroy((UnityEngine.Object)leftoverValue);
					global::UnityScript.Lang.UnityRuntimeServices.Update(destroyEnumerator, leftover);
				}
			}
		}
	}

	public virtual bool IsObjectOK(GameObject go)
	{
		checked
		{
			// Tags decide first: "Include" is always kept and "Preclude" is always dropped. An
			// untagged object needs a Renderer or a Light and must not sit under this object, the
			// checkpoint root or the money root.
			int result;
			if (go.tag == "Include")
			{
				result = 1;
			}
			else if (go.tag == "Preclude")
			{
				result = 0;
			}
			else
			{
				Renderer renderer = (Renderer)go.GetComponent(typeof(Renderer));
				Light light = (Light)go.GetComponent(typeof(Light));
				if (renderer == null && light == null)
				{
					result = 0;
				}
				else
				{
					Transform goTransform = go.transform;
					result = ((!(goTransform.root == transform) && !(goTransform.root == cpRoot) && !(goTransform.root == moneyRoot)) ? 1 : 0);
				}
			}
			return result != 0;
		}
	}

	public virtual void SetMissing(global::UnityScript.Lang.Array arr)
	{
		checked
		{
			// An empty list reports success; otherwise the list's string form follows the message.
			missingText = ((arr.length == 0) ? "Level created successfully" : (global::Boo.Lang.Runtime.RuntimeServices.op_Addition("Missing objects from All Prefabs: ", arr.ToString())));
		}
	}

	public virtual void SaveLevel()
	{
		// Sections are written in the order scenery, checkpoints, money, track. Each of the last
		// three begins with the name element it was built with. The track goes last so that
		// LoadLevel's rule of taking every row after "Track" picks it up on the next Start.
		global::UnityScript.Lang.Array rows = levelArray.Concat(checkpointArray);
		rows = rows.Concat(moneyArray);
		rows = rows.Concat(trackArray);
		// Header line of the two times; with the defaults it reads "40,90".
		string text = global::Boo.Lang.Runtime.RuntimeServices.op_Addition(global::Boo.Lang.Runtime.RuntimeServices.op_Addition(global::Boo.Lang.Runtime.RuntimeServices.op_Addition(lapTime.ToString(), ","), moneyTime.ToString()), "\n");
		checked
		{
			for (int i = 0; i < rows.length; i++)
			{
				object rowValue = rows[i];
				if (!(rowValue is global::UnityScript.Lang.Array))
				{
					rowValue = global::Boo.Lang.Runtime.RuntimeServices.Coerce(rowValue, typeof(global::UnityScript.Lang.Array));
				}
				global::UnityScript.Lang.Array row = (global::UnityScript.Lang.Array)rowValue;
				// Fields are joined with commas and rows end with a newline, so a point row
				// becomes, for example, "1.5,0,3,1".
				for (int j = 0; j < row.length; j++)
				{
					if (j > 0)
					{
						text = global::Boo.Lang.Runtime.RuntimeServices.op_Addition(text, ",");
					}
					object joined = global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", text, row[j]);
					if (!(joined is string))
					{
						joined = global::Boo.Lang.Runtime.RuntimeServices.Coerce(joined, typeof(string));
					}
					text = (string)joined;
				}
				text = global::Boo.Lang.Runtime.RuntimeServices.op_Addition(text, "\n");
			}
			// Ends the text with "finish" and no trailing newline.
			text = global::Boo.Lang.Runtime.RuntimeServices.op_Addition(text, "finish");
			FileIO.SaveTextFile(global::Boo.Lang.Runtime.RuntimeServices.op_Addition(Application.loadedLevelName, ".txt"), "/Levels/", text);
		}
	}

	public virtual void CreateNewTrack()
	{
		player.StartTrackCreation();
		// Drops every existing point; while in state 2, UpdateTrack appends new ones.
		trackArray = new global::UnityScript.Lang.Array("Track");
		state = 2;
	}

	public virtual void EndTrack()
	{
		SaveLevel();
		// The markers are named by track index, so they go with the track they were made for.
		foreach (GameObject m in GameObject.FindGameObjectsWithTag("Marker")) UnityEngine.Object.Destroy(m);
		// Only the modify mode changed the camera, so only that mode needs it restored.
		if (state == 3)
		{
			cam.SetMode(0);
			cam.SetImageEffects(true);
		}
		state = 1;
	}

	/// <summary>
	/// Records nothing outside state 2, so calls made while in other states are ignored.
	/// </summary>
	public virtual void UpdateTrack(Vector3 pos, int typ)
	{
		if (state == 2)
		{
			Transform markerCopy = (Transform)UnityEngine.Object.Instantiate(marker, pos, Quaternion.identity);
			// Named from the length before the push, which is the index the point lands at. For
			// example, with a header and four points the length is 5, so the marker is "m05" and
			// the point becomes trackArray[5].
			markerCopy.gameObject.name = global::Boo.Lang.Runtime.RuntimeServices.op_Addition("m", trackArray.length.ToString("d2"));
			trackArray.Push(new global::UnityScript.Lang.Array(new object[4] { pos.x, pos.y, pos.z, typ }));
		}
	}

	public virtual void ModifyTrack()
	{
		CreateTrackMarkers();
		// After the camera is pitched to 90 degrees it looks straight down. Moving it by -5 along
		// its own z axis then lifts it 5 units in the world.
		cam.SetMode(23);
		cam.SetImageEffects(false);
		Vector3 angles = cam.transform.eulerAngles;
		angles.x = 90;
		cam.transform.eulerAngles = angles;
		cam.transform.Translate(0f, 0f, -5f);
		markerMoveNum = -1;
		state = 3;
	}

	public virtual void CreateTrackMarkers()
	{
		checked
		{
			// Starts at 1 to skip the header. Each field is turned into a float in place, so
			// points loaded as text from the file become numbers before they build a Vector3.
			for (int i = 1; i < trackArray.length; i++)
			{
				object pointValue = trackArray[i];
				if (!(pointValue is global::UnityScript.Lang.Array))
				{
					pointValue = global::Boo.Lang.Runtime.RuntimeServices.Coerce(pointValue, typeof(global::UnityScript.Lang.Array));
				}
				global::UnityScript.Lang.Array arr = (global::UnityScript.Lang.Array)pointValue;
				int j;
				for (j = 0; j < arr.length; j++)
				{
					arr[j] = global::UnityScript.Lang.UnityBuiltins.parseFloat(arr[j].ToString());
				}
				Vector3 markerPos = new Vector3((float)arr[0], (float)arr[1], (float)arr[2]);
				Transform markerCopy = (Transform)UnityEngine.Object.Instantiate(marker, markerPos, Quaternion.identity);
				// Uses the track index as the name; MoveTrackPoints reads those two digits back,
				// so indexes 1 to 99 map back to the right point.
				markerCopy.gameObject.name = global::Boo.Lang.Runtime.RuntimeServices.op_Addition("m", i.ToString("d2"));
			}
		}
	}

	public virtual void ActivateTrackMarkers(bool ac)
	{
		global::UnityScript.Lang.Array markers = (global::UnityScript.Lang.Array)GameObject.FindGameObjectsWithTag("Marker");
		IEnumerator enumerator = global::UnityScript.Lang.UnityRuntimeServices.GetEnumerator(markers);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			object markerValue = current;
			if (!(current is GameObject))
			{
				markerValue = global::Boo.Lang.Runtime.RuntimeServices.Coerce(markerValue, typeof(GameObject));
			}
			GameObject markerObject = (GameObject)markerValue;
			((Collider)markerObject.GetComponent(typeof(Collider))).isTrigger = !ac;
			global::UnityScript.Lang.UnityRuntimeServices.Update(enumerator, markerObject);
		}
	}

	public virtual void MoveTrackPoints()
	{
		RaycastHit hitInfo;
		Ray ray;
		if (Input.GetMouseButtonDown(0))
		{
			mouseStart = Input.mousePosition;
			markerMoveNum = -1;
			hitInfo = default(RaycastHit);
			ray = cam.gameObject.camera.ScreenPointToRay(Input.mousePosition);
			// A click that misses a marker leaves markerMoveNum at -1, and the drag below then
			// pans the camera instead.
			if (Physics.Raycast(ray, out hitInfo, 2000f) && hitInfo.collider.gameObject.tag == "Marker")
			{
				markerMove = hitInfo.collider.transform;
				// Reads the two digits after the leading letter, so "m07" selects trackArray[7].
				markerMoveNum = global::UnityScript.Lang.UnityBuiltins.parseInt(hitInfo.collider.gameObject.name.Substring(1, 2));
				object pointValue = trackArray[markerMoveNum];
				if (!(pointValue is global::UnityScript.Lang.Array))
				{
					pointValue = global::Boo.Lang.Runtime.RuntimeServices.Coerce(pointValue, typeof(global::UnityScript.Lang.Array));
				}
				global::UnityScript.Lang.Array trackPoint = (global::UnityScript.Lang.Array)pointValue;
				markerMoveType = global::Boo.Lang.Runtime.RuntimeServices.UnboxInt32(trackPoint[3]);
			}
		}
		if (Input.GetMouseButton(0))
		{
			Vector3 mouseDelta = Input.mousePosition - mouseStart;
			if (markerMoveNum >= 0)
			{
				// The marker moves against the mouse by 0.029 units per pixel, with screen y
				// mapped to world z. For example, a 10-pixel drag to the right moves it -0.29 on
				// x. These are world axes, so after RotateCamera the screen directions map
				// differently.
				mouseDelta *= 0.029f;
				Vector3 position = markerMove.position;
				position.x = markerMove.position.x - mouseDelta.x;
				markerMove.position = position;
				position = markerMove.position;
				position.z = markerMove.position.z - mouseDelta.y;
				markerMove.position = position;
			}
			else
			{
				// The camera pans with the mouse at 0.25 units per pixel on the same world axes.
				mouseDelta *= 0.25f;
				Vector3 position = cam.transform.position;
				position.x = cam.transform.position.x + mouseDelta.x;
				cam.transform.position = position;
				position = cam.transform.position;
				position.z = cam.transform.position.z + mouseDelta.y;
				cam.transform.position = position;
			}
			mouseStart = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp(0) && markerMoveNum >= 0)
		{
			// Saves the new position and keeps element 3 of the old point, which is its marker
			// type; releasing then ends the selection.
			global::UnityScript.Lang.Array trackPoint = new global::UnityScript.Lang.Array(new object[4]
			{
				markerMove.position.x,
				markerMove.position.y,
				markerMove.position.z,
				global::Boo.Lang.Runtime.RuntimeServices.GetSlice(trackArray[markerMoveNum], string.Empty, new object[1] { 3 })
			});
			trackArray[markerMoveNum] = trackPoint;
			markerMoveNum = -1;
		}
		// Runs after the release check, so a number key takes effect only while the mouse is still
		// held on a marker, not in the frame it is released.
		if (markerMoveNum >= 0)
		{
			int markerType = -1;
			if (Input.GetKeyDown("0"))
			{
				markerType = 0;
			}
			else if (Input.GetKeyDown("1"))
			{
				markerType = 1;
			}
			else if (Input.GetKeyDown("2"))
			{
				markerType = 2;
			}
			if (markerType >= 0)
			{
				// Writes the marker's current position together with the new type, so a marker
				// moved before the key press is stored at its new position.
				trackArray[markerMoveNum] = new global::UnityScript.Lang.Array(new object[4]
				{
					markerMove.position.x,
					markerMove.position.y,
					markerMove.position.z,
					markerType
				});
				markerMoveType = markerType;
			}
		}
		if (Input.GetKeyDown(KeyCode.Space))
		{
			RotateCamera();
		}
	}

	public virtual void RotateCamera()
	{
		// Rolls the camera a quarter turn about its own view axis, which turns the top-down view
		// by 90 degrees.
		cam.transform.Rotate(0f, 0f, 90f);
	}

	public virtual void TestLevel()
	{
		player.StartTrackCreation();
		// State 0 only shows a Menu button, which puts the cat back at the start and returns to
		// state 1.
		state = 0;
	}

	public virtual void Main()
	{
	}
}
