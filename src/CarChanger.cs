/*
 * Activates the car in cars at the saved "Car" PlayerPrefs index, default 0.
 */
using UnityEngine;

public class CarChanger : MonoBehaviour
{
	public GameObject[] cars;

	private void Start()
	{
		cars[PlayerPrefs.GetInt("Car", 0)].SetActive(true);
	}

	private void Update()
	{
	}
}
