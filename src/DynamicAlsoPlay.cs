/*
 * Keeps up to six cross-promotion images cached on disk. A persistent singleton downloads a JSON
 * document when the internet check passes and reads six promo entries from result.more_games. For
 * each entry it downloads the image only when its URL differs from the one saved in PlayerPrefs.
 * Each image is re-encoded as PNG and written to persistentDataPath, and then its image and click
 * URLs are saved. alsoPlayLoaded tells other code which slots are ready. The downloads run one
 * after another inside a single coroutine.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.IO;
using System.Collections.Generic;


public class DynamicAlsoPlay : MonoBehaviour
{
    public static DynamicAlsoPlay instance;
    /// <summary>
    /// Indexed by slot minus one, so slot one is index 0 and slot six is index 5. A slot becomes
    /// true when its image was just saved or its URL matches the stored one.
    /// </summary>
    public static bool[] alsoPlayLoaded = new bool[6] { false, false, false, false, false, false };
    private WWW imgLink01;
    private WWW imgLink02;
    private WWW imgLink03;
    private WWW imgLink04;
    private WWW imgLink05;
    private WWW imgLink06;

    /// <summary>
    /// Cleared before each add, so it holds at most one entry: the bytes of the most recently saved
    /// image.
    /// </summary>
    private Dictionary<int, byte[]> savedAlsoPlays = new Dictionary<int, byte[]>();


    void Awake()
    {
        // The first instance survives scene loads; any later copy destroys its own GameObject, so
        // only the first keeps running.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
            Destroy(gameObject);
    }


    /// <summary>
    /// Fetches at startup only when the internet check passes. Otherwise alsoPlayLoaded stays as it
    /// was until FetchPromos is called.
    /// </summary>
    void Start()
    {
        if (RALVENIXGameConstants.IsInternetAvailable())
        {
            StartCoroutine(FetchPromoData_alsoplay());
        }
    }

    /// <summary>
    /// Lets other code retry the fetch later, with the same internet check.
    /// </summary>
    public void FetchPromos()
    {
        if (RALVENIXGameConstants.IsInternetAvailable())
        {
            StartCoroutine(FetchPromoData_alsoplay());
        }
    }



    public IEnumerator FetchPromoData_alsoplay()
    {

        WWW requestData = new WWW(RALVENIXGameConstants.dynamicDataLink);
        yield return requestData;
        // A request error skips all six slots and only logs.
        if (requestData.error == null)
        {
            var jsonResult = JSON.Parse(requestData.text);

            // Promo entries sit under result.more_games, keyed one to six.
            var dynamic = jsonResult["result"]["more_games"];

            if (dynamic != null)
            {
                var promoNo_1 = dynamic["one"];

                // The node's string form keeps its JSON quotes. Each double quote becomes a space
                // and Trim removes those at the ends, so a value written as quote, text, quote
                // comes out as the bare text.
                string one_imageURL = promoNo_1["image_url"].ToString().Replace('"', ' ').Trim();
                string one_clickURL = promoNo_1["click_url"].ToString().Replace('"', ' ').Trim();

                // Downloads only when the saved URL differs. An unset key reads as an empty
                // string, so on first run any non-empty URL triggers a download.
                if (promoNo_1 != null && PlayerPrefs.GetString("also_play_image_url_1") != one_imageURL)
                {
                    imgLink01 = new WWW(one_imageURL);
                    // Yielding the request pauses the coroutine until the download finishes, so
                    // the slots load in order.
                    yield return imgLink01;
                    // A failed download leaves the slot false and the saved URLs unchanged, so the
                    // next fetch tries it again.
                    if (imgLink01.error == null && imgLink01.texture != null)
                    {
                        alsoPlayLoaded[0] = true;
                        savedAlsoPlays.Clear();
                        savedAlsoPlays.Add(1, imgLink01.texture.EncodeToPNG());
                        // The file name carries the slot number, so each slot overwrites only its
                        // own cached image.
                        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_1.alsoplay", savedAlsoPlays[1]);
                        // URLs are saved only after the write returns, which is what lets the
                        // comparison above skip an image already on disk.
                        PlayerPrefs.SetString("also_play_image_url_1", one_imageURL);
                        PlayerPrefs.SetString("also_play_click_url_1", one_clickURL);
                    }
                }
                else if (promoNo_1 != null)
                {
                    alsoPlayLoaded[0] = true;
                }

                // Slots two to six repeat slot one's steps with their own keys, file names and
                // alsoPlayLoaded index.
                var promoNo_2 = dynamic["two"];

                string two_imageURL = promoNo_2["image_url"].ToString().Replace('"', ' ').Trim();
                string two_clickURL = promoNo_2["click_url"].ToString().Replace('"', ' ').Trim();

                if (promoNo_2 != null && PlayerPrefs.GetString("also_play_image_url_2") != two_imageURL)
                {
                    imgLink02 = new WWW(two_imageURL);
                    yield return imgLink02;
                    if (imgLink02.error == null && imgLink02.texture != null)
                    {
                        alsoPlayLoaded[1] = true;
                        savedAlsoPlays.Clear();
                        savedAlsoPlays.Add(2, imgLink02.texture.EncodeToPNG());
                        // Because of the Clear above, slot two's bytes replace slot one's in
                        // savedAlsoPlays.
                        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_2.alsoplay", savedAlsoPlays[2]);

                        PlayerPrefs.SetString("also_play_image_url_2", two_imageURL);
                        PlayerPrefs.SetString("also_play_click_url_2", two_clickURL);
                    }
                }
                else if (promoNo_2 != null)
                {
                    alsoPlayLoaded[1] = true;
                }

                var promoNo_3 = dynamic["three"];

                string three_imageURL = promoNo_3["image_url"].ToString().Replace('"', ' ').Trim();
                string three_clickURL = promoNo_3["click_url"].ToString().Replace('"', ' ').Trim();

                if (promoNo_3 != null && PlayerPrefs.GetString("also_play_image_url_3") != three_imageURL)
                {
                    imgLink03 = new WWW(three_imageURL);
                    yield return imgLink03;
                    if (imgLink03.error == null && imgLink03.texture != null)
                    {
                        alsoPlayLoaded[2] = true;
                        savedAlsoPlays.Clear();
                        savedAlsoPlays.Add(3, imgLink03.texture.EncodeToPNG());
                        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_3.alsoplay", savedAlsoPlays[3]);
                        PlayerPrefs.SetString("also_play_image_url_3", three_imageURL);    
                        PlayerPrefs.SetString("also_play_click_url_3", three_clickURL);
                    }
                }
                else if (promoNo_3 != null)
                {
                    alsoPlayLoaded[2] = true;
                }

                var promoNo_4 = dynamic["four"];

                string four_imageURL = promoNo_4["image_url"].ToString().Replace('"', ' ').Trim();
                string four_clickURL = promoNo_4["click_url"].ToString().Replace('"', ' ').Trim();

                if (promoNo_4 != null && PlayerPrefs.GetString("also_play_image_url_4") != four_imageURL)
                {
                    imgLink04 = new WWW(four_imageURL);
                    yield return imgLink04;
                    if (imgLink04.error == null && imgLink04.texture != null)
                    {
                        alsoPlayLoaded[3] = true;
                        savedAlsoPlays.Clear();
                        savedAlsoPlays.Add(4, imgLink04.texture.EncodeToPNG());
                        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_4.alsoplay", savedAlsoPlays[4]);
                        PlayerPrefs.SetString("also_play_image_url_4", four_imageURL);
                        PlayerPrefs.SetString("also_play_click_url_4", four_clickURL);
                    }
                }
                else if (promoNo_4 != null)
                {
                    alsoPlayLoaded[3] = true;
                }

                var promoNo_5 = dynamic["five"];

                string five_imageURL = promoNo_5["image_url"].ToString().Replace('"', ' ').Trim();
                string five_clickURL = promoNo_5["click_url"].ToString().Replace('"', ' ').Trim();

                if (promoNo_5 != null && PlayerPrefs.GetString("also_play_image_url_5") != five_imageURL)
                {
                    imgLink05 = new WWW(five_imageURL);
                    yield return imgLink05;
                    if (imgLink05.error == null && imgLink05.texture != null)
                    {
                        alsoPlayLoaded[4] = true;
                        savedAlsoPlays.Clear();
                        savedAlsoPlays.Add(5, imgLink05.texture.EncodeToPNG());
                        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_5.alsoplay", savedAlsoPlays[5]);
                        PlayerPrefs.SetString("also_play_image_url_5", five_imageURL);
                        PlayerPrefs.SetString("also_play_click_url_5", five_clickURL);
                    }
                }
                else if (promoNo_5 != null)
                {
                    alsoPlayLoaded[4] = true;
                }

                // The last slot, six, writes index 5, the end of alsoPlayLoaded.
                var promoNo_6 = dynamic["six"];

                string six_imageURL = promoNo_6["image_url"].ToString().Replace('"', ' ').Trim();
                string six_clickURL = promoNo_6["click_url"].ToString().Replace('"', ' ').Trim();

                if (promoNo_6 != null && PlayerPrefs.GetString("also_play_image_url_6") != six_imageURL)
                {
                    imgLink06 = new WWW(six_imageURL);
                    yield return imgLink06;
                    if (imgLink06.error == null && imgLink06.texture != null)
                    {
                        alsoPlayLoaded[5] = true;
                        savedAlsoPlays.Clear();
                        savedAlsoPlays.Add(6, imgLink06.texture.EncodeToPNG());
                        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_6.alsoplay", savedAlsoPlays[6]);
                        PlayerPrefs.SetString("also_play_image_url_6", six_imageURL);
                        PlayerPrefs.SetString("also_play_click_url_6", six_clickURL);
                    }
                }
                else if (promoNo_6 != null)
                {
                    alsoPlayLoaded[5] = true;
                }

            }

        }
        else
        {
            // Only the network error path logs; a missing more_games node ends the coroutine
            // without output.
            Debug.Log("Error! Error!");
        }
    }
}
