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

	public int lapTime;

	public int moneyTime;

	private LevelBuilder levelBuilder;

	private Transform cpRoot;

	private Transform moneyRoot;

	private global::UnityScript.Lang.Array fileArray;

	private global::UnityScript.Lang.Array levelArray;

	private global::UnityScript.Lang.Array trackArray;

	private global::UnityScript.Lang.Array checkpointArray;

	private global::UnityScript.Lang.Array moneyArray;

	private Vector3 startPos;

	private Quaternion startRot;

	private Transform markerMove;

	private int markerMoveNum;

	private int markerMoveType;

	private Vector3 mouseStart;

	private string missingText;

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
		// Characters 5 and 6 of the scene name are read as the level number, so scene names must
		// carry a two-digit number at that offset.
		levelNum = global::UnityScript.Lang.UnityBuiltins.parseInt(Application.loadedLevelName.Substring(5, 2));
		PlayerPrefs.SetInt("creatorDay", levelNum);
	}

	public virtual void Start()
	{
		// Order matters: the track must be read from the old file before CreateLevel destroys the
		// scene objects, and SaveLevel writes the file out straight away using both.
		LoadLevel();
		CreateLevel();
		SaveLevel();
		// The Game scene is loaded additively on top of this one; its controllers do not exist
		// yet, so references are fetched later.
		Application.LoadLevelAdditive("Game");
		// Polls until the player exists, then places it at the position taken from the object
		// named "Start".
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
			if (GUI.Button(new Rect(680f, 20f, 100f, 20f), "Menu"))
			{
				game.SetCatToStart();
				state = 1;
			}
		}
		else if (state == 1)
		{
			// missingText is set only by SetMissing, so the box appears only after that has been
			// called.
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
					// Each mode is stored in PlayerPrefs before a plain LoadLevel, which replaces
					// this editor scene, so the Game scene reads the mode and level number from
					// there.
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
			if (markerMoveNum >= 0)
			{
				// markerMoveType is set when a marker is picked, so this box shows only while a
				// marker is held.
				string text = (string)global::Boo.Lang.Runtime.RuntimeServices.op_Addition((string)global::Boo.Lang.Runtime.RuntimeServices.op_Addition("Marker Type: ", markerMoveType), "\nPress 0, 1 or 2 to set marker type:\n0 = normal, 1 = jump forward, 2 = jump reverse");
				GUI.Box(new Rect(250f, 20f, 320f, 55f), text);
			}
		}
	}

	public virtual void SaveGameType(string gm)
	{
		PlayerPrefs.SetInt("creatorDay", levelNum);
		PlayerPrefs.SetString("gameMode", gm);
	}

	public virtual void LoadLevel()
	{
		LevelCreator levelCreator = this;
		object obj = FileIO.LoadTextFile((string)global::Boo.Lang.Runtime.RuntimeServices.op_Addition(Application.loadedLevelName, ".txt"), "/Levels/", true);
		if (!(obj is global::UnityScript.Lang.Array))
		{
			obj = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(global::UnityScript.Lang.Array));
		}
		levelCreator.fileArray = (global::UnityScript.Lang.Array)obj;
		trackArray = new global::UnityScript.Lang.Array("Track");
		bool flag = false;
		for (int i = 0; i < fileArray.length; i = checked(i + 1))
		{
			object obj2 = fileArray[i];
			if (!(obj2 is global::UnityScript.Lang.Array))
			{
				obj2 = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj2, typeof(global::UnityScript.Lang.Array));
			}
			global::UnityScript.Lang.Array array = (global::UnityScript.Lang.Array)obj2;
			object obj3 = array[0];
			if (!(obj3 is string))
			{
				obj3 = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj3, typeof(string));
			}
			string text = (string)obj3;
			if (text == "Track")
			{
				flag = true;
			}
			else if (flag)
			{
				trackArray.Push(array);
			}
		}
	}

	public virtual void CreateLevel()
	{
		global::UnityScript.Lang.Array array = null;
		global::UnityScript.Lang.Array array2 = null;
		checkpointArray = new global::UnityScript.Lang.Array("Checkpoints");
		array = (global::UnityScript.Lang.Array)GameObject.FindGameObjectsWithTag("Checkpoint");
		int length = array.length;
		checked
		{
			// Checkpoints are looked up by name c01, c02 ... up to the tagged count, so they must
			// be numbered without gaps; a missing name makes Find return null and throws here.
			for (int i = 1; i <= length; i++)
			{
				Transform transform = GameObject.Find((string)global::Boo.Lang.Runtime.RuntimeServices.op_Addition("c", i.ToString("d2"))).transform;
				// Saved as x, y, z and the checkpoint's x scale, which is taken as its size.
				checkpointArray.Push(new global::UnityScript.Lang.Array(new object[4] { transform.position.x, transform.position.y, transform.position.z, transform.localScale.x }));
			}
			moneyArray = new global::UnityScript.Lang.Array("Money");
			array = (global::UnityScript.Lang.Array)GameObject.FindGameObjectsWithTag("Money");
			IEnumerator enumerator = global::UnityScript.Lang.UnityRuntimeServices.GetEnumerator(array);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				object obj = global::UnityScript.Lang.UnityRuntimeServices.GetProperty(current, "transform");
				if (!(obj is Transform))
				{
					obj = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(Transform));
				}
				Transform transform2 = (Transform)obj;
				global::UnityScript.Lang.UnityRuntimeServices.Update(enumerator, current);
				moneyArray.Push(new global::UnityScript.Lang.Array(new object[3] { transform2.position.x, transform2.position.y, transform2.position.z }));
			}
			levelArray = new global::UnityScript.Lang.Array();
			array = (global::UnityScript.Lang.Array)UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
			IEnumerator enumerator2 = global::UnityScript.Lang.UnityRuntimeServices.GetEnumerator(array);
			while (enumerator2.MoveNext())
			{
				object current2 = enumerator2.Current;
				object obj2 = global::UnityScript.Lang.UnityRuntimeServices.GetProperty(current2, "transform");
				if (!(obj2 is Transform))
				{
					obj2 = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj2, typeof(Transform));
				}
				Transform transform3 = (Transform)obj2;
				global::UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, current2);
				// The "Start" position is taken before the IsObjectOK filter, so it is kept even
				// when the Start object itself is not saved.
				if (global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(current2, "name"), "Start"))
				{
					startPos = transform3.position;
					startRot = transform3.rotation;
				}
				LevelCreator levelCreator = this;
				object obj3 = current2;
				if (!(current2 is GameObject))
				{
					obj3 = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj3, typeof(GameObject));
				}
				if (!levelCreator.IsObjectOK((GameObject)obj3))
				{
					continue;
				}
				// Unparents the object so the saved world position, rotation and scale stay valid
				// after the root is destroyed; local scale then equals world scale.
				if (transform3.parent != null)
				{
					transform3.parent = null;
				}
				// Every row has ten fields so the file keeps a fixed width: point lights store
				// colour, range and intensity where other objects store rotation and scale.
				if (global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(current2, "name"), "Point light"))
				{
					object obj4 = global::UnityScript.Lang.UnityRuntimeServices.Invoke(current2, "GetComponent", new object[1] { typeof(Light) }, typeof(MonoBehaviour));
					if (!(obj4 is Light))
					{
						obj4 = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj4, typeof(Light));
					}
					Light light = (Light)obj4;
					global::UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, current2);
					array2 = new global::UnityScript.Lang.Array(new object[10]
					{
						global::UnityScript.Lang.UnityRuntimeServices.GetProperty(current2, "name"),
						transform3.position.x,
						transform3.position.y,
						transform3.position.z,
						light.color.r,
						light.color.g,
						light.color.b,
						light.color.a,
						light.range,
						light.intensity
					});
					global::UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, current2);
				}
				else
				{
					array2 = new global::UnityScript.Lang.Array(new object[10]
					{
						global::UnityScript.Lang.UnityRuntimeServices.GetProperty(current2, "name"),
						transform3.position.x,
						transform3.position.y,
						transform3.position.z,
						transform3.eulerAngles.x,
						transform3.eulerAngles.y,
						transform3.eulerAngles.z,
						transform3.localScale.x,
						transform3.localScale.y,
						transform3.localScale.z
					});
					global::UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, current2);
				}
				levelArray.Push(array2);
			}
			// Uses the full object list, not only the saved objects, so filtered objects are
			// destroyed as well.
			IEnumerator enumerator3 = global::UnityScript.Lang.UnityRuntimeServices.GetEnumerator(array);
			while (enumerator3.MoveNext())
			{
				object current3 = enumerator3.Current;
				if (!global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(current3, ((Component)this).gameObject))
				{
					object obj5 = current3;
					if (!(current3 is UnityEngine.Object))
					{
						obj5 = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj5, typeof(UnityEngine.Object));
					}
					UnityEngine.Object.Destroy((UnityEngine.Object)obj5);
					global::UnityScript.Lang.UnityRuntimeServices.Update(enumerator3, current3);
				}
			}
		}
	}

	public virtual bool IsObjectOK(GameObject go)
	{
		checked
		{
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
					Transform transform = go.transform;
					result = ((!(transform.root == ((Component)this).transform) && !(transform.root == cpRoot) && !(transform.root == moneyRoot)) ? 1 : 0);
				}
			}
			return result != 0;
		}
	}

	public virtual void SetMissing(global::UnityScript.Lang.Array arr)
	{
		checked
		{
			// An empty list means nothing is missing; otherwise the names are shown on one line.
			missingText = ((arr.length == 0) ? "Level created successfully" : ((string)global::Boo.Lang.Runtime.RuntimeServices.op_Addition("Missing objects from All Prefabs: ", arr.ToString())));
		}
	}

	public virtual void SaveLevel()
	{
		global::UnityScript.Lang.Array array = levelArray.Concat(checkpointArray);
		array = array.Concat(moneyArray);
		array = array.Concat(trackArray);
		string obj = (string)global::Boo.Lang.Runtime.RuntimeServices.op_Addition((string)global::Boo.Lang.Runtime.RuntimeServices.op_Addition((string)global::Boo.Lang.Runtime.RuntimeServices.op_Addition(lapTime.ToString(), ","), moneyTime.ToString()), "\n");
		checked
		{
			for (int i = 0; i < array.length; i++)
			{
				object obj2 = array[i];
				if (!(obj2 is global::UnityScript.Lang.Array))
				{
					obj2 = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj2, typeof(global::UnityScript.Lang.Array));
				}
				global::UnityScript.Lang.Array array2 = (global::UnityScript.Lang.Array)obj2;
				for (int j = 0; j < array2.length; j++)
				{
					if (j > 0)
					{
						obj = (string)global::Boo.Lang.Runtime.RuntimeServices.op_Addition(obj, ",");
					}
					object obj3 = global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", obj, array2[j]);
					if (!(obj3 is string))
					{
						obj3 = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj3, typeof(string));
					}
					obj = (string)obj3;
				}
				obj = (string)global::Boo.Lang.Runtime.RuntimeServices.op_Addition(obj, "\n");
			}
			obj = (string)global::Boo.Lang.Runtime.RuntimeServices.op_Addition(obj, "finish");
			FileIO.SaveTextFile((string)global::Boo.Lang.Runtime.RuntimeServices.op_Addition(Application.loadedLevelName, ".txt"), "/Levels/", obj);
		}
	}

	public virtual void CreateNewTrack()
	{
		player.StartTrackCreation();
		trackArray = new global::UnityScript.Lang.Array("Track");
		state = 2;
	}

	public virtual void EndTrack()
	{
		SaveLevel();
		// The markers are named by track index, so they go with the track they were made for.
		foreach (GameObject m in GameObject.FindGameObjectsWithTag("Marker")) UnityEngine.Object.Destroy(m);
		// Only modify mode changed the camera, so only that mode restores it.
		if (state == 3)
		{
			cam.SetMode(0);
			cam.SetImageEffects(true);
		}
		state = 1;
	}

	public virtual void UpdateTrack(Vector3 pos, int typ)
	{
		if (state == 2)
		{
			Transform transform = (Transform)UnityEngine.Object.Instantiate(marker, pos, Quaternion.identity);
			((Component)transform).gameObject.name = (string)global::Boo.Lang.Runtime.RuntimeServices.op_Addition("m", trackArray.length.ToString("d2"));
			trackArray.Push(new global::UnityScript.Lang.Array(new object[4] { pos.x, pos.y, pos.z, typ }));
		}
	}

	public virtual void ModifyTrack()
	{
		CreateTrackMarkers();
		cam.SetMode(23);
		cam.SetImageEffects(false);
		// Turns the camera to look straight down (pitch 90) and backs it off 5 units for the top
		// view used when dragging.
		int num = 90;
		Vector3 vector = ((Component)cam).transform.eulerAngles;
		float num2 = num;
		vector.x = num2;
		Vector3 vector2 = (((Component)cam).transform.eulerAngles = vector);
		((Component)cam).transform.Translate(0f, 0f, -5f);
		markerMoveNum = -1;
		state = 3;
	}

	public virtual void CreateTrackMarkers()
	{
		checked
		{
			// Starts at 1 to skip the header. Fields loaded from text are converted to floats in
			// place, so the stored jump type becomes a float from here on.
			for (int i = 1; i < trackArray.length; i++)
			{
				object obj = trackArray[i];
				if (!(obj is global::UnityScript.Lang.Array))
				{
					obj = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(global::UnityScript.Lang.Array));
				}
				global::UnityScript.Lang.Array arr = (global::UnityScript.Lang.Array)obj;
				int j;
				for (j = 0; j < arr.length; j++)
				{
					arr[j] = global::UnityScript.Lang.UnityBuiltins.parseFloat(arr[j].ToString());
				}
				Vector3 vector = new Vector3((float)arr[0], (float)arr[1], (float)arr[2]);
				Transform transform = (Transform)UnityEngine.Object.Instantiate(marker, vector, Quaternion.identity);
				((Component)transform).gameObject.name = (string)global::Boo.Lang.Runtime.RuntimeServices.op_Addition("m", i.ToString("d2"));
			}
		}
	}

	public virtual void ActivateTrackMarkers(bool ac)
	{
		global::UnityScript.Lang.Array array = (global::UnityScript.Lang.Array)GameObject.FindGameObjectsWithTag("Marker");
		IEnumerator enumerator = global::UnityScript.Lang.UnityRuntimeServices.GetEnumerator(array);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			object obj = current;
			if (!(current is GameObject))
			{
				obj = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(GameObject));
			}
			GameObject gameObject = (GameObject)obj;
			((Collider)gameObject.GetComponent(typeof(Collider))).isTrigger = !ac;
			global::UnityScript.Lang.UnityRuntimeServices.Update(enumerator, gameObject);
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
			ray = ((Component)cam).gameObject.camera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hitInfo, 2000f) && ((Component)hitInfo.collider).gameObject.tag == "Marker")
			{
				markerMove = ((Component)hitInfo.collider).transform;
				// Reads the two digits after "m" in the marker name as the track index, e.g. "m07"
				// gives 7.
				markerMoveNum = global::UnityScript.Lang.UnityBuiltins.parseInt(((UnityEngine.Object)((Component)hitInfo.collider).gameObject).name.Substring(1, 2));
				object obj = trackArray[markerMoveNum];
				if (!(obj is global::UnityScript.Lang.Array))
				{
					obj = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(global::UnityScript.Lang.Array));
				}
				global::UnityScript.Lang.Array array = (global::UnityScript.Lang.Array)obj;
				// UnboxInt32 on a float here depends on how the Boo runtime converts the value.
				markerMoveType = global::Boo.Lang.Runtime.RuntimeServices.UnboxInt32(array[3]);
			}
		}
		if (Input.GetMouseButton(0))
		{
			Vector3 vector = Input.mousePosition - mouseStart;
			if (markerMoveNum >= 0)
			{
				// Marker moves are scaled by 0.029 per pixel and the camera by 0.25. The marker
				// moves against the mouse on x and z, the camera with it, because the view points
				// straight down.
				vector *= 0.029f;
				float num3 = markerMove.position.x - vector.x;
				Vector3 position = markerMove.position;
				float x2 = (position.x = num3);
				Vector3 vector2 = (markerMove.position = position);
				float num4 = markerMove.position.z - vector.y;
				Vector3 position2 = markerMove.position;
				float z = (position2.z = num4);
				Vector3 vector3 = (markerMove.position = position2);
			}
			else
			{
				vector *= 0.25f;
				float num5 = ((Component)cam).transform.position.x + vector.x;
				Vector3 position3 = ((Component)cam).transform.position;
				float x3 = (position3.x = num5);
				Vector3 vector4 = (((Component)cam).transform.position = position3);
				float num6 = ((Component)cam).transform.position.z + vector.y;
				Vector3 position4 = ((Component)cam).transform.position;
				float z2 = (position4.z = num6);
				Vector3 vector5 = (((Component)cam).transform.position = position4);
			}
			// Delta is taken per frame, so the movement follows the mouse continuously instead of
			// adding up.
			mouseStart = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp(0) && markerMoveNum >= 0)
		{
			global::UnityScript.Lang.Array array = new global::UnityScript.Lang.Array(new object[4]
			{
				markerMove.position.x,
				markerMove.position.y,
				markerMove.position.z,
				global::Boo.Lang.Runtime.RuntimeServices.GetSlice(trackArray[markerMoveNum], string.Empty, new object[1] { 3 })
			});
			trackArray[markerMoveNum] = array;
			markerMoveNum = -1;
		}
		// Keys 0 to 2 change the held marker's jump type and save its current position at once.
		if (markerMoveNum >= 0)
		{
			int num7 = -1;
			if (Input.GetKeyDown("0"))
			{
				num7 = 0;
			}
			else if (Input.GetKeyDown("1"))
			{
				num7 = 1;
			}
			else if (Input.GetKeyDown("2"))
			{
				num7 = 2;
			}
			if (num7 >= 0)
			{
				trackArray[markerMoveNum] = new global::UnityScript.Lang.Array(new object[4]
				{
					markerMove.position.x,
					markerMove.position.y,
					markerMove.position.z,
					num7
				});
				markerMoveType = num7;
			}
		}
		if (Input.GetKeyDown(KeyCode.Space))
		{
			RotateCamera();
		}
	}

	public virtual void RotateCamera()
	{
		((Component)cam).transform.Rotate(0f, 0f, 90f);
	}

	public virtual void TestLevel()
	{
		player.StartTrackCreation();
		state = 0;
	}

	public virtual void Main()
	{
	}
}
