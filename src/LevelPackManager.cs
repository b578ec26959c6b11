/*
 * Downloads car asset bundles and the dependency bundles they need from the fixed base URL in
 * Level_Pack_URL into Application.persistentDataPath, loads them, and hands each car prefab to
 * BaseGarage or GameManager for instantiation. Each pack's state is kept in PlayerPrefs under
 * "<packName>_status" as 0 to 3, and a pack index is the car name's position in packNames. Start
 * fetches the bundle manifest, and every download, load and unload path reads its dependency lists
 * from it. Initialize must run before any index-based call, because it fills packNames and sizes
 * the per-pack arrays. Two download routes exist: WWW requests written to files (wwwPack,
 * PackProgress) and UnityWebRequest downloads into Unity's cache (dload, DloadProgress).
 */
using AssetBundles;
using Prime31;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
public class LevelPackManager : MonoBehaviour
{
    /// <summary>
    /// Holds the most recently started download or load coroutine; each start overwrites it, so it
    /// only refers to the latest one.
    /// </summary>
    private IEnumerator coroutine;

    /// <summary>
    /// Status codes stored per pack. NOT_DOWNLOADED is 0, the same value PlayerPrefs.GetInt returns
    /// for a missing key, so a pack with no saved status reads as not downloaded.
    /// </summary>
    [HideInInspector]
    public int NOT_DOWNLOADED;
    [HideInInspector]
    public int IS_DOWNLOADING = 1;
    [HideInInspector]
    public int IS_DOWNLOADED = 2;
    [HideInInspector]
    public int IS_LOADED_IN_MEMORY = 3;

    /// <summary>
    /// Result codes for Response. SUCCESS is declared below and defaults to 0, so Response treats 0
    /// as success, 1 and 2 as failures, and any other value as already done.
    /// </summary>
    private int FAIL_CDN = 1;
    private int FAIL_OTHER = 2;
    private int ALREADY_DONE = 3;

    /// <summary>
    /// Singleton reference, set by Awake or lazily by the Instance getter.
    /// </summary>
    private static LevelPackManager instance = null;
    /// <summary>
    /// Per-pack requests indexed by pack index and allocated in Initialize; dload serves the cache
    /// route and wwwPack the file route.
    /// </summary>
    private UnityWebRequest[] dload;
    private WWW[] wwwPack;

    public List<string> packNames = new List<string>();
    private int SUCCESS;
    public static float previousProgress = new float();
    /// <summary>
    /// Manifest, dependency and pack names are appended directly to this base with no separator
    /// added.
    /// </summary>
    public const string Level_Pack_URL = "http://cdn.levelpacks.example/content/ssd/android/1_3/Android/";

    /// <summary>
    /// Per-pack bundles and asset requests, indexed like packNames; the unload methods release and
    /// clear them.
    /// </summary>
    private AssetBundle[] AB_bundle;
    private AssetBundleRequest[] AB_levelPacks;
    /// <summary>
    /// Static, so every caller shares the manifest read by LoadManifestToPersistentDataPath;
    /// dependency lookups need it set first.
    /// </summary>
    public static AssetBundleManifest m_AssetBundleManifest;
    [HideInInspector]
    public bool isCarManifestLoaded;
    /// <summary>
    /// Falls back to a scene search when Awake has not run yet, and returns null if no
    /// LevelPackManager exists.
    /// </summary>
    public static LevelPackManager Instance
    {

        get
        {
            if (instance == null)
            {
                instance = (LevelPackManager)FindObjectOfType(typeof(LevelPackManager));
            }

            return instance;
        }
    }

    /// <summary>
    /// Key is "&lt;name&gt;_status"; e.g. packNames[2] = "Truck" reads "Truck_status", and a
    /// missing key yields 0 (NOT_DOWNLOADED). An index outside packNames throws.
    /// </summary>
    public int GetPackStatus(int packIndex)
    {
        return PlayerPrefs.GetInt(packNames[packIndex] + "_status");
    }

    /// <summary>
    /// Saves right away so the status survives the app being closed mid-download.
    /// </summary>
    public void SetPackStatus(int packIndex, int status)
    {
        PlayerPrefs.SetInt(packNames[packIndex] + "_status", status);
        PlayerPrefs.Save();
    }

    // true if loaded
    public bool isBundleLoaded(string name)
    {
        AssetBundle[] ABList = Resources.FindObjectsOfTypeAll<AssetBundle>();
        RALVENIXGameConstants.Log("number of bundles " + ABList.Length);
        for (int i = 0; i < ABList.Length; i++)
        {
            RALVENIXGameConstants.Log("Bundle: " + ABList[i].name);

            if (name == ABList[i].name)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Removes the key without saving, so the next read returns 0 until PlayerPrefs is written.
    /// </summary>
    public void DeletePackStatus(int packIndex)
    {
        PlayerPrefs.DeleteKey(packNames[packIndex] + "_status");
    }

    /// <summary>
    /// Takes a car name directly, so it works even for a name that is not in packNames.
    /// </summary>
    public void DeletePackStatus(string carName)
    {
        PlayerPrefs.DeleteKey(carName + "_status");
    }

    /// <summary>
    /// The first instance survives scene loads; any later copy destroys its own GameObject, leaving
    /// one manager.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Resets the current bus and car to their defaults and starts the manifest fetch that later
    /// dependency lookups rely on.
    /// </summary>
    void Start()
    {
        StartCoroutine(LoadManifestToPersistentDataPath());
        RALVENIXGameConstants.CurrentValidBus = RALVENIXGameConstants.defaultBus;
        RALVENIXGameConstants.CurrentValidCar = RALVENIXGameConstants.defaultCar;
    }
    /// <summary>
    /// Waits one second, then loads any manifest saved on disk, so dependency lookups work offline.
    /// When online it downloads a fresh copy, overwrites the file, and reloads it. The local file
    /// is the platform name plus ".bytes", but the remote request uses the platform name alone.
    /// </summary>
    public IEnumerator LoadManifestToPersistentDataPath()
    {
        yield return new WaitForSeconds(1);
        RALVENIXGameConstants.Log("FLOWS: LoadManifestToPersistentDataPath");
        AssetBundle manifestBundle = null;
        String pathToManifest = Application.persistentDataPath + Path.DirectorySeparatorChar + Utility.GetPlatformName() + ".bytes";
        isCarManifestLoaded = false;
        if (File.Exists(pathToManifest))
        {
            manifestBundle = AssetBundleRefManager.getAssetBundle(pathToManifest, 1);

            if (manifestBundle != null)
            {
                m_AssetBundleManifest = manifestBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                isCarManifestLoaded = true;
            }
        }

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {

            WWW wwwManifest = new WWW(Level_Pack_URL + Utility.GetPlatformName());
            yield return wwwManifest;

            // On a download error the manifest read from disk, if any, stays in use and
            // isCarManifestLoaded keeps its value.
            if (wwwManifest.error != null)
            {
                RALVENIXGameConstants.Log("Manifest download had an error:" + wwwManifest.error);
                yield break;
            }
            else
            {
                File.WriteAllBytes(pathToManifest, wwwManifest.bytes);
                // The old bundle is unloaded first because the reload uses the same path, and
                // Unity will not load a bundle whose contents are already loaded.
                if (manifestBundle)
                    AssetBundleManagerNew.Unload(pathToManifest, 1, true);
                manifestBundle = AssetBundleRefManager.getAssetBundle(pathToManifest, 1);
                if (manifestBundle != null)
                {
                    m_AssetBundleManifest = manifestBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                    isCarManifestLoaded = true;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds packNames from the sorted dynamic cars flagged _IsAssetBundle, in list order, so
    /// pack indices follow that order. Statuses are keyed by name, so they survive index shifts.
    /// Reallocating the arrays drops references to any earlier requests and bundles.
    /// </summary>
    public void Initialize()
    {
        RALVENIXGameConstants.Log("FLOWS: Initialize");
        packNames.Clear();
        for (int i = 0; i < CarDynamicData.carDynamicData.SortedDynamicCars.Count; i++)
        {
            if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._IsAssetBundle)
                packNames.Add(CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName);
        }

        dload = new UnityWebRequest[packNames.Count]; // download request by package
        AB_levelPacks = new AssetBundleRequest[packNames.Count];
        AB_bundle = new AssetBundle[packNames.Count];
        wwwPack = new WWW[packNames.Count];

    }

    /// <summary>
    /// An unknown car name gives index -1, and the coroutine's first status lookup then throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void DownloadLoadBundleFromCacheInv(string carName)
    {
        RALVENIXGameConstants.Log("FLOWS: DownloadBundleFromCacheInv");
        coroutine = DownloadBundleToPersistentDataPath(packNames.IndexOf(carName));
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// First fetches every dependency bundle not yet on disk and stops at the first failure. Only
    /// when the pack is NOT_DOWNLOADED does it then download the pack, requesting it by lowercased
    /// name but saving it under the original-case name. BaseGarage's tempCarCounter goes up before
    /// that request and down on both success and failure.
    /// </summary>
    public IEnumerator DownloadBundleToPersistentDataPath(int packIndex)
    {
        RALVENIXGameConstants.Log("FLOWS: DownloadBundleToPersistentDataPath");

        int _status = GetPackStatus(packIndex);
        // Dependency names from the manifest serve as both the URL suffix and the file name under
        // persistentDataPath.
        string[] dependencies = m_AssetBundleManifest.GetAllDependencies(packNames.ElementAt(packIndex));
        _DynamicCarProperties chosenCar = CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == packNames.ElementAt(packIndex));

        if (dependencies.Length > 0)
        {
            for (int i = 0; i < dependencies.Length; i++)
            {
                if (!File.Exists(Application.persistentDataPath + Path.DirectorySeparatorChar + dependencies[i]))
                {
                    WWW wwwdependencies = new WWW(Level_Pack_URL + dependencies[i]);
                    yield return wwwdependencies;

                    if (wwwdependencies.error != null)
                    {
                        RALVENIXGameConstants.Log("WWW download had an error:" + wwwdependencies.error + "dependencies " + dependencies[i]);
                        yield break;
                    }
                    else
                    {
                        String persistentPath = Application.persistentDataPath + Path.DirectorySeparatorChar + dependencies[i];
                        File.WriteAllBytes(persistentPath, wwwdependencies.bytes);
                    }
                }
            }

        }

        // Packs that are downloading, downloaded or loaded are left as they are once their
        // dependencies are present.
        if (_status == NOT_DOWNLOADED)
        {
            BaseGarage._inst.tempCarCounter++;
            // Marked as downloading before the request starts, so PackProgress reports this
            // wwwPack entry while it runs.
            SetPackStatus(packIndex, IS_DOWNLOADING);
            wwwPack[packIndex] = new WWW(Level_Pack_URL + packNames.ElementAt(packIndex).ToLower());
            yield return wwwPack[packIndex];

            if (wwwPack[packIndex].error != null)
            {
                // Reset to 0 so a later call tries the download again.
                SetPackStatus(packIndex, NOT_DOWNLOADED);
                BaseGarage._inst.tempCarCounter--;
                yield break;
            }
            else
            {
                String persistentPath = Application.persistentDataPath + Path.DirectorySeparatorChar + packNames.ElementAt(packIndex);
                // Records the car's asset name so LoadBundleFromPersistentDataPath can tell when
                // it changed and discard the stale file.
                PlayerPrefs.SetString(packNames.ElementAt(packIndex) + "_assetName", chosenCar._CarAssetName);
                File.WriteAllBytes(persistentPath, wwwPack[packIndex].bytes);
                SetPackStatus(packIndex, IS_DOWNLOADED);
                BaseGarage._inst.tempCarCounter--;
                // With auto-download on, success chains to the garage's next car; otherwise the
                // garage only refreshes its progress display.
                if (!RALVENIXGameConstants.stopAutoDownload)
                {
                    BaseGarage._inst.DownloadNextCar();
                }
                else
                {
                    BaseGarage._inst.ShowDownloadProgress();
                }
            }
        }
    }

    public void LoadBundle(string carName)
    {
        RALVENIXGameConstants.Log("FLOWS: LoadBundle");
        coroutine = LoadBundleFromPersistentDataPath(packNames.IndexOf(carName), carName);
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Makes sure dependencies are on disk, then acts only for downloaded or loaded packs. If the
    /// file exists it loads the dependencies and the car bundle through AssetBundleRefManager and
    /// instantiates the prefab. If the file is missing it downloads the pack again and loads it
    /// with AssetBundle.LoadFromFile. Packs that are not downloaded or still downloading get
    /// nothing beyond the dependency step.
    /// </summary>
    public IEnumerator LoadBundleFromPersistentDataPath(int packIndex, string carName)
    {
        RALVENIXGameConstants.Log("FLOWS: LoadBundleFromPersistentDataPath");
        String persistentPath_toLoad = Application.persistentDataPath + Path.DirectorySeparatorChar + packNames.ElementAt(packIndex);
        int _status = GetPackStatus(packIndex);
        string[] dependencies = m_AssetBundleManifest.GetAllDependencies(packNames.ElementAt(packIndex));

        for (int i = 0; i < dependencies.Length; i++)
        {
            RALVENIXGameConstants.Log("Car " + packNames.ElementAt(packIndex) + " dependencies " + dependencies[i]);
        }

        // Needs a sorted car whose _CarName equals the pack name; if Find returns null, the log
        // line below throws.
        _DynamicCarProperties chosenCar = CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == packNames.ElementAt(packIndex));

        RALVENIXGameConstants.Log("LBFPDP chosenCar " + chosenCar._CarName);

        if (dependencies.Length > 0)
        {
            for (int i = 0; i < dependencies.Length; i++)
            {
                if (!File.Exists(Application.persistentDataPath + Path.DirectorySeparatorChar + dependencies[i]))
                {
                    WWW wwwdependencies = new WWW(Level_Pack_URL + dependencies[i]);
                    yield return wwwdependencies;

                    if (wwwdependencies.error != null)
                    {
                        RALVENIXGameConstants.Log("WWW download had an error:" + wwwdependencies.error + "dependencies " + dependencies[i]);
                        yield break;
                    }
                    else
                    {
                        String dependencyPath = Application.persistentDataPath + Path.DirectorySeparatorChar + dependencies[i];
                        File.WriteAllBytes(dependencyPath, wwwdependencies.bytes);
                        RALVENIXGameConstants.Log("LBFPDP wwwdependencies " + wwwdependencies);
                        RALVENIXGameConstants.Log("LBFPDP wwwdependencies " + wwwdependencies.assetBundle.name);
                    }
                }
            }
        }
        if ((_status == IS_DOWNLOADED) || (_status == IS_LOADED_IN_MEMORY))
        {
            // E.g. the saved "_assetName" is "CarA_v1" but the car now lists "CarA_v2": the file
            // is deleted and the new name stored, so the File.Exists check fails and the
            // missing-file branch downloads it again.
            if (chosenCar._CarAssetName != PlayerPrefs.GetString(packNames.ElementAt(packIndex) + "_assetName"))
            {
                File.Delete(persistentPath_toLoad);
                PlayerPrefs.SetString(packNames.ElementAt(packIndex) + "_assetName", chosenCar._CarAssetName);
            }
            if (File.Exists(persistentPath_toLoad))
            {
                {
                    // Dependencies are requested before the car bundle so the prefab's references
                    // to them resolve when it is loaded.
                    foreach (var dependency in dependencies)
                    {
                        AssetBundle ab = AssetBundleRefManager.getAssetBundle(Path.Combine(Application.persistentDataPath, dependency), 1);
                    }
                    bool AB_cached = false;
                    AssetBundle carBundle = AssetBundleRefManager.getAssetBundle(persistentPath_toLoad, 1);
                    RALVENIXGameConstants.Log("ABRef Car Added" + persistentPath_toLoad);
                    if (carBundle != null)
                    {

                        // The prefab is looked up by the pack name, not by _CarAssetName.
                        GameObject carPrefab = carBundle.LoadAsset<GameObject>(packNames[packIndex]);
                        if (carPrefab != null)
                        {
                            SetPackStatus(packIndex, IS_LOADED_IN_MEMORY);
                            AB_cached = true;
                            // isCacheingFromGarage picks the receiver: the garage when true, the
                            // game manager otherwise.
                            if (RALVENIXGameConstants.isCacheingFromGarage)
                            {
                                BaseGarage._inst.InstantiateAssetBundleCar(carPrefab);
                            }
                            else
                            {
                                GameManager.gameManager.InstantiateAssetBundleCar(carPrefab);
                            }
                        }

                        else
                        {
                            RALVENIXGameConstants.Log("LBFPDP AB_bundle_1.LoadAssetAsync null");
                        }
                    }


                    // AB_cached stays false when the bundle or the prefab is null. The file is
                    // then deleted and the status reset, so the next attempt downloads again, and
                    // the popup asks the user to do so.
                    if (!AB_cached)
                    {
                        File.Delete(persistentPath_toLoad);
                        SetPackStatus(packIndex, NOT_DOWNLOADED);
                        if (carBundle != null)
                            AssetBundleRefManager.Unload(persistentPath_toLoad, 1, true);
                        if (BaseGarage._inst != null)
                            BaseGarage._inst.ShowRedownloadCarPopup();
                    }
                }
            }
            else
            {
                RALVENIXGameConstants.Log("LBFPDPNEEDDOWNLOAD File Not Exists");
                SetPackStatus(packIndex, NOT_DOWNLOADED);
                // The status was just set to 0, so this re-read always takes the download branch.
                _status = GetPackStatus(packIndex);
                if (_status == NOT_DOWNLOADED)
                {
                    if (BaseGarage._inst != null)
                    {
                        BaseGarage._inst.startDownloadAnim = true;
                        // Forces the garage counter to 1, so the label reads "<progressToAdd>/1
                        // Car" for this single download.
                        BaseGarage._inst.tempCarCounter = 1;
                        if (BaseGarage._inst.DownloadingPercentageText)
                        {
                            BaseGarage._inst.DownloadingPercentageText.text = BaseGarage._inst.progressToAdd.ToString() + "/" + BaseGarage._inst.tempCarCounter + " Car";
                        }
                        RALVENIXGameConstants.Log("Showing Downloading Panel");
                        BaseGarage._inst.DownloadingPanel.SetActive(true);
                    }

                    wwwPack[packIndex] = new WWW(Level_Pack_URL + packNames.ElementAt(packIndex).ToLower());
                    yield return wwwPack[packIndex];
                    if (wwwPack[packIndex].error != null)
                    {
                        RALVENIXGameConstants.Log("WWW download had an error:" + wwwPack[packIndex].error);
                        yield break;
                    }
                    else
                    {
                        persistentPath_toLoad = Application.persistentDataPath + Path.DirectorySeparatorChar + packNames.ElementAt(packIndex);
                        SetPackStatus(packIndex, IS_DOWNLOADED);
                        RALVENIXGameConstants.Log("LBFPDPNEEDDOWNLOAD Downloaded");
                        RALVENIXGameConstants.Log("LBFPDPNEEDDOWNLOAD persistentDataPath " + Application.persistentDataPath);
                        File.WriteAllBytes(persistentPath_toLoad, wwwPack[packIndex].bytes);
                        RALVENIXGameConstants.Log("LBFPDPNEEDDOWNLOAD Saved");
                        // Loads the bundle directly instead of through AssetBundleRefManager.
                        // Yielding an AssetBundle, which is not a yield instruction, only waits
                        // one frame.
                        AssetBundle carBundle = AssetBundle.LoadFromFile(persistentPath_toLoad);
                        yield return carBundle;
                        RALVENIXGameConstants.Log("LBFPDPNEEDDOWNLOAD LoadAssetBundle");
                        AssetBundleRequest carRequest = carBundle.LoadAssetAsync(packNames[packIndex], typeof(GameObject));
                        yield return carRequest;
                        RALVENIXGameConstants.Log("LBFPDPNEEDDOWNLOAD Load Asset");
                        // Unload(false) frees the bundle but keeps the loaded asset, so carRequest
                        // still holds the prefab for the instantiate call below.
                        carBundle.Unload(false);
                        wwwPack[packIndex].Dispose();
                        SetPackStatus(packIndex, IS_LOADED_IN_MEMORY);
                        RALVENIXGameConstants.Log("LBFPDPNEEDDOWNLOAD SetPackStatus");

                        if (RALVENIXGameConstants.isCacheingFromGarage)
                        {
                            BaseGarage._inst.InstantiateAssetBundleCarDependency(carRequest);
                        }
                        else
                        {
                            GameManager.gameManager.InstantiateAssetBundleCarDependency(carRequest);
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Casts the finished request's asset to a GameObject and routes it to the garage or the game
    /// manager using the same flag as the load paths.
    /// </summary>
    private void temp(int packIndex, AssetBundleRequest ab_req)
    {
        RALVENIXGameConstants.Log("FLOWS: temp");
        GameObject carGO = (GameObject)ab_req.asset;
        if (RALVENIXGameConstants.isCacheingFromGarage)
        {
            BaseGarage._inst.InstantiateAssetBundleCar(carGO);
        }
        else
        {
            GameManager.gameManager.InstantiateAssetBundleCar(carGO);
        }
    }

    /// <summary>
    /// Looks up dependencies by the loaded asset's name, so that name must match the car's bundle
    /// name in the manifest. It waits a frame per dependency, then instantiates in the garage.
    /// </summary>
    public IEnumerator LoadDependencyForGarage(AssetBundleRequest request)
    {
        RALVENIXGameConstants.Log("FLOWS: LoadDependencyForInGame");
        string[] dependencies = m_AssetBundleManifest.GetAllDependencies(request.asset.name);
        foreach (var dependency in dependencies)
        {
            yield return AssetBundleRefManager.getAssetBundle(Path.Combine(Application.persistentDataPath, dependency), 1);
        }

        GameObject carGO = (GameObject)request.asset;
        BaseGarage._inst.InstantiateAssetBundleCar(carGO);
    }

    /// <summary>
    /// Same sequence as the garage version, but it opens each dependency with
    /// AssetBundle.LoadFromFile and always instantiates through the game manager.
    /// </summary>
    public IEnumerator LoadDependencyForInGame(AssetBundleRequest request)
    {
        RALVENIXGameConstants.Log("FLOWS: LoadDependencyForInGame");
        string[] dependencies = m_AssetBundleManifest.GetAllDependencies(request.asset.name);
        foreach (var dependency in dependencies)
        {
            yield return AssetBundle.LoadFromFile(Path.Combine(Application.persistentDataPath, dependency));
            RALVENIXGameConstants.Log("Path Combine " + Path.Combine(Application.persistentDataPath, dependency));
        }

        GameObject carGO = (GameObject)request.asset;
        GameManager.gameManager.InstantiateAssetBundleCar(carGO);
    }


    /// <summary>
    /// Cache route that keeps the screen awake while it runs and restores the system setting on
    /// every exit. Version comes from PlayerPrefs "assetBundleVersion" (default 1), and a CRC of 0
    /// skips the CRC check. Status 0 downloads, statuses 2 and 3 reload from the cache when that
    /// version is cached, and status 1 only restores the sleep timeout.
    /// </summary>
    public IEnumerator LoadBundleFromCache(int packIndex)
    {
        RALVENIXGameConstants.Log("FLOWS: LoadBundleFromCache");

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        RALVENIXGameConstants.Log("Loading/downloading Bundle index : " + packIndex);
        int _status = GetPackStatus(packIndex);
        if (_status == NOT_DOWNLOADED)
        {
            SetPackStatus(packIndex, IS_DOWNLOADING);
            dload[packIndex] = UnityWebRequest.GetAssetBundle(Level_Pack_URL + packNames.ElementAt(packIndex), (uint)PlayerPrefs.GetInt("assetBundleVersion", 1), 0);
            yield return dload[packIndex].Send();
            RALVENIXGameConstants.Log("response " + dload[packIndex].responseCode);
            // Any transport error or a response code other than 200 counts as failure and puts the
            // status back to 0.
            if (dload[packIndex].error != null || dload[packIndex].responseCode != 200)
            {
                RALVENIXGameConstants.Log("LoadBundleFromCache download error");
                RALVENIXGameConstants.Log("LoadBundleFromCache error " + dload[packIndex].error);
                SetPackStatus(packIndex, NOT_DOWNLOADED);
                Response(FAIL_OTHER, packIndex);
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
                yield break;
            }
            else
            {
                RALVENIXGameConstants.Log("DOWNLOAD SUCCEEDED");
                SetPackStatus(packIndex, IS_DOWNLOADED);
                // The bundle from the download handler is kept loaded in this branch, unlike the
                // cached branch below, which unloads it with Unload(false).
                AssetBundle bundle = ((DownloadHandlerAssetBundle)dload[packIndex].downloadHandler).assetBundle;
                yield return bundle;
                AB_levelPacks[packIndex] = bundle.LoadAssetAsync(packNames[packIndex], typeof(GameObject));
                yield return AB_levelPacks[packIndex];
                dload[packIndex].Dispose();
                SetPackStatus(packIndex, IS_LOADED_IN_MEMORY);
                Response(SUCCESS, packIndex);
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
                yield break;

            }
        }
        if ((_status == IS_DOWNLOADED) || (_status == IS_LOADED_IN_MEMORY))
        {
            // When the version is not cached, nothing is reloaded, but ALREADY_DONE is still
            // reported.
            if (Caching.IsVersionCached(Level_Pack_URL + packNames.ElementAt(packIndex), PlayerPrefs.GetInt("assetBundleVersion", 1)))
            {
                dload[packIndex] = UnityWebRequest.GetAssetBundle(Level_Pack_URL + packNames.ElementAt(packIndex), (uint)PlayerPrefs.GetInt("assetBundleVersion", 1), 0);
                yield return dload[packIndex].Send();
                AssetBundle bundle = ((DownloadHandlerAssetBundle)dload[packIndex].downloadHandler).assetBundle;
                yield return bundle;
                AB_levelPacks[packIndex] = bundle.LoadAssetAsync(packNames[packIndex], typeof(GameObject));
                yield return AB_levelPacks[packIndex];
                bundle.Unload(false);
                dload[packIndex].Dispose();
                SetPackStatus(packIndex, IS_LOADED_IN_MEMORY);
            }
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Response(ALREADY_DONE, packIndex);
            yield break;
        }
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    /// <summary>
    /// Unsubscribes itself first so each alert click is handled once. Both "Not Now" and "Reset"
    /// load the same scene, and any other label only unsubscribes.
    /// </summary>
    private void TakeUserToTheIntro(string text)
    {
        RALVENIXGameConstants.Log("FLOWS: TakeUserToTheIntro");
        EtceteraAndroidManager.alertButtonClickedEvent -= TakeUserToTheIntro;

        if (text == "Not Now")
        {
            SceneManager.LoadSceneAsync("Chapter_sel_itouch");
        }
        else if (text == "Reset")
        {
            SceneManager.LoadSceneAsync("Chapter_sel_itouch");
        }
    }

    /// <summary>
    /// Empties Unity's cache and stops every coroutine on this component, the manifest fetch
    /// included. Statuses are untouched, so a pack left at IS_DOWNLOADING keeps that value.
    /// </summary>
    public void CancelDownload()
    {
        RALVENIXGameConstants.Log("FLOWS: CancelDownload");
        Caching.CleanCache();
        StopAllCoroutines();
    }
    /// <summary>
    /// Resets the car's status, deletes its file and unloads its AB_bundle entry. When packNames is
    /// non-empty, carName must be in it, since an index of -1 throws.
    /// </summary>
    public void SetStatusofCancelledCars(string carName)
    {
        RALVENIXGameConstants.Log("FLOWS: SetStatusofCancelledCars");
        Caching.CleanCache();
        if (packNames.Count > 0)
        {
            SetPackStatus(packNames.IndexOf(carName), NOT_DOWNLOADED);
            string persistentDataPath = Application.persistentDataPath + Path.DirectorySeparatorChar + packNames.ElementAt(packNames.IndexOf(carName));
            File.Delete(persistentDataPath);
            if (AB_bundle[packNames.IndexOf(carName)] != null)
                AB_bundle[packNames.IndexOf(carName)].Unload(true);
        }
    }

    /// <summary>
    /// For a non-empty name tracked by AssetBundleRefManager, unloads its tracked dependencies
    /// first and then the car bundle, passing true, which in Unity's Unload also destroys loaded
    /// objects. Whatever the name, every AB_bundle entry is then unloaded and cleared and every
    /// request slot nulled.
    /// </summary>
    public void UnloadAB_bundle(string carName)
    {
        RALVENIXGameConstants.Log("FLOWS: UnloadAB_bundle");
        Caching.CleanCache();

        if (carName.Length > 0)
        {
            String persistentPath = Application.persistentDataPath + Path.DirectorySeparatorChar + carName;
            RALVENIXGameConstants.Log("ABRef Car Removed " + persistentPath);
            if (AssetBundleRefManager.hasAssetBundle(persistentPath, 1))
            {
                AssetBundle carBundle = AssetBundleRefManager.getAssetBundle(persistentPath, 1);
                // Dependencies are found from the loaded bundle's own name, so this relies on the
                // manifest already being loaded.
                string[] dependencies = m_AssetBundleManifest.GetAllDependencies(carBundle.name);
                for (int i = 0; i < dependencies.Length; i++)
                {
                    String dependencyPath = Application.persistentDataPath + Path.DirectorySeparatorChar + dependencies[i];
                    if (AssetBundleRefManager.hasAssetBundle(dependencyPath, 1))
                    {
                        AssetBundleRefManager.Unload(dependencyPath, 1, true);
                    }
                }

                AssetBundleRefManager.Unload(persistentPath, 1, true);
            }

        }

        for (int i = 0; i < AB_bundle.Length; i++)
        {
            if (AB_bundle[i] != null)
            {
                AB_bundle[i].Unload(true);
                AB_bundle[i] = null;
            }

            if (AB_levelPacks[i] != null)
            {
                AB_levelPacks[i] = null;
            }
        }
    }

    /// <summary>
    /// Unloads the entries but keeps the references. The loop runs to packNames.Count, which
    /// matches the array lengths only if Initialize ran after packNames last changed.
    /// </summary>
    public void UnloadAllAB_bundle()
    {
        RALVENIXGameConstants.Log("FLOWS: UnloadAllAB_bundle");
        for (int i = 0; i < packNames.Count; i++)
        {
            RALVENIXGameConstants.Log("AB_bundle Unload");
            if (AB_bundle[i] != null)
                AB_bundle[i].Unload(true);
        }
    }

    /// <summary>
    /// Resets the status to 0 before stopping the coroutines, so the pack counts as not downloaded
    /// even if the request was mid-flight. It then aborts and disposes the cache-route request.
    /// </summary>
    public void CancelDownload(int packIndex)
    {
        RALVENIXGameConstants.Log("FLOWS: CancelDownload");
        RALVENIXGameConstants.Log("CancelDownload index " + packIndex);
        SetPackStatus(packIndex, NOT_DOWNLOADED);
        StopAllCoroutines();
        if (dload[packIndex] != null)
        {
            dload[packIndex].Abort();
        }
        DisposeDownload(packIndex);
    }

    /// <summary>
    /// Waits two seconds, then disposes that pack's cache-route request.
    /// </summary>
    IEnumerator DelayDispose(int packIndex)
    {
        RALVENIXGameConstants.Log("FLOWS: DelayDispose");
        yield return new WaitForSeconds(2);
        RALVENIXGameConstants.Log("after 1 sec");
        DisposeDownload(packIndex);
    }

    /// <summary>
    /// Only logs. E.g. FAIL_CDN (1) logs "...ERROR : CDN", 0 logs success, and ALREADY_DONE (3)
    /// reaches the last branch.
    /// </summary>
    private void Response(int responseCode, int packIndex)
    {
        RALVENIXGameConstants.Log("FLOWS: Response");
        if (responseCode == FAIL_CDN || responseCode == FAIL_OTHER)
        {
            String message = "FAILED DOWNLOADING PACKINDEX " + packIndex;
            if (responseCode == FAIL_CDN)
            {
                message += ". ERROR : CDN";
            }
            else
            {
                message += ". ERROR : OTHER";
            }
            RALVENIXGameConstants.Log(message);

        }
        else if (responseCode == SUCCESS)
        {
            RALVENIXGameConstants.Log("SUCCESS DOWNLOADING PACKINDEX " + packIndex);
        }
        else
        {
            RALVENIXGameConstants.Log("ALREADY HAD THE PACK! PACKINDEX " + packIndex);
        }
    }

    /// <summary>
    /// Empties Unity's cache on every call, then disposes the request and nulls its slot, so
    /// DloadProgress returns -1 for this pack afterwards.
    /// </summary>
    private void DisposeDownload(int index)
    {
        RALVENIXGameConstants.Log("FLOWS: DisposeDownload");
        Caching.CleanCache();
        if (dload[index] != null)
        {
            dload[index].Dispose();
            dload[index] = null;
        }
    }

    /// <summary>
    /// Removes the status key for every current pack, so all read as not downloaded. Files on disk
    /// and the "_assetName" keys remain.
    /// </summary>
    public void ClearCache()
    {
        RALVENIXGameConstants.Log("FLOWS: ClearCache");
        Caching.CleanCache();
        for (int i = 0; i < packNames.Count; ++i)
        {
            DeletePackStatus(i);
        }
    }

    /// <summary>
    /// Returns the file-route request's progress from 0 to 1 when the pack's status is not 0 and a
    /// request exists. It returns -1 otherwise, including for names not in packNames. A finished
    /// request stays in its slot after DownloadBundleToPersistentDataPath, so a downloaded pack
    /// keeps reporting its last value.
    /// </summary>
    public float PackProgress(string carName)
    {
        RALVENIXGameConstants.Log("FLOWS: PackProgress");
        int _status = packNames.Contains(carName) ? GetPackStatus(packNames.IndexOf(carName)) : NOT_DOWNLOADED;
        if (_status != NOT_DOWNLOADED && wwwPack[packNames.IndexOf(carName)] != null)
        {
            return wwwPack[packNames.IndexOf(carName)].progress;
        }
        return -1;
    }

    /// <summary>
    /// Same rule for the cache route, reading the UnityWebRequest's downloadProgress; unknown names
    /// and packs with status 0 return -1.
    /// </summary>
    public float DloadProgress(string carName)
    {
        RALVENIXGameConstants.Log("FLOWS: DloadProgress");
        int _status = packNames.Contains(carName) ? GetPackStatus(packNames.IndexOf(carName)) : NOT_DOWNLOADED;
        if (_status == NOT_DOWNLOADED)
        {
            return -1;
        }
        if (dload[packNames.IndexOf(carName)] != null)
        {
            return dload[packNames.IndexOf(carName)].downloadProgress;
        }
        return -1;
    }
}
