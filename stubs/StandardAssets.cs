// Stand-in for the engine's standard assets that the game's scripts use (image effects and mesh
// combining), written for this project from what the scripts call. Like the standard assets they
// live outside any namespace; they hold the values the scripts set and draw nothing.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
	public float blurAmount;
}

public class Fisheye : MonoBehaviour
{
	public float strengthX;
	public float strengthY;
}

public class SSAOEffect : MonoBehaviour
{
}

public class BloomAndFlares : MonoBehaviour
{
	public float bloomIntensity;
}

public class CombineChildren : MonoBehaviour
{
	/// <summary>Would merge the children's meshes; the stand-in has no meshes, so nothing changes.</summary>
	public void Combine() { }
}
