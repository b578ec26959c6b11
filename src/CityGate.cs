/*
 * Swaps additive scenes when the car drives through a gate trigger. On entry it schedules LoadCity
 * one second later. LoadCity unloads levelToUnload if it is named and loaded, and additively loads
 * levelToLoad if it is named and not yet loaded. When the target is not loaded yet, a Loader scene
 * is added at 0.3 seconds and removed 1.5 seconds after that. Start picks the warning messages,
 * and exit clears isTriggered on this gate or, for a child trigger, on the parent gate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CityGate : MonoBehaviour
{
    public bool isTriggered;
    public bool isTrigger;
    public bool instantGameOver;
    public string levelToLoad;
    public string levelToUnload;
    bool tunnelLoaded;
    public string msg1;
    public string msg2;
    string[] texts = new string[] { "Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt." };
    Image loader;
    public bool used;
    public string commonSceneName;

    void Start()
    {
        if (GameManager.gameManager != null)
        {
            if(GameManager.gameManager.CompanionSelect.justin)
            {
                msg1 = "Watch it! You’ll lose a life if you don’t follow the road sign.";
                msg2 = "Careful! You’re down to last life.";
            }
            else
            {
                // Random.Range with int bounds excludes the maximum, so the index is 0 or 1.
                msg1 = texts[Random.Range(0, texts.Length)];
                msg2 = "Careful! You’re down to last life.";
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            SceneManager.UnloadSceneAsync("roadsignsnight");
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(levelToLoad));
        }

        // A four-finger touch loads the city once; tunnelLoaded keeps later frames from repeating
        // it.
        if (!tunnelLoaded && Input.touchCount == 4)
        {
            LoadCity();
            tunnelLoaded = true;
        }
    }

    /// <summary>
    /// Scans only the scenes currently loaded, so a name that exists only in the build settings
    /// returns false.
    /// </summary>
    public bool GetLoadedSceneByName(string name)
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name == name)
            {
                return true;
            }
        }
        return false;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            Invoke("LoadCity", 1f);
            if (!GetLoadedSceneByName(levelToLoad) && levelToLoad != string.Empty)
            {
                Invoke("StartAnime", 0.3f);
            }
        }
    }

    void StartAnime()
    {
        if (!GetLoadedSceneByName("Loader"))
        {
            Application.LoadLevelAdditive("Loader");
        }
        Invoke("StopAnime", 1.5f);
    }

    void StopAnime()
    {
        if (GetLoadedSceneByName("Loader"))
        {
            SceneManager.UnloadScene("Loader");
        }
    }

    void LoadCity()
    {
        // Unloading runs before loading. The empty-name checks let one gate do just one of the two
        // steps.
        if (GetLoadedSceneByName(levelToUnload) && levelToUnload != string.Empty)
        {
            SceneManager.UnloadScene(levelToUnload);
        }
        if (!GetLoadedSceneByName(levelToLoad) && levelToLoad != string.Empty)
        {
            Application.LoadLevelAdditive(levelToLoad);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car" && isTrigger)
        {
            transform.parent.GetComponent<CityGate>().isTriggered = false;
        }
        if (col.gameObject.tag == "Car" && !isTrigger)
        {
            isTriggered = false;
        }
    }
}
