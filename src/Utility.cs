using UnityEngine;

// Small helpers shared by the weapons, the AI cats, the HUD and the menu.
[System.Serializable] public class Utility : MonoBehaviour {

	//================================================
	// True when point lies behind the plane through position that faces along forward. A point
	// on the plane counts as in front.
	public static bool isBehind(Vector3 position, Vector3 forward, Vector3 point){
		return Vector3.Dot(forward, point - position) < 0;
	}

	//================================================
	// Whole seconds as minutes and seconds, two digits each: 65.7 gives "01:05". Negative times
	// show as "00:00".
	public static string TimeToString(float seconds){
		int total = seconds > 0 ? (int)Mathf.Floor(seconds) : 0;
		int minutes = total / 60;
		int secs = total % 60;
		return minutes.ToString("00") + ":" + secs.ToString("00");
	}

	//================================================
	// A place as an ordinal: 1st, 2nd, 3rd, 4th ... 11th, 12th, 13th ... 21st, 22nd.
	public static string NumberToOrder(int n){
		int lastTwo = System.Math.Abs(n) % 100;
		int last = System.Math.Abs(n) % 10;
		string suffix = "th";
		if (lastTwo < 11 || lastTwo > 13){
			if (last == 1) suffix = "st";
			else if (last == 2) suffix = "nd";
			else if (last == 3) suffix = "rd";
		}
		return n.ToString() + suffix;
	}
}
