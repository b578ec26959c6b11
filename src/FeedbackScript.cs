/*
 * Runs the feedback panel, where the player types text and picks an age group and a gender. Update
 * enables the submit button only when the text contains a letter, and feedback posts everything as
 * a form through a coroutine. Banner ads are hidden while the panel is enabled and shown again
 * when it is disabled, whether by the success path or by the Later button. The dropdowns are
 * rebuilt in Start, and GetAge and GetGender turn their indices into the codes sent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text.RegularExpressions;

public class FeedbackScript :  MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently woken instance.
    /// </summary>
    public static FeedbackScript feedbackScript;


    public InputField feedbackText;
    public InputField emailText;
    public Button submitButton;
    public Text SubmitButtonText;
    /// <summary>
    /// Recomputed every frame in Update; true when the feedback text holds at least one letter.
    /// </summary>
    bool hasOneKey;


    /// <summary>
    /// Address the feedback form is posted to by sendfeedback.
    /// </summary>
    private string uploadurl = "http://s01.feedback-server.example/feedback/submit";


    public Dropdown age;
    public Dropdown gender;

    void Awake()
    {
        feedbackScript = this;
        // The banner is hidden in Awake, Start and OnEnable, so it stays off the whole time the
        // panel is up; OnDisable turns it back on.
        RALVENIXAdHelper.ToggleBanner(false);
    }


    void Start()
    {
        // The button starts disabled; Update sets its real state from the first frame onward.
        submitButton.interactable = false;
        RALVENIXAdHelper.ToggleBanner(false);
        gender.ClearOptions();
        // Alpha 0.25 on both the image and the label is the disabled look, and alpha 1 is the
        // enabled look used in Update.
        submitButton.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 0.25f);
        SubmitButtonText.GetComponent<Text>().color = new Vector4(0f, 0f, 0f, 0.25f);


        // Gender indices are 0 "<CHOOSE>", 1 "Girl" and 2 "Boy", matching GetGender's mapping of 1
        // to F and 2 to M.
        System.Collections.Generic.List<Dropdown.OptionData> maleFemaleOptionData = new System.Collections.Generic.List<Dropdown.OptionData>();
        Dropdown.OptionData maleFemaleTwo = new Dropdown.OptionData();
        maleFemaleTwo.text = "Boy";
        Dropdown.OptionData maleFemaleOne = new Dropdown.OptionData();
        maleFemaleOne.text = "Girl";
        Dropdown.OptionData maleFemaleZero = new Dropdown.OptionData();
        maleFemaleZero.text = "<CHOOSE>";
        maleFemaleOptionData.Add(maleFemaleZero);
        maleFemaleOptionData.Add(maleFemaleOne);
        maleFemaleOptionData.Add(maleFemaleTwo);
        gender.value = 0;
        gender.AddOptions(maleFemaleOptionData);
        gender.RefreshShownValue();




        age.ClearOptions();
        System.Collections.Generic.List<Dropdown.OptionData> ageGroupZero = new System.Collections.Generic.List<Dropdown.OptionData>();
        Dropdown.OptionData ageGrpChooseOne = new Dropdown.OptionData();
        ageGrpChooseOne.text = "Below 13";
        Dropdown.OptionData ageGrpChooseTwo = new Dropdown.OptionData();
        ageGrpChooseTwo.text = "13 - 16";
        Dropdown.OptionData ageGrpChooseThree = new Dropdown.OptionData();
        ageGrpChooseThree.text = "17 - 20";
        Dropdown.OptionData ageGrpChooseFour = new Dropdown.OptionData();
        ageGrpChooseFour.text = "Above 21";
        // Index 0 reuses the gender list's "<CHOOSE>" option object, so both dropdowns share it
        // and both start on it.
        ageGroupZero.Add(maleFemaleZero);
        ageGroupZero.Add(ageGrpChooseOne);
        ageGroupZero.Add(ageGrpChooseTwo);
        ageGroupZero.Add(ageGrpChooseThree);
        ageGroupZero.Add(ageGrpChooseFour);
        age.value = 0;
        age.AddOptions(ageGroupZero);
        age.RefreshShownValue();
    }




    void OnDisable()
    {
        RALVENIXAdHelper.ToggleBanner(true);
    }
    void OnEnable()
    {
        RALVENIXAdHelper.ToggleBanner(false);

    }

    /// <summary>
    /// Sends only when a network is reachable; offline, it raises NoInternetEvent and keeps all
    /// input.
    /// </summary>
    public void feedback()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // The event is logged before sending, so it records the attempt, not a confirmed
            // delivery.
            GAHelper.LogEvent("feedback", "action", "submit", 1);
            // The post runs as a coroutine on this object, which stays active until startupdating
            // has the response; only then is success shown and the panel closed.
            sendfeedback(feedbackText.text, RALVENIXGameConstants.game_Id);

            // Resetting the dropdowns is safe here because sendfeedback has already read GetAge
            // and GetGender into the form.
            age.value = 0;
            gender.value = 0;

            string[] buttons = { "OK" };
        }
        else
        {
            EventManager.NoInternetEvent.Invoke(true, RALVENIXGameConstants.NoInternetText);
        }
        
    }


    void Update()
    {
        // A and F print the current age and gender codes to the log.
        if (Input.GetKeyDown(KeyCode.A))
        {
            print(GetAge());
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            print(GetGender());
        }
        // Reset each frame, so a letter deleted since the last frame disables the button again.
        hasOneKey = false;

        Regex myRegex = new Regex("^[a-zA-Z0-9]*$");

        char[] feedbackbit = feedbackText.text.ToCharArray();
        // This branch runs whenever the text is not null; the hasOneKey check below then sets the
        // button's final state for the frame.
        if((feedbackText.text != null)|| !string.IsNullOrEmpty(feedbackText.text))
        {
            submitButton.interactable = true;
            submitButton.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 1f);
            SubmitButtonText.GetComponent<Text>().color = new Vector4(0f, 0f, 0f, 1f);

            // char.IsLetter counts letters of any alphabet, not only A–Z; digits, spaces and
            // punctuation don't count.
            for (int i = 0; i < feedbackbit.Length; i++)
            {
                if (char.IsLetter(feedbackbit[i]))
                {
                    hasOneKey = true;
                }
            }
        }
        else
        {
            submitButton.interactable = false;
            submitButton.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 1f);
            SubmitButtonText.GetComponent<Text>().color = new Vector4(0f, 0f, 0f, 1f);
        }
        // For example, "123 ?" leaves hasOneKey false, so the button is disabled at 25% alpha,
        // while "ok 1" enables it at full alpha.
        if(hasOneKey)
        {
            submitButton.interactable = true;
            submitButton.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 1f);
            SubmitButtonText.GetComponent<Text>().color = new Vector4(0f, 0f, 0f, 1f);
        }
        else
        {
            submitButton.interactable = false;
            submitButton.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 0.25f);
            SubmitButtonText.GetComponent<Text>().color = new Vector4(0f, 0f, 0f, 0.25f);
        }
    }

    /// <summary>
    /// Maps age.value to the code sent in age_group: 1 gives Below13, 2 gives 13-16, 3 gives 17-20
    /// and 4 gives Above21; 0 or any other index gives NONE.
    /// </summary>
    string GetAge()
    {
        if(age.value == 1)
        {
            return "Below13";
        }
        else if(age.value == 2)
        {
            return "13-16";
        }
        else if(age.value == 3)
        {
            return "17-20";
        }
        else if(age.value == 4)
        {
            return "Above21";
        }
        return "NONE";
    }

    /// <summary>
    /// Maps gender.value to F for 1, M for 2, and X for 0 or any other index.
    /// </summary>
    string GetGender()
    {
        if(gender.value == 1)
        {
            return "F";
        }
        else if(gender.value == 2)
        {
            return "M";
        }
        return "X";
    }



    /// <summary>
    /// Reads the feedback, age and gender now, then posts them with a fixed v of 1 and the raw
    /// device model; creating the WWW starts the request, and startupdating waits on it.
    /// </summary>
    public void sendfeedback(string feedback, string gameid)
    {
        WWWForm wwwform = new WWWForm();
        wwwform.AddField("game_id", gameid);
        wwwform.AddField("feedback", feedback);

        wwwform.AddField("age_group", GetAge());
        wwwform.AddField("gender", GetGender());

        wwwform.AddField("v", (1).ToString());
        wwwform.AddField("device", SystemInfo.deviceModel);

        WWW www = new WWW(uploadurl, wwwform);
        StartCoroutine(startupdating(www));
    }


    /// <summary>
    /// Turns Apple model identifiers from SystemInfo.deviceModel into readable names by exact
    /// string match. The first match wins, and any identifier not listed, including every non-Apple
    /// device, returns "unknown".
    /// </summary>
    public string GetSimplifiedDeviceName()
    {
        if (UnityEngine.SystemInfo.deviceModel == "iPad1,1")
        {
            return "ipad 1";
        }
        else if ((UnityEngine.SystemInfo.deviceModel == "iPad2,3") || (UnityEngine.SystemInfo.deviceModel == "iPad2,1") || (UnityEngine.SystemInfo.deviceModel == "iPad2,2") || (UnityEngine.SystemInfo.deviceModel == "iPad2,4"))
        {
            return "ipad 2";
        }
        else if ((UnityEngine.SystemInfo.deviceModel == "iPad3,1") || (UnityEngine.SystemInfo.deviceModel == "iPad3,2") || (UnityEngine.SystemInfo.deviceModel == "iPad3,3"))
        {
            return "ipad 3";
        }
        else if ((UnityEngine.SystemInfo.deviceModel == "iPad3,4") || (UnityEngine.SystemInfo.deviceModel == "iPad3,5") || (UnityEngine.SystemInfo.deviceModel == "iPad3,6"))
        {
            return "ipad 4";
        }
        else if ((UnityEngine.SystemInfo.deviceModel == "iPad4,1") || (UnityEngine.SystemInfo.deviceModel == "iPad4,2") || (UnityEngine.SystemInfo.deviceModel == "iPad4,3"))
        {
            return "ipad air";
        }
        else if ((UnityEngine.SystemInfo.deviceModel == "iPad5,3") || (UnityEngine.SystemInfo.deviceModel == "iPad5,4"))
        {
            return "ipad air 2";
        }
        else if ((UnityEngine.SystemInfo.deviceModel == "iPad6,7") || (UnityEngine.SystemInfo.deviceModel == "iPad6,8"))
        {
            return "ipad pro 12.9inch";
        }
        else if ((UnityEngine.SystemInfo.deviceModel == "iPad6,3") || (UnityEngine.SystemInfo.deviceModel == "iPad6,4"))
        {
            return "ipad pro 9.7inch";
        }
        else if ((UnityEngine.SystemInfo.deviceModel == "iPad2,5") || (UnityEngine.SystemInfo.deviceModel == "iPad2,6") || (UnityEngine.SystemInfo.deviceModel == "iPad2,7"))
        {
            return "ipad mini";
        }
        else if ((UnityEngine.SystemInfo.deviceModel == "iPad4,4") || (UnityEngine.SystemInfo.deviceModel == "iPad4,5") || (UnityEngine.SystemInfo.deviceModel == "iPad4,6"))
        {
            return "ipad mini 2";
        }
        else if ((UnityEngine.SystemInfo.deviceModel == "iPad4,7") || (UnityEngine.SystemInfo.deviceModel == "iPad4,8") || (UnityEngine.SystemInfo.deviceModel == "iPad4,9"))
        {
            return "ipad mini 3";
        }
        else if ((UnityEngine.SystemInfo.deviceModel == "iPad5,1") || (UnityEngine.SystemInfo.deviceModel == "iPad5,2"))
        {
            return "ipad mini 4";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPhone1,1")
        {
            return "iphone";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPhone1,2")
        {
            return "iphone 3g";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPhone2,1")
        {
            return "iphone 3gs";
        }
        else if ((UnityEngine.SystemInfo.deviceModel == "iPhone3,1") || (UnityEngine.SystemInfo.deviceModel == "iPhone3,2") || (UnityEngine.SystemInfo.deviceModel == "iPhone3,3"))
        {
            return "iphone 4";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPhone4,1")
        {
            return "iphone 4s";
        }
        else if ((UnityEngine.SystemInfo.deviceModel == "iPhone5,1") || (UnityEngine.SystemInfo.deviceModel == "iPhone5,2"))
        {
            return "iphone 5";
        }
        else if ((UnityEngine.SystemInfo.deviceModel == "iPhone5,3") || (UnityEngine.SystemInfo.deviceModel == "iPhone5,4"))
        {
            return "iphone 5c";
        }
        else if ((UnityEngine.SystemInfo.deviceModel == "iPhone6,1") || (UnityEngine.SystemInfo.deviceModel == "iPhone6,2"))
        {
            return "iphone 5s";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPhone7,2")
        {
            return "iphone 6";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPhone7,1")
        {
            return "iphone 6 plus";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPhone8,1")
        {
            return "iphone 6s";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPhone8,2")
        {
            return "iphone 6s plus";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPhone8,4")
        {
            return "iphone se";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPod1,1")
        {
            return "ipod touch";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPod2,1")
        {
            return "ipod touch 2g";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPod3,1")
        {
            return "ipod touch 3g";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPod1,1")
        {
            return "ipod touch";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPod4,1")
        {
            return "ipod touch 4g";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPod5,1")
        {
            return "ipod touch 5g";
        }
        else if (UnityEngine.SystemInfo.deviceModel == "iPod7,1")
        {
            return "ipod touch 6g";
        }
        return "unknown";
    }



    IEnumerator startupdating(WWW www)
    {
        // Waits for the request to finish; success is shown, the text cleared and the panel
        // closed only when it was sent, and a failure keeps the text for another try.
        yield return www;

        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.data);
            feedbackText.text = string.Empty;
            Prime31.EtceteraAndroid.showAlert("SUCCESS", "YOUR FEEDBACK IS SUCCESSFULLY SUBMITTED.", "OK");

            // Deactivating this object triggers OnDisable, which turns the banner back on before
            // UIManager hides the panel.
            this.gameObject.SetActive(false);
            UIManager.ui.HideFeedbackPanel();
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            // A failure raises the same NoInternetEvent as the offline path in feedback.
            EventManager.NoInternetEvent.Invoke(true, RALVENIXGameConstants.NoInternetText);
        }
    }

    /// <summary>
    /// Logs the later action and closes the panel without sending; the typed text and the dropdown
    /// choices stay for the next opening, since Start does not run again.
    /// </summary>
    public void HideFeedBackPanel()
    {
        GAHelper.LogEvent("feedback", "action", "later", 1);
        this.gameObject.SetActive(false);
    }
}
