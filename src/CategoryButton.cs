using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class CategoryButton : MonoBehaviour
{
    [SerializeField]private VehicleCategory CarCategory;

    private Button _catButton;
    private Text buttonText;
    private Text toggleBtnText;
    /// <summary>
    /// Shared by every instance, so one Invoke makes each enabled button resync its toggle with
    /// RALVENIXGameConstants.CurrentCarCategory.
    /// </summary>
    public static UnityEvent buttonToggleStateEvent = new UnityEvent();
    private Toggle myToggle;
    private RectTransform myRectTransform;
    private Vector2 myOriginalSize;
    private GameObject checkMark;
    /// <summary>
    /// Set on the first selection and cleared on deselection, so a repeated "on" notification does
    /// not reapply the category.
    /// </summary>
    private bool isButtonTapped = false;
    private int btnIndex;
    private void Awake()
    {
        _catButton = GetComponent<Button>();
        buttonText = transform.Find("CategoryName").GetComponent<Text>();
        myToggle = GetComponent<Toggle>();
        myRectTransform = GetComponent<RectTransform>();
        btnIndex = transform.GetSiblingIndex();
        checkMark = transform.Find("MImage").gameObject;
        toggleBtnText = checkMark.GetComponentInChildren<Text>();
     
    }
    private void OnEnable()
    {
        // Listeners are added here and removed in OnDisable, so disabled buttons are not driven by
        // the static event.
        myToggle.onValueChanged.AddListener(SelectCategory);
        buttonToggleStateEvent.AddListener(SetToggleState);
    }
    private void OnDisable()
    {
        myToggle.onValueChanged.RemoveListener(SelectCategory);
        buttonToggleStateEvent.RemoveListener(SetToggleState);
    }
    private void Start()
    {
        SetButtonText(btnIndex);
        // Captured in Start so that deselecting can restore the layout size.
        myOriginalSize = myRectTransform.sizeDelta;
        var currCategory = CarDynamicData.carDynamicData.GetCurrentCarCategory(RALVENIXGameConstants.CurrentCar);
        // Only the check mark is shown for the current car's category; the toggle's isOn state is
        // left unchanged here.
        if (CarCategory == currCategory)
        {
            checkMark.SetActive(true);
        }

    }
    void SetButtonImages()
    {
        SpriteState sp = _catButton.spriteState;
        _catButton.spriteState = sp;
    }
    public void SelectCategory(bool on)
    {
        // The check mark follows the toggle both ways; on deselection the size and the tap guard
        // are reset before returning.
        checkMark.SetActive(on);
        if (!on)
        {
            myRectTransform.sizeDelta = myOriginalSize;
            isButtonTapped = false;
            return;
        }
        if (isButtonTapped)
        {
            return;
        }
        isButtonTapped = true;
        Debug.Log("Toggle " + gameObject.name + " " + on);

        // The category is applied and the content scroll refreshed only when a garage instance
        // exists.
        if (BaseGarage._inst != null)
        {
            BaseGarage._inst.SetCarCategory(CarCategory.ToString(), 0f);
            ContentScroll2.contentScrollEvent.Invoke();
        }
    }
    private void SetButtonText(int index)
    {
        buttonText.text = RalvenixCrossGame.GetVehicleName(CarCategory);
        toggleBtnText.text = RalvenixCrossGame.GetVehicleName(CarCategory); 

    }
    private void SetToggleState()
    {
        // Compares the enum's name string, so it matches only when the stored category text equals
        // CarCategory.ToString() exactly.
        if (RALVENIXGameConstants.CurrentCarCategory == CarCategory.ToString())
        {
            myToggle.isOn = true;
        }
        else
        {
            myToggle.isOn = false;
        }
    }
}
