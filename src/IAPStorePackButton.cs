/*
 * Binds the base purchase button to a store pack chosen by its IAP_StorePacks index in
 * Store_IAPPacks. It shows the pack's coin value through DescriptionFormat, shortened to millions
 * when large.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IAPStorePackButton : IAPButton
{
    [SerializeField]
    private IAP_StorePacks _packToPurchase;
    public Text _descriptionText;
    [Tooltip("0-coin pack value\n 1 - all cars for combo")]
    public string DescriptionFormat;

    public IAP_StorePacks PackToPurchase
    {
        get
        {
            return _packToPurchase;
        }
        set
        {
            _packToPurchase = value;
            _currIAPpack = G2WIAPHelper.instance.Store_IAPPacks[((int)_packToPurchase)];
            _currIAPpack.OnUnlock.RemoveListener(UpdateButtonStatus);
            _currIAPpack.OnUnlock.AddListener(UpdateButtonStatus);
            // The setter rewires the click to BuyIAPPack, relying on _button having already been
            // found by the base Awake.
            _button.onClick.RemoveAllListeners();
            _button.onClick.AddListener(BuyIAPPack);
        }
    }

    public override void Awake()
    {
        base.Awake();
        _currIAPpack = G2WIAPHelper.instance.Store_IAPPacks[((int)_packToPurchase)];

        if (_currIAPpack != null)
        {
            Debug.Log("Awake Called " + _currIAPpack.IAP + " "+ _currIAPpack.displayName);
        }
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        if (_descriptionText)
        {
            _descriptionText.text = string.Format(DescriptionFormat, GetDescriptionMillionFormat(_currIAPpack.CoinValue));
        }
    }

    public override void UpdateButtonStatus()
    {
        if (_descriptionText)
        {
            _descriptionText.text = string.Format(DescriptionFormat, GetDescriptionMillionFormat(_currIAPpack.CoinValue));
        }

        base.UpdateButtonStatus();
    }

    /// <summary>
    /// Values of a million or more use integer division and are rounded down: 2,500,000 gives 2
    /// million. Smaller values use N0 grouping, so 750000 gives 750,000 with the current culture's
    /// separator.
    /// </summary>
    string GetDescriptionMillionFormat(int coinValue)
    {
        Debug.Log("GetDescriptionMillionFormat " + _packToPurchase +" "+ coinValue);
        int millionVal = 1;
        if (coinValue >= 1000000)
        {
            millionVal = coinValue / 1000000;

            return millionVal + " million";
        }
        else {
            return String.Format("{0:N0}", coinValue);
        }
    }
}
