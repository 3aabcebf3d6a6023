/*
 * Serializable menu skin settings, currently just the background texture.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuSkinParameters
{
	public Texture2D menuBackground;
}
