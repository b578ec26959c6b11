/*
 * Persistent singleton that loads level intro data from the AllLevels resource into LD at start.
 * When the network is reachable, it then downloads each level's intro image whose link has
 * changed, caches it as PNG under persistentDataPath and sets isImageLoaded for that level.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class LoadAllLevelsData : MonoBehaviour {
	public static LoadAllLevelsData instance;
	[SerializeField]
	public AllLevelData LD;

	void Awake()
	{
		if (instance == null){
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else if(instance != this)
			Destroy(gameObject);
	}

	// Use this for initialization
	void Start () {
		LoadLevelData ();
		LoadIntroImages ();
	}

	/// <summary>
	/// Writes LD as JSON to a file named AllLevels, with no extension, directly under
	/// Application.dataPath.
	/// </summary>
	private void SaveLevelData(){
		Debug.Log ("path....."+Application.dataPath);
		string json = JsonUtility.ToJson (LD);
		string path = Path.Combine (Application.dataPath,"AllLevels");
		File.WriteAllText (path, json);


	}
	private void LoadLevelData(){
		TextAsset txt = Resources.Load <TextAsset>("AllLevels");
		string json = txt.ToString ();
		if (json != null) {
			// FromJson replaces LD entirely, so values set in the inspector are discarded once the
			// resource loads.
			LD = JsonUtility.FromJson<AllLevelData> (json);
		
		}

	}
	private void LoadIntroImages(){
		if (Application.internetReachability != NetworkReachability.NotReachable) {		
			StartCoroutine (FetchLevelIntroImages ());		
		}
	
	}

	System.Collections.IEnumerator FetchLevelIntroImages()
	{
		yield return new WaitForSeconds(.5f);
		for (int i = 0; i < LD._levelsData.Length ; i++) {
			// Downloads only when the level has a link that differs from the one saved under
			// ImageUrlIntroLevel_ plus its index. A failure leaves isImageLoaded false, so the
			// download is tried again on the next run.
			if (LD._levelsData [i].IntroImageLink != null && PlayerPrefs.GetString ("ImageUrlIntroLevel_"+i.ToString()) != LD._levelsData [i].IntroImageLink) {

				WWW imgLink01 = new WWW (LD._levelsData [i].IntroImageLink);
				yield return imgLink01;
				if (imgLink01.error == null && imgLink01.texture != null) {
					LD._levelsData [i].isImageLoaded = true;
					byte[] imgData = imgLink01.texture.EncodeToPNG ();
					// The file is named by level index under persistentDataPath, and the URL is stored
					// only after the write.
					System.IO.File.WriteAllBytes (Application.persistentDataPath + "/IntroLevelImg_"+i.ToString ()+".img",imgData);
					PlayerPrefs.SetString ("ImageUrlIntroLevel_"+i.ToString(),LD._levelsData [i].IntroImageLink);
				}
			}
			else {
				// Reached both for an unchanged link and for a null link, so both count as loaded.
				LD._levelsData [i].isImageLoaded = true;
			}
		}
		
	}

}
