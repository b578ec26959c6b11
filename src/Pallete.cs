/*
 * Serializable holder of a single texture reference, editable inside other components.
 */
using System;
using UnityEngine;

[Serializable]
public class Pallete
{
	public Texture myColor;
}
