/*
 * Persists one car prefab holder across scene loads; any later duplicate destroys its own object.
 */
using UnityEngine;

public class CarsPrefabContainer : MonoBehaviour
{
	public static CarsPrefabContainer instance;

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
}
