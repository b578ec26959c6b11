/*
 * Level-select button whose GameObject name is its level number; it reads PlayerPrefs
 * "Level"+number to lock the button or show earned stars. A stored 0 locks every level except 1;
 * 2, 3 and 4 fill one, two or three star images; 1 plays the "pingpong" animation, which is also
 * replayed on each enable. Clicking an unlocked button additively loads the "Loading" scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelButtons : MonoBehaviour
{
    public Sprite star;
    public Sprite noStar;
    public Sprite lockIcon;

    public Image star1;
    public Image star2;
    public Image star3;

    public GameObject locksprite;
    public GameObject text;

    private Animator _anim;
    private Button thisButton;

    [HideInInspector]
    public int myButtonNumber=1;

    public bool isNight;

    private void TaskOnClick()
    {
        Application.LoadLevelAdditive("Loading");
    }


    void Awake()
    {
        // The GameObject name must parse as an integer, e.g. "3" reads key "Level3"; a non-numeric
        // name makes Convert throw.
        myButtonNumber = System.Convert.ToInt16(gameObject.name);
    }

    void Start()
    {
        Button btn = gameObject.GetComponent<Button>();
        btn.onClick.AddListener(TaskOnClick);

        _anim = GetComponent<Animator>();
        // A missing key reads as 0, so unplayed levels lock; level 1 is exempt, so the first level
        // always opens.
        if (PlayerPrefs.GetInt("Level" + myButtonNumber) == 0 && myButtonNumber != 1)
        {
            GetComponent<Button>().interactable = false;
            star2.gameObject.SetActive(false);
            star1.gameObject.SetActive(false);
            star3.gameObject.SetActive(false);
            text.SetActive(false);
            locksprite.SetActive(true);
        }
        else
        {
            locksprite.SetActive(false);
        }

        if (PlayerPrefs.GetInt("Level" + myButtonNumber) == 4)
        {
            star1.sprite = star;
            star2.sprite = star;
            star3.sprite = star;
            text.SetActive(true);
            locksprite.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Level" + myButtonNumber) == 3)
        {
            star1.sprite = star;
            star2.sprite = star;
            text.SetActive(true);
            locksprite.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Level" + myButtonNumber) == 2)
        {
            star1.sprite = star;
            text.SetActive(true);
            locksprite.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Level" + myButtonNumber) == 1)
        {
            _anim.Play("pingpong");
        }
    }

    void OnEnable()
    {
        _anim = GetComponent<Animator>();
        if (PlayerPrefs.GetInt("Level" + myButtonNumber) == 1)
        {
            _anim.Play("pingpong");
        }
    }
}
