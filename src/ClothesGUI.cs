/*
 * Runs a scrolling clothing carousel for a wardrobe mode and a store mode, viewed through the
 * parent camera, which StartMenu enables and EndMenu disables. Awake gathers the twelve child
 * sprites for each of jackets, hats and shoes. SetClothes then picks a category, shows and lays
 * out the sprites for the current mode 0.175 units apart, and records spriteL and spriteR as the
 * indices at the two ends of the strip. Scroll wraps one end sprite round to the other side and
 * records start and end positions. Update then runs ScrollSprites until the ease completes, after
 * which SetSpriteState refreshes the padlock and tick states that OnGUI draws.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ClothesGUI : MonoBehaviour
{
private _Main main;
private GameControl game;
private MenuGUI menu;
private Camera cam;
public GUISkin guiSkin;


public Texture2D padlock;
public Texture2D tick;

public bool setup;

private int spriteTotal;
private Array jackets, shoes, hats, sprites;
private Array startPos, endPos;
private int spriteL, spriteR;

private Array spriteState;

private float widthF, heightF;

private bool iPad;
private bool store;
private int clothes;

private int scroll;
private Vector2 touchPos;
private bool newTouch;

private float timer;

private bool noClothes;
private string noClothesType;

//-----------------------------------------------------------------

public virtual void Awake () {
	useGUILayout = false;
	
	game = (GameControl)FindObjectOfType(typeof(GameControl));
	main = game.GetMain();
	menu = (MenuGUI)FindObjectOfType(typeof(MenuGUI));
	cam = (Camera)transform.parent.gameObject.GetComponent(typeof(Camera));
	
	if (Screen.width > Screen.height)  {
		// These are scale factors against a 480x320 landscape or 320x480 portrait base; a 960x640
		// screen gives 2 and 2.
		widthF = (float)Screen.width / 480;
		heightF = (float)Screen.height / 320;
	}  else  {
		widthF = (float)Screen.width / 320;
		heightF = (float)Screen.height / 480;
	}
	
	iPad = Screen.width == 1024 || Screen.width == 768;

	SetupSprites();
	EndMenu();
}

//----------------------------------------------------------------------

public virtual void Update ()  {
	
	if (scroll != 0)
		ScrollSprites();

}

//----------------------------------------------------------------------

public virtual void OnGUI ()  {
	if (!cam.enabled)
		return;
	
	GUI.skin = guiSkin;
	GUI.depth = -1;
	
	if (noClothes)
		GUI.Label(new Rect(103, 210, 400, 64), "YOU HAVE NO " + noClothesType + "\nBUY SOME IN THE STORE.", "TextMed");
		
	// Icons are drawn only while no scroll is running, since slot i is assumed to sit at the fixed
	// x 200 + 110 * i.
	if (store && cam.enabled && scroll == 0 && spriteState.length > 0)
		for (var i = 0; i < (store ? 5 : 3); i++)  {
			var state = (int)spriteState[i];
			
			if (state == 0)
				GUI.Label(new Rect(200 + i * 110, 250, 32, 32), padlock);
			else if (state == 1)
				GUI.Label(new Rect(200 + i * 110, 250, 32, 32), tick);
		}
		
}

//----------------------------------------------------------------------------------

public virtual void SetupSprites ()  {
	hats = new Array();
	jackets = new Array();
	shoes = new Array();

	var folder = new Array("Jackets", "Hats", "Shoes");

	for (var b = 0; b < 3; b++)
		for (var i = 1; i <= 12; i++)  {
			// Children are named by folder plus a two-digit number, such as Hats07, which is
			// placed at 6 * -0.175 = -1.05.
			var sprite = transform.Find(folder[b] + i.ToString("d2"));
			var x = (i - 1) * -0.175F;
			
			var pos = sprite.localPosition;
			pos.x = x;
			sprite.localPosition = pos;
			
			//fill arrays with sprites
			if (b == 0)
				jackets.Push(sprite);
			else if (b == 1)
				hats.Push(sprite);
			else
				shoes.Push(sprite);
		}
}

//----------------------------------------------------------------------

public virtual void StartMenu (int m) {
	if (m == 0)  {
		spriteTotal = 12;
		store = false;
		
		var x =	-0.175F;
		var pos = transform.localPosition;
		pos.x = x;
		transform.localPosition = pos;
		
		cam.pixelRect = new Rect(144, 100, 320, 130);
	}  else  {
		spriteTotal = 11;
		store = true;
		
		var x =	-0.35F;
		var pos = transform.localPosition;
		pos.x = x;
		transform.localPosition = pos;
		
		cam.pixelRect = new Rect(144, 100, 520, 130);
	}

	cam.enabled = true;
	
	SetClothes(0);

	SetSpriteState();
}

//----------------------------------------------------------------------------

public virtual void EndMenu ()  {
	cam.enabled = false;
}

//-----------------------------------------------------------------

public virtual void SetSpriteState ()  {
	Array owned = null;
	
	spriteState = new Array();

	if (store)  {
		
		if (clothes == 0)
			owned = _Main.jackets;
		else if (clothes == 1)
			owned = _Main.hats;
		else if (clothes == 2)
			owned = _Main.shoes;
		
		for (var i = 0; i < 5 ; i++)  {
			// GetClothes returns a 1-based item number, so subtracting one indexes the ownership
			// array; an entry above 0 gives state 1 (tick), otherwise 0 (padlock).
			var index = GetClothes(i) - 1;
			var bought = (int)owned[index];
			var state = 0;
			
			if (bought > 0)
				state = 1;
		
			spriteState.Push(state);
		}
	}  else  {
		// Wardrobe mode keeps a single state entry of 1.
		spriteState.Push(1);
	}
	

}

//-----------------------------------------------------------------

public virtual int GetClothes (int i)  {
	int selected;
	
	if (store) 
		selected = (((spriteL + i + 1) % spriteTotal) + 1);
	else  {
		selected = -2;
		
		var enumerator = sprites.GetEnumerator();
		while (enumerator.MoveNext())
		{
		    var s = (Transform) enumerator.Current;
			// Wardrobe mode looks for the sprite sitting at x = -i * 0.175 within 0.05, reads the
			// item number from the last two characters of its name, maps item 12 to -1, and keeps
			// -2 if no sprite is found.
			if (Mathf.Abs(s.localPosition.x + (i * 0.175f)) < 0.05f)  {
				selected = System.Int32.Parse(s.gameObject.name.Substring(s.gameObject.name.Length - 2, 2));
				break;		
			}
		}
		
		if (selected == 12)
			selected = -1;
	}

	return selected;
}

//-----------------------------------------------------------------------

public virtual void SetClothes (int i)  {
	clothes = i;
	

	//hide all clothes
	var enumerator = jackets.GetEnumerator();
	while (enumerator.MoveNext())
	{
	    var h = (Transform) enumerator.Current;
		h.gameObject.active = false;
	}
	var hatEnumerator = hats.GetEnumerator();
	while (hatEnumerator.MoveNext())
	{
	    var h = (Transform) hatEnumerator.Current;
		h.gameObject.active = false;
	}
	var shoeEnumerator = shoes.GetEnumerator();
	while (shoeEnumerator.MoveNext())
	{
	    var h = (Transform) shoeEnumerator.Current;
		h.gameObject.active= false;
	}
		
	Transform sprite = null;
	var k = 0;
	Transform lastSprite = null;
	
	sprites = new Array();
	
	
	for (var j = 0; j < 12; j++)  {
		// The ownership arrays are read only for the first 11 items, so item 12 keeps k = -1.
		k = -1;
		
		//cat = jackets, hats, shoes
		if (clothes == 0)  {
			sprite = (Transform)jackets[j];
			if (j < 11)
				k = _Main.jackets[j];
		}  else if (clothes == 1)  {
			sprite = (Transform)hats[j];
			if (j < 11)
				k = _Main.hats[j];
		}  else  {
			sprite = (Transform)shoes[j];
			if (j < 11)
				k = _Main.shoes[j];
		}
		
		if (store)  {
			if (j == spriteTotal - 1)
				lastSprite = sprite;

			if (j < spriteTotal)  {
				sprite.gameObject.active = true;
				var x = j * -0.175F;
			
				var pos = sprite.localPosition;
				pos.x = x;
				sprite.localPosition = pos;
				
				sprites.Push(sprite);
			}
		}  else  {
			//always put hidden sprite in list, either 'Hide' or always bought
			if (j == 11 || k > 0)  {
				sprite.gameObject.active = true;
				var x = sprites.length * -0.175F;
			
				var pos = sprite.localPosition;
				pos.x = x;
				sprite.localPosition = pos;
				
				sprites.Push(sprite);
				
				if (j == 11)
					lastSprite = sprite;
				
			}
		}
	}
	
	noClothes = false;
	
	if (store)  {
		// The last sprite is parked one step to the right of the sprite at x 0, so spriteL indexes
		// the +x end and spriteR the far -x end of the strip.
		var last = 0.175F;
		var lastPos = lastSprite.localPosition;
		lastPos.x = last;
		lastSprite.localPosition = lastPos;
		
		spriteL = spriteTotal - 1;
		spriteR = spriteTotal - 2;
	}else  {
		spriteTotal = sprites.length;
		
		if (spriteTotal > 3)  {
			menu.SetClothesArrows(true);
			
			var last = 0.175F;
			var lastPos = lastSprite.localPosition;
			lastPos.x = last;
			lastSprite.localPosition = lastPos;
		
			
			spriteL = spriteTotal - 1;
			spriteR = spriteTotal - 2;
		}else  {
			// If only item 12 is listed, nothing in the category is owned, so the message is shown
			// and that sprite is hidden.
			if (spriteTotal == 1)  {
				noClothes = true;
				noClothesType = "JACKETS.";
				
				if (clothes == 1)
					noClothesType = "HEADGEAR.";
				else if (clothes == 2)
					noClothesType = "FOOTWEAR.";
					
				lastSprite.gameObject.active = false;
			}
			//hide arrows
			menu.SetClothesArrows(false);
		
			// With three or fewer sprites, the strip does not scroll, so spriteL is set to -1 and
			// the arrows are hidden.
			spriteL = -1;
			spriteR = spriteTotal - 1;
		}
	}
	
	SetSpriteState();
	
}

//-----------------------------------------------------------------

public virtual void Scroll (int i)  {
	
	//already scrolling, ignore this scroll
	if (scroll != 0)
		return;
		
	scroll = i;
	timer = 0.0f;
	
	// With spriteTotal 11, spriteL 10 and spriteR 9, scroll 1 moves sprite 9 to sprite 10's x +
	// 0.175, leaving spriteL 9 and spriteR 8, so the strip wraps before it shifts.
	var left = (Transform)sprites[spriteL];
	var right = (Transform)sprites[spriteR];
	
	
	if (scroll == 1)  {
		var pos = right.localPosition;
		pos.x = left.localPosition.x + 0.175F;
		right.localPosition = pos;
	
		spriteL = spriteR;
		if (spriteR == 0)
			spriteR = spriteTotal - 1;
		else
			spriteR--;
	
	}  else  {
		var pos = left.localPosition;
		pos.x = right.localPosition.x -	0.175F;
		left.localPosition = pos;
		
		spriteR = spriteL;
		
		if (spriteL == spriteTotal - 1)
			spriteL = 0;
		else
			spriteL++;
	}

	
	startPos = new Array();
	endPos = new Array();
	
	// The parameter i is reused as the loop counter here, since its value is already stored in
	// scroll; each target shifts every sprite one step against the scroll direction.
	for (i = 0; i < spriteTotal ; i++)  {
		var sprite = (Transform)sprites[i];

		startPos.Push(sprite.localPosition.x);
		endPos.Push(sprite.localPosition.x - (scroll * 0.175f));
	}

	menu.ScrollHighlight(0);
	
	menu.PlayFX();

}

//-----------------------------------------------------------------

public virtual void ScrollSprites ()  {

	// At 3 units per second, a scroll lasts about a third of a second.
	timer += Time.deltaTime * 3.0f;
	
	var t1 = Mathf.Clamp01(timer);
	// This is the smoothstep curve 3t² - 2t³: t1 0.25 gives 0.15625, and t1 0.5 gives 0.5.
	var t2 = Mathf.Clamp01(t1 * t1 * (3 - 2 * t1));

	for (var i = 0; i < spriteTotal ; i++)  {
		var sprite = (Transform)sprites[i];
		var realX = Mathf.Lerp((float)startPos[i], (float)endPos[i], t2);
		
		var pos = sprite.localPosition;
		pos.x = realX;
		sprite.localPosition = pos;
	}
	
	// Resetting scroll to 0 stops Update from calling this again, and lets Scroll accept the next
	// request.
	if (t1 == 1)  {
		menu.ScrollHighlight(scroll);
		SetSpriteState();
	
		scroll = 0;
	}
	
}
}
