/*
 * Stores the scene names for one level and picks one of them at random.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu (menuName = "LevelConfiguration/LevelConfig")]
public class LevelConfig : ScriptableObject
{
	public string DestinationName;

	[SerializeField]
	private List<string> _levelScenes = new List<string>();
	[SerializeField]
	private List<string> _environmentScenes = new List<string>();

	private void Awake()
	{
	}

	public string GetLevelScene()
	{
		if (_levelScenes.Count > 0)
			return _levelScenes[Random.Range(0, _levelScenes.Count)];
		else return null;
	}

	public string GetEnvironmentScene()
	{
		if (_environmentScenes.Count > 0)
			return _environmentScenes[Random.Range(0, _environmentScenes.Count)];
		else return null;
	}
}
