/*
 * Binds the base purchase button to the pack for one vehicle category, taken from
 * Category_IAPPacks by the category's integer value. It fills a description from DescriptionFormat
 * with the category's car count and upper-cased chapter name. Awake picks the pack from the
 * serialized category, and the setter rebinds it at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPCategoryPackButton : IAPButton
{
    [SerializeField]
    private VehicleCategory vehicleCategory;
    public Text _descriptionText;
    [Tooltip(" 0 - all category cars for category \n 1- category name")]
    public string DescriptionFormat;

    public VehicleCategory VehicleCategoryToPurchase
    {
        get
        {
            return vehicleCategory;
        }
        set
        {
            vehicleCategory = value;
            _currIAPpack = G2WIAPHelper.instance.Category_IAPPacks[((int)vehicleCategory)];
            // Removing before adding leaves one UpdateButtonStatus listener on the new pack,
            // however often the setter runs.
            _currIAPpack.OnUnlock.RemoveListener(UpdateButtonStatus);
            _currIAPpack.OnUnlock.AddListener(UpdateButtonStatus);
        }
    }

    public override void Awake() {
        base.Awake();
        _currIAPpack = G2WIAPHelper.instance.Category_IAPPacks[((int)vehicleCategory)];
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        if (_descriptionText)
        {
            int carCount = CarDynamicData.carDynamicData.SortedCategoryCars[((int)vehicleCategory)]._SortedCarsList.Count;
            // Category 0 reports one car fewer than its sorted list holds: 10 listed cars show as
            // 9.
            if (((int)vehicleCategory) == 0) {
                // Literal backslash-n sequences in the format become real line breaks, and
                // underscores are removed from the finished text.
                _descriptionText.text = string.Format(DescriptionFormat, carCount - 1, RalvenixCrossGame.GetVehicleCategory(vehicleCategory).ToUpper()).Replace("\\n", "\n").Replace("_" , string.Empty);
            }
            else
                _descriptionText.text = string.Format(DescriptionFormat, carCount, RalvenixCrossGame.GetVehicleCategory(vehicleCategory).ToUpper()).Replace("\\n", "\n").Replace("_", string.Empty);
        }
    }

    public override void UpdateButtonStatus()
    {
        if (_descriptionText)
        {
            int carCount = CarDynamicData.carDynamicData.SortedCategoryCars[((int)vehicleCategory)]._SortedCarsList.Count;
            if (((int)vehicleCategory) == 0)
            {
                _descriptionText.text = string.Format(DescriptionFormat, carCount - 1, RalvenixCrossGame.GetVehicleCategory(vehicleCategory).ToUpper()).Replace("\\n", "\n").Replace("_", string.Empty);
            }
            else
                _descriptionText.text = string.Format(DescriptionFormat, carCount, RalvenixCrossGame.GetVehicleCategory(vehicleCategory).ToUpper()).Replace("\\n", "\n").Replace("_", string.Empty);
        }
        // The base call runs after the text update; it fires OnIAPButtonUpdate and refreshes the
        // price and interactable state.
        base.UpdateButtonStatus();
    }

}
