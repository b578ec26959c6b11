/*
 * Drives a purchase button for one in-app purchase pack held in _currIAPpack, which subclasses
 * assign in Awake before the base Start and OnEnable read it. Start and UpdateButtonStatus refresh
 * the price and caption and disable the button once a non-consumable pack is owned; the pack's
 * OnUnlock event calls UpdateButtonStatus again. A click goes through BuyIAPPack to the consumable
 * or non-consumable path. Both need network reachability, and on success both log a series of
 * analytics events and mark the pack purchased. The consumable path also adds the pack's coins and
 * asks the store to consume the product.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IAPButton : MonoBehaviour
{
    /// <summary>
    /// Invoked at the start of every UpdateButtonStatus, before the labels or the interactable
    /// state change.
    /// </summary>
    public UnityEvent OnIAPButtonUpdate;

    protected Button _button;

    public Text _IAPValue;

    public Text _buttonText;

    /// <summary>
    /// Never assigned in this class; Start, OnEnable and the purchase paths dereference it, so a
    /// subclass must set it in Awake.
    /// </summary>
    protected IAPPack _currIAPpack;

    public string SourceForGA;
    public bool _hideButtonOnPurchase;
	public bool showIAPValue=true;

    public virtual void Awake()
    {
        // Takes the first Button found on this object or its children; OnEnable and
        // UpdateButtonStatus assume one exists.
        _button = GetComponentInChildren<Button>();
    }

    public IAPPack Get_IAPPack()
    {
        return _currIAPpack;
    }

    // Use this for initialization
    public virtual void Start()
    {
		if (_IAPValue && showIAPValue) {
            _IAPValue.text = _currIAPpack.IAPValue;
        }
        UpdateButtonStatus();
    }

    public virtual void UpdateButtonStatus()
    {
        OnIAPButtonUpdate.Invoke();
        // Consumables skip this branch even when IsPurchased is true, so they stay buyable and
        // keep showing their price.
        if (_currIAPpack.IsPurchased && !_currIAPpack._isConsumable)
        {
            if (_IAPValue)
            {
                _IAPValue.text = "Purchased";
            }
            if (_buttonText)
            {
                _buttonText.text = "Purchased";
            }
            _button.interactable = false;
            if (_hideButtonOnPurchase)
            {
                _button.gameObject.SetActive(false);
            }
        }
        else
        {
            _button.interactable = true;
            if (_IAPValue && showIAPValue)
            {
                _IAPValue.text = _currIAPpack.IAPValue;
            }
        }
    }

    void OnEnable()
    {
        // Clearing first keeps a single BuyIAPPack listener across repeated enables, but it also
        // drops any other listeners on this button.
        _button.onClick.RemoveAllListeners(); 
        _button.onClick.AddListener(BuyIAPPack);
        _currIAPpack.OnUnlock.AddListener(UpdateButtonStatus);
    }

    protected void BuyIAPPack()
    {
        // Routing depends only on _isConsumable, which decides whether the coin grant and the
        // consume step happen.
        if (_currIAPpack._isConsumable)
        {
            BuyIAP_consumable();
        }
        else
        {
            BuyIAP_NonConsumable();
        }
    }

    void OnDisable()
    {
        _button.onClick.RemoveAllListeners();
        _currIAPpack.OnUnlock.RemoveListener(UpdateButtonStatus);
    }

    public bool isPackPurchased()
    {
        return _currIAPpack.IsPurchased;
    }

    /// <summary>
    /// IAP call for buying consumables - games level skip, gold, etc
    /// </summary>
    void BuyIAP_consumable()
    {
        // Offline taps raise NoInternetEvent instead of starting a purchase.
        if ( Application.internetReachability!=NetworkReachability.NotReachable)
        {
            if (SceneManager.GetActiveScene().name == "InterimScreen")
            {
                GAHelper.LogEvent("interim_screen_upsell_popup_left_tap", "iap_pack_coins", RalvenixCrossGame.CurrentChapterLevelGA, 1);
            }

            GAHelper.LogEvent("iap_get_" + _currIAPpack.displayName, SourceForGA, RalvenixCrossGame.CurrentChapterLevelGA);
            Prime31.IAP.purchaseConsumableProduct(_currIAPpack._productID, (didSucceed, error) =>
            {
                if (!didSucceed)
                {
                    // These two tests together hold for every string, null included, so any failed
                    // purchase returns here before analytics, coins or consumption.
                    if (error != String.Empty || String.IsNullOrEmpty(error))
                    {
                        return;
                    }
                }
                GAHelper.LogEvent("iap_buy_" + _currIAPpack.displayName, SourceForGA, RalvenixCrossGame.CurrentChapterLevelGA);
                GAHelper.LogEvent("iap_buy_" + _currIAPpack.displayName, "session", RALVENIXGameConstants.SessionCounter.ToString());
                GAHelper.LogEvent("iap_buy_" + _currIAPpack.displayName, "days_since_install", DateMaster.instance.returnDays().ToString());
                GAHelper.LogEvent("iap_buy_" + _currIAPpack.displayName, "gameplays", RALVENIXGameConstants.GamePlayCounter.ToString());
                GAHelper.LogEvent("iap_buy_" + _currIAPpack.displayName, "iap_price", _currIAPpack.IAPValue);
                GAHelper.LogEvent("iap_buy_" + _currIAPpack.displayName, "product_id", _currIAPpack._productID);
                GAHelper.LogEvent("iap_buy_" + _currIAPpack.displayName, "position_no", _currIAPpack.StorePosition.ToString());
                GAHelper.LogEvent("buy_in_app_purchase", "Tapped");

                // Marked purchased even for consumables; UpdateButtonStatus ignores that flag for
                // them, so the button stays active.
                _currIAPpack.IsPurchased = true;
                //save a big coin value. RALVENIX_IAP_CoinBalancePurchased value will be used for checking and removing cheat. Dont directly update the RALVENIX_IAP_CoinBalancePurchased. Use function to add / substract value.
                Prime31.P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, (ScoreManager.GetCoinBalancePurchased() + _currIAPpack.CoinValue));
                PlayerPrefs.Save();
                // Handlers are attached before consumeProduct so its result is not missed, and
                // each handler detaches both, so one pair serves one consume request.
                Prime31.GoogleIABManager.consumePurchaseSucceededEvent += ConsumeSucceededEventHandler;
                Prime31.GoogleIABManager.consumePurchaseFailedEvent += ConsumeFailedEventHandler;
                Prime31.GoogleIAB.consumeProduct(_currIAPpack._productID);
            });
        }
        else
        {
            EventManager.NoInternetEvent.Invoke(true, RALVENIXGameConstants.NoInternetText);
        }
    }

    void ConsumeSucceededEventHandler (Prime31.GooglePurchase purchase)
	{
		Prime31.GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeSucceededEventHandler;
		Prime31.GoogleIABManager.consumePurchaseFailedEvent -= ConsumeFailedEventHandler;
        Debug.Log("IAP purchase consumed " +purchase.productId);
    }

	void ConsumeFailedEventHandler(string s)
	{
		Prime31.GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeSucceededEventHandler;
		Prime31.GoogleIABManager.consumePurchaseFailedEvent -= ConsumeFailedEventHandler;
        Debug.Log("IAP purchase consume failed " + s);
    }

    /// <summary>
    /// IAP call for buying individual cars/ star pack.
    /// </summary>
    private void BuyIAP_NonConsumable()
    {
        // Owned packs return before any analytics or store call.
        if (_currIAPpack.IsPurchased)
            return;
        Debug.Log("IAP interim - "+_currIAPpack.displayName);
        // Unlike the consumable path, this iap_get_ event is logged before the reachability check,
        // so it is logged even when offline.
        GAHelper.LogEvent("iap_get_" + _currIAPpack.displayName, SourceForGA, RalvenixCrossGame.CurrentChapterLevelGA);
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Prime31.IAP.purchaseNonconsumableProduct(_currIAPpack._productID, (didSucceed, error) =>
            {
                Debug.Log("Purchasing: "+ _currIAPpack._productID);
                // Same test as in the consumable path, true for every string, so any failure logs
                // the error and returns.
                if (!didSucceed)
                    if (error != String.Empty || String.IsNullOrEmpty(error))
                    {
                        Debug.Log("Purchase Error: " + error);
                        return;
                    }

                if (SceneManager.GetActiveScene().name == "Garage")
                {
                    GAHelper.LogEvent("garage_action", "action", _currIAPpack.displayName);
                }
                GAHelper.LogEvent("iap_buy_" + _currIAPpack.displayName, SourceForGA, RalvenixCrossGame.CurrentChapterLevelGA);
                GAHelper.LogEvent("iap_buy_" + _currIAPpack.displayName, "session", RALVENIXGameConstants.SessionCounter.ToString());
                GAHelper.LogEvent("iap_buy_" + _currIAPpack.displayName, "days_since_install", DateMaster.instance.returnDays().ToString());
                GAHelper.LogEvent("iap_buy_" + _currIAPpack.displayName, "gameplays", RALVENIXGameConstants.GamePlayCounter.ToString());
                GAHelper.LogEvent("iap_buy_" + _currIAPpack.displayName, "iap_price", _currIAPpack.IAPValue);
                GAHelper.LogEvent("iap_buy_" + _currIAPpack.displayName, "product_id", _currIAPpack._productID);
                GAHelper.LogEvent("iap_buy_" + _currIAPpack.displayName, "position_no", _currIAPpack.StorePosition.ToString());
                GAHelper.LogEvent("buy_in_app_purchase", "Tapped");
                _currIAPpack.IsPurchased = true;
            });
        }
        else
        {
            EventManager.NoInternetEvent.Invoke(true, RALVENIXGameConstants.NoInternetText);
        }
    }
}
