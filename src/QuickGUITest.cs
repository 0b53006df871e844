/*
 * Every two seconds, starting two seconds after Awake, swaps this object's renderer shared
 * material between the first two entries of mats.
 */
using System;
using UnityEngine;

[Serializable]
public class QuickGUITest : MonoBehaviour
{
    private bool focus;
    public Material[] mats;

    public virtual void Awake()
    {
        InvokeRepeating("ChangeFocus", 2.0f, 2.0f);
    }

    public virtual void ChangeFocus()
    {
        focus = !focus;
        ((Renderer)gameObject.GetComponent(typeof(Renderer))).sharedMaterial = focus ? mats[1] : mats[0];
    }

    public virtual void Main()
    {
    }
}
