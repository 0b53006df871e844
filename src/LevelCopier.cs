/*
 * Additively loads the Game scene, then removes this component.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelCopier : MonoBehaviour
{
	public virtual void Awake()
	{
		Application.LoadLevelAdditive("Game");
		UnityEngine.Object.Destroy(this);
	}
}
