/*
 * Shows a sequence of splash images in OnGUI, holding each for four seconds and cross-fading into
 * the next over one second. After the last image has been held, it loads the Menu level through
 * the _Main object found in Awake, once that level can be streamed. Setting skip jumps to Menu as
 * soon as it can be loaded. SetFade and Fade separately drive an overlay that draws fadeImage over
 * an 800 by 600 area.
 */
using System;
using UnityEngine;

[Serializable]
public class Splash : MonoBehaviour
{
    private _Main main;
    public Texture2D[] splashImages;
    public bool skip;
    /// <summary>
    /// splashIndex is the image drawn as the base layer, and splashTime is the time spent in the
    /// current hold or fade phase.
    /// </summary>
    private int splashIndex = 0;
    private float splashTime = 0.0f;
    private bool splashHold = true;
    private float splashHoldTime = 4.0f;
    private float splashFadeTime = 1.0f;
    public Texture2D fadeImage;
    private int fadeMode = 0;
    private float fadeTime = 0;

    public virtual void Awake()
    {
        main = (_Main)FindObjectOfType(typeof(_Main));
    }

    public virtual void OnGUI()
    {
        if (Application.CanStreamedLevelBeLoaded("Menu") && skip)
        {
            main.LoadLevel("Menu");
        }
        else if (CrossFadeImages(splashImages))
        {
            // If Menu cannot be streamed yet, the last image stays drawn and this check repeats on
            // later GUI calls.
            if (Application.CanStreamedLevelBeLoaded("Menu"))
            {
                main.LoadLevel("Menu");
            }
        }
    }

    /// <summary>
    /// f = 2 draws the overlay fully opaque, -1 fades it out, 0 leaves it off (as a finished fade-out
    /// does), and any other value fades it in.
    /// </summary>
    public virtual void SetFade(int f)
    {
        fadeMode = f;
        fadeTime = 0;
    }

    public virtual void Fade()
    {
        if (fadeMode == 2)
        {
            GUI.DrawTexture(new Rect(0, 0, 800, 600), fadeImage, ScaleMode.StretchToFill);
        }
        else if (fadeMode != 0)
        {
            // Time is added and then clamped to 0..1, so a fade in either direction lasts one
            // second.
            fadeTime = Mathf.Clamp01(fadeTime + Time.deltaTime);
            float fadeAmount = fadeMode != -1 ? fadeTime : (1 - fadeTime);
            Color color = GUI.color;
            color.a = fadeAmount;
            GUI.color = color;
            GUI.DrawTexture(new Rect(0, 0, 800, 600), fadeImage, ScaleMode.StretchToFill);
            color = GUI.color;
            color.a = 1;
            GUI.color = color;

            // Only a fade-out ever reaches zero. A fade-in stays fully opaque and keeps its mode.
            if (fadeAmount == 0) fadeMode = 0;
        }
    }

    public virtual bool CrossFadeImages(Texture2D[] images)
    {
        // Reports done without drawing once the index is past the end, so an empty array returns
        // true at once.
        if (splashIndex == images.Length) return true;
        splashTime += Time.deltaTime;
        var imageTex = images[splashIndex];
        GUI.DrawTexture(new Rect(0, 0, imageTex.width, imageTex.height), imageTex, ScaleMode.StretchToFill, false);
        if (splashIndex < images.Length - 1)
        {
            var imageTex2 = images[splashIndex + 1];
            if (splashHold)
            {
                if (splashTime >= splashHoldTime)
                {
                    splashTime = 0;
                    splashHold = false;
                }
            }
            else
            {
                // Example: 0.5 s into the fade, fadeAmount is 0.5 / 1.0 = 0.5, so the next image
                // is drawn at half opacity over the current one.
                float fadeAmount = splashTime / splashFadeTime;
                if (fadeAmount >= 1)
                {
                    fadeAmount = 1;
                    splashTime = 0;
                    splashHold = true;
                    // After this advance, the image just faded in becomes the opaque base on the
                    // next call.
                    splashIndex++;
                }
                Color color = GUI.color;
                color.a = fadeAmount;
                GUI.color = color;
                GUI.DrawTexture(new Rect(0, 0, imageTex2.width, imageTex2.height), imageTex2, ScaleMode.StretchToFill, false);
                color = GUI.color;
                color.a = 1;
                GUI.color = color;
            }
            return false;
        }
        // The last image has no successor to fade into, so it is only held, and the sequence
        // counts as done after four seconds.
        return splashTime >= splashHoldTime;
    }

    public virtual void Main()
    {
    }
}
