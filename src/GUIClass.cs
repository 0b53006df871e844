using UnityEngine;

// Drawing helpers for the HUD, the loading screen and the menu, all through GUI in screen pixels
// with the origin at the top left. The int that follows the position is the anchor: 0 (what
// every caller passes) puts the top left corner at the position, 1 centres on it.
[System.Serializable] public class GUIClass : MonoBehaviour {

	//================================================
	// Text in the given style inside a width x height rect.
	public static void DrawText(Vector2 pos, int anchor, int width, int height, string text, GUIStyle style){
		GUI.Label(Place(pos, anchor, width, height), text, style);
	}

	//================================================
	// A box of the skin with optional text. boxStyle picks the skin's style "Box1" or "Box2".
	public static void DrawBox(Vector2 pos, int width, int height, string text, int boxStyle){
		GUIStyle style = GUI.skin.GetStyle(boxStyle == 1 ? "Box1" : "Box2");
		GUI.Box(new Rect(pos.x, pos.y, width, height), text, style);
	}

	//================================================
	// An image at its own size.
	public static void DrawImage(Vector2 pos, int anchor, Texture image){
		if (image == null) return;
		GUI.DrawTexture(Place(pos, anchor, image.width, image.height), image, ScaleMode.StretchToFill);
	}

	//================================================
	// An image at scale times its size, its top left corner at pos.
	public static void DrawImageScaled(Vector2 pos, float scale, Texture image){
		if (image == null) return;
		GUI.DrawTexture(new Rect(pos.x, pos.y, image.width * scale, image.height * scale), image, ScaleMode.StretchToFill);
	}

	//================================================
	// An image whose full size would have its top left corner at pos, drawn at scale times its
	// size around the same centre, so it shrinks or grows in place.
	public static void DrawImageCentreScaled(Vector2 pos, float scale, Texture image){
		if (image == null) return;
		float w = image.width * scale;
		float h = image.height * scale;
		float x = pos.x + (image.width - w) * .5f;
		float y = pos.y + (image.height - h) * .5f;
		GUI.DrawTexture(new Rect(x, y, w, h), image, ScaleMode.StretchToFill);
	}

	//================================================
	// A bar of width x height: the skin's "ProgressBack" style behind, and "ProgressFill" over
	// value percent (0..100, clamped) of the width from the left. A label that is not empty is
	// drawn in a rect of the bar's size at pos + labelOffset.
	public static void DrawProgressBar(Vector2 pos, int anchor, int value, int width, int height, string label, Vector2 labelOffset){
		Rect back = Place(pos, anchor, width, height);
		GUI.Box(back, string.Empty, GUI.skin.GetStyle("ProgressBack"));
		float fill = width * Mathf.Clamp(value, 0, 100) / 100f;
		if (fill > 0) GUI.Box(new Rect(back.x, back.y, fill, height), string.Empty, GUI.skin.GetStyle("ProgressFill"));
		if (!string.IsNullOrEmpty(label)){
			GUI.Label(new Rect(back.x + labelOffset.x, back.y + labelOffset.y, width, height), label);
		}
	}

	//================================================
	private static Rect Place(Vector2 pos, int anchor, float width, float height){
		if (anchor == 1) return new Rect(pos.x - width * .5f, pos.y - height * .5f, width, height);
		return new Rect(pos.x, pos.y, width, height);
	}
}
