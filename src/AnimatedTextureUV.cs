/*
 * Plays a sprite-sheet animation by sliding and scaling the material's main texture window over a
 * uvAnimationTileX by uvAnimationTileY grid at framesPerSecond, looping forever.
 */
using UnityEngine;
public class AnimatedTextureUV : MonoBehaviour {


    public int uvAnimationTileX = 24;
    public int uvAnimationTileY = 1;
    public float framesPerSecond = 10.0f;

    public void Update() {
        int index = (int)(Time.time * framesPerSecond);
        index = index % (uvAnimationTileX * uvAnimationTileY);
        
        Vector2 cellSize = new Vector2(1.0f / uvAnimationTileX,1.0f / uvAnimationTileY);
        int uIndex = index % uvAnimationTileX;
        int vIndex = index / uvAnimationTileX;
        
        // Rows count down from the top because V grows upward: in a 24x1 sheet at time 3s and 10
        // fps, index 30 wraps to 6, giving offset (0.25, 0).
        Vector2 offs = new Vector2(uIndex * cellSize.x, 1.0f - cellSize.y - vIndex * cellSize.y);
        renderer.material.SetTextureOffset("_MainTex", offs);
        renderer.material.SetTextureScale("_MainTex", cellSize);
    }
}
