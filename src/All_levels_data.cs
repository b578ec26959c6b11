/*
 * Serializable per-level intro text, image link and destination, grouped in a ten-element array.
 */
using UnityEngine;
using System;

[Serializable]
public class AllLevelData{
	public LevelData[] _levelsData = new LevelData[10];
}

[Serializable]
public class LevelData {
	public string IntroText;
	public string IntroImageLink;
	public string DestinationName;
	public bool isImageLoaded;
}
