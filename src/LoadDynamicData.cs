/*
 * Loads per-chapter level data (star thresholds, level bonus and medal times) and writes it into
 * PlayerPrefs as int arrays. On Start, a persistent singleton runs LoadLevelData: bundled JSON
 * from Resources is parsed and stored at once. Then, when internet is available, a coroutine
 * fetches a root document listing chapter urls, downloads every chapter, and parses and stores the
 * data again, replacing the offline values. Both paths fill chapterDataStrings and then call
 * PopulateValues before LoadChapterData, because the second reads the nodes that the first fills.
 */
using UnityEngine;
using System.Collections;
using System;
using Prime31;
using System.Collections.Generic;
using SimpleJSON;
using System.Linq;

public class LoadDynamicData : MonoBehaviour {

	public static LoadDynamicData dynamicData;
	public JSONNode root_values;
	/// <summary>
	/// One entry per chapter, indexed by the chapter's GameMode value.
	/// </summary>
	public JSONNode[] chapterDataJsons = new JSONNode[RALVENIXGameConstants.NUM_CHAPTERS];
	private string LevelDataSuffix = "_level_data_1_0";
	string[] chapterDataStrings = new string[RALVENIXGameConstants.NUM_CHAPTERS] ; 

	void Awake ()
	{
		if (dynamicData == null)
		{
			DontDestroyOnLoad(gameObject);
			dynamicData = this;
		}
		else if (dynamicData != this)
		{
			Destroy(gameObject);      
		}
	}

	void Start()
	{
		LoadLevelData();
	}

	public void LoadLevelData()
	{
		// Offline data is written first, so PlayerPrefs holds level data even if the download
		// fails or never finishes.
		LoadValuesOffline();

		if(RALVENIXGameConstants.IsInternetAvailable ())
		{
			StartCoroutine("LoadValuesOnline");
		}
	}

	void LoadValuesOffline ()
	{
		for(int i=0; i<RALVENIXGameConstants.NUM_CHAPTERS;i++)
		{
			chapterDataStrings[i] = GetJsonStringOffline(((GameMode)i).ToString().ToLower() + LevelDataSuffix);
		}
		
		PopulateValues ();
		LoadChapterData ();
	}
	
	private IEnumerator LoadValuesOnline ()
	{
		string rooturl = RALVENIXGameConstants.dynamicDataLink;
		WWW rootwww = new WWW (rooturl);
		string rootjsonstring = String.Empty;
		
		yield return rootwww;
		
		if(rootwww.error == null)
		{
			rootjsonstring = rootwww.text;
			
			Debug.Log("Level Data url ----root no error");
		}
		else
		{
			
			RALVENIXGameConstants.Log("ERROR: "+rootwww.error);
		}
		
		root_values = JSON.Parse(rootjsonstring);
		
		// If the reply has no url list, ChapterDataUrls keeps its existing value and the downloads
		// below use it.
		if(root_values != null && root_values["result"]["extras"]["chapter_level_data_urls"] != null)
		{
			var urls = root_values["result"]["extras"]["chapter_level_data_urls"];
			string[] chaptetDataURLS = new string[urls.Count];
			for(int i =0 ; i < urls.Count ; i++)
			{
				
				// The url text can keep its JSON quote marks; GetJsonStringOnline strips them
				// before making the request.
				chaptetDataURLS[i] = urls[i].ToString();
				
				Debug.Log("Level Data url "+ chaptetDataURLS[i]);
			}
			RALVENIXGameConstants.ChapterDataUrls = chaptetDataURLS;
		}
		
		
		bool hasJsonStrings = false;

		Debug.Log("Level Data url -data load start");
		int jsonLoadCount = 0;
		for(int i=0; i<RALVENIXGameConstants.NUM_CHAPTERS; i++)
		{
			// A for loop shares one i across iterations, so each callback needs its own copy of
			// the index to fill its own slot.
			int sentInt = i; 

			Debug.Log("Level Data url -data url "+ RALVENIXGameConstants.ChapterDataUrls[sentInt]);

			StartCoroutine (GetJsonStringOnline (RALVENIXGameConstants.ChapterDataUrls[sentInt], ((GameMode)sentInt).ToString().ToLower() + LevelDataSuffix, (json) => { 

				this.chapterDataStrings[sentInt] = json ;
				RALVENIXGameConstants.Log (" ALl Chapters Level Data Loaded - Count" + chapterDataStrings.Length + " json count " + jsonLoadCount);
				jsonLoadCount = jsonLoadCount + 1 ;
				Debug.Log("Level Data url -data loaded " + jsonLoadCount + " "+ hasJsonStrings);

				// Each download calls back once, either on success or from the bundled fallback,
				// so this fires when all chapters have reported, in any order.
				if( jsonLoadCount >= RALVENIXGameConstants.NUM_CHAPTERS)
				{
					hasJsonStrings = true;
					
				}
			}));
		}
		

		// Polls in real time, unaffected by Time.timeScale, until the last chapter has arrived.
		while(!hasJsonStrings)
		{
			yield return new WaitForSecondsRealtime(0.2f);
		}

		Debug.Log("Level Data url -got json string " + hasJsonStrings + " " + chapterDataStrings[0]);

		PopulateValues ();
		LoadChapterData ();
	}
	
	private IEnumerator GetJsonStringOnline(string URL, string defaultjson, Action<string> callback)
	{
        string url = URL.Replace('"',' ').Trim();


        WWW www_CD = new WWW(url);

        Debug.Log("Level Data url ----json string online URL " + url);

        yield return www_CD;
		string jsonstring;
		if(www_CD.error == null)
		{
			RALVENIXGameConstants.Log (("Loaded following JSON string"+www_CD.text));
			jsonstring = www_CD.text;
			Debug.Log("Level Data url ----json string online " + jsonstring);

		}

		else
		{
			RALVENIXGameConstants.Log ("ERROR: "+www_CD.error);
			
			// When the request fails, the bundled chapter file is used, so the chapter still
			// reports back with data.
			TextAsset defaultcars = (TextAsset)Resources.Load(defaultjson,typeof(TextAsset));
			jsonstring = defaultcars.text;
		}

		callback(jsonstring);
	}
	
	private string GetJsonStringOffline(string defaultjson)
	{
		RALVENIXGameConstants.Log (defaultjson);
		string jsonstring;
		TextAsset defaultcars = new TextAsset();
		
		
		defaultcars = (TextAsset)Resources.Load(defaultjson,typeof(TextAsset));
		jsonstring = defaultcars.text;
		
		return jsonstring;
	}
	
	private void PopulateValues ()
	{
		for(int i=0;i<RALVENIXGameConstants.NUM_CHAPTERS;i++)
		{
			JSONNode jsonnode = JSON.Parse(chapterDataStrings[i]);
			chapterDataJsons[i] = jsonnode;

			// The stored version only rises: a stored 1.0 and a file version of 1.2 give 1.2,
			// while a file version of 0.9 leaves 1.0.
			if(jsonnode["Version"].AsFloat >= RALVENIXGameConstants.DynamicVersionChapters[i])
			{
				Debug.Log("Level Data url -got json string ---dynamic version" + jsonnode["Version"].AsFloat + " "+ RALVENIXGameConstants.DynamicVersionChapters[i]);
				RALVENIXGameConstants.DynamicVersionChapters[i] = jsonnode["Version"].AsFloat;
			}
		}
	}


	
	private void LoadChapterData ()
	{
		for(int i = 0 ; i<RALVENIXGameConstants.NUM_CHAPTERS;i++)
		{
			
			JSONNode jsonnode = chapterDataJsons[i];
			
			
			List<int> star1 = new List<int>();
			List<int> star2 = new List<int>();
			List<int> star3 = new List<int>();
			List<int> bonus = new List<int>();
			List<int> bronzemedal = new List<int>();
			List<int> silvermedal = new List<int>();
			List<int> goldmedal = new List<int>();


			// Levels are keyed "1" to NUM_LEVELS_PER_CHAPTERS in the JSON, so array index 0 holds
			// level 1.
			for(int j = 1 ; j <= RALVENIXGameConstants.NUM_LEVELS_PER_CHAPTERS ; j++)
			{
				star1.Add(jsonnode[j.ToString()]["Star_1"].AsInt);
				star2.Add(jsonnode[j.ToString()]["Star_2"].AsInt);
				star3.Add(jsonnode[j.ToString()]["Star_3"].AsInt);
				bonus.Add(jsonnode[j.ToString()]["Level_Bonus"].AsInt);
				bronzemedal.Add(jsonnode[j.ToString()]["Bronze_Time"].AsInt);
				silvermedal.Add(jsonnode[j.ToString()]["Silver_Time"].AsInt);
				goldmedal.Add(jsonnode[j.ToString()]["Gold_Time"].AsInt);

			}
			

	
			PlayerPrefsX.SetIntArray(RALVENIXGameConstants.GetGameMode(i).ToString() +"_star_1", star1.ToArray());
			PlayerPrefsX.SetIntArray(RALVENIXGameConstants.GetGameMode(i).ToString()+"_star_2", star2.ToArray());
			PlayerPrefsX.SetIntArray(RALVENIXGameConstants.GetGameMode(i).ToString()+"_star_3", star3.ToArray());
			PlayerPrefsX.SetIntArray(RALVENIXGameConstants.GetGameMode(i).ToString()+"_bonus", bonus.ToArray());
			// Medal keys append the MedalType name with no separator, unlike the star and bonus
			// keys.
			PlayerPrefsX.SetIntArray(RALVENIXGameConstants.GetGameMode(i).ToString()+ MedalType.Bronze.ToString() , bronzemedal.ToArray());
			PlayerPrefsX.SetIntArray(RALVENIXGameConstants.GetGameMode(i).ToString()+ MedalType.Silver.ToString(), silvermedal.ToArray());
			PlayerPrefsX.SetIntArray(RALVENIXGameConstants.GetGameMode(i).ToString()+ MedalType.Gold.ToString(), goldmedal.ToArray());
	
		}

		// Save writes all seven arrays for every chapter to disk in one step.
		PlayerPrefs.Save ();
		Debug.Log ("Chapter data loaded");
	}
}
