/*
 * Switches every skinned mesh and direct child of this object on or off together.
 */
using UnityEngine;

public class CharacterToggleMesh : MonoBehaviour
{
	SkinnedMeshRenderer[] meshes;

	void Start ()
	{
		meshes = GetComponentsInChildren<SkinnedMeshRenderer> ();
	}

	public void Toggle (bool on)
	{
		// Before Start has run, meshes is still null, so Toggle does nothing.
		if (meshes == null) {
			return;
		}

		for (int i = 0; i < meshes.Length; i++) {
			meshes [i].gameObject.SetActive (on);
		}
		for (int b = 0; b < transform.childCount; b++) {
			transform.GetChild (b).gameObject.SetActive (on);
		}
	}
}
