// Placeholder art for the host's scenes: textures with a name and a size, materials with a name
// (and a colour), sound clips with a name and a length, and one GUI skin. Nothing is drawn or
// heard; the names are what the host's output shows.
using UnityEngine;

public static class Art
{
	/// <summary>A blank texture of that name and size.</summary>
	public static Texture2D Tex(string name, int width, int height)
	{
		return new Texture2D(width, height) { name = name };
	}

	/// <summary>count textures named prefix01, prefix02 ... (or from another first number).</summary>
	public static Texture2D[] Texs(string prefix, int count, int width, int height, int first = 1)
	{
		var all = new Texture2D[count];
		for (int i = 0; i < count; i++) all[i] = Tex(prefix + (first + i).ToString("00"), width, height);
		return all;
	}

	/// <summary>A material of that name, optionally with a colour and a texture.</summary>
	public static Material Mat(string name, Texture texture = null)
	{
		return new Material { name = name, mainTexture = texture };
	}

	public static Material Mat(string name, Color color)
	{
		return new Material { name = name, color = color };
	}

	/// <summary>A sound clip of that name and length in seconds.</summary>
	public static AudioClip Clip(string name, float length)
	{
		return new AudioClip(name, length);
	}

	/// <summary>count clips named prefix01, prefix02 ...</summary>
	public static AudioClip[] Clips(string prefix, int count, float length)
	{
		var all = new AudioClip[count];
		for (int i = 0; i < count; i++) all[i] = Clip(prefix + (i + 1).ToString("00"), length);
		return all;
	}

	/// <summary>The game's GUI skin; its styles (TextHUD, Box1, BtnPause ...) are made when first asked for.</summary>
	public static GUISkin Skin(string name = "GameSkin")
	{
		return new GUISkin { name = name };
	}
}
