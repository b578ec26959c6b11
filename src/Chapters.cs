/*
 * Menu handlers that load the Loading scene additively and then replace all scenes with the chosen
 * mode's scene; Settings does nothing.
 */
using UnityEngine;

public class Chapters : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Parking()
	{
		Application.LoadLevelAdditive("Loading");
		Application.LoadLevel("Parking Levels");
	}

	public void Racing()
	{
		Application.LoadLevelAdditive("Loading");
		Application.LoadLevel("Racing Levels");
	}

	public void TimeTrial()
	{
		Application.LoadLevelAdditive("Loading");
		Application.LoadLevel("Time Trial");
	}

	public void Settings()
	{
	}
}
