using UnityEngine;

public class CarsPrefabContainerBundle : MonoBehaviour
{
	public static CarsPrefabContainerBundle instance;

	public bool lockedBuild;

	public bool deleteData;

	public GameObject[] allCars;

	/// <summary>
	/// Keeps a single persistent instance; duplicates created by reloading a scene are destroyed.
	/// </summary>
	private void Awake()
	{
		if (instance == null)
		{
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			instance = this;
		} else if (instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Start()
	{
	}
}
