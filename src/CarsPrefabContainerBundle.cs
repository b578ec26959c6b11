/*
 * The first instance survives scene loads and later duplicates destroy themselves; it also holds
 * two build flags and a car prefab list.
 */
using UnityEngine;

public class CarsPrefabContainerBundle : MonoBehaviour
{
	public static CarsPrefabContainerBundle instance;

	public bool lockedBuild;

	public bool deleteData;

	public GameObject[] allCars;

	private void Awake()
	{
		if (instance == null)
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		} else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	private void Start()
	{
	}
}
