/*
 * Keeps Google Play in-app purchase state for coin packs, vehicle-category packs and IAP-unlocked
 * cars. Each pack's purchase flag, price label, coin amount and store position are saved under
 * keys that start with its displayName. A single persistent G2WIAPHelper subscribes to billing
 * events while enabled and starts billing in Start. QueryProducts sends every SKU to the store,
 * writes the returned prices into packs and cars, consumes owned consumable items, then calls
 * RestorePurchases. Restoring marks non-consumable packs purchased, which fires their OnPurchase
 * and OnUnlock events, and permanently unlocks owned cars and their chapters.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using UnityEngine.Advertisements;
using UnityEngine.Events;

/// <summary>
/// Concrete subclass so Unity can serialize a UnityEvent that carries an int and show it in the
/// Inspector; IAPPack.OnPurchase passes the coin amount through it.
/// </summary>
[System.Serializable]
public class IntEvent : UnityEvent<int>
{

}

/// <summary>
/// One purchasable item whose saved state lives in prefs keyed by displayName, so a displayName of
/// "Gold" uses "GoldPurchased", "Gold_IAP", "Gold_coinvalue" and "Gold_storePosition"; two packs
/// with the same displayName share all of that state.
/// </summary>
[System.Serializable]
public class IAPPack
{
    public string IAP;
    public string displayName;
    /// <summary>
    /// Store SKU; QueryProducts, IsConsumableItem and RestorePurchases all match store data against
    /// this exact string.
    /// </summary>
    public string _productID;

    /// <summary>
    /// Consumable packs pass CoinValue through OnPurchase and are consumed after each product query
    /// so they can be bought again; RestorePurchases ignores them.
    /// </summary>
    public bool _isConsumable;

    /// <summary>
    /// Inspector default price label, returned by IAPValue until a saved price exists.
    /// </summary>
    [SerializeField]
    private string _IAPValue;

    /// <summary>
    /// Inspector default coin amount, returned by CoinValue until a value has been saved.
    /// </summary>
    [SerializeField]
    private int _coinValue;

    /// <summary>
    /// Private and never assigned, so StorePosition falls back to 0 when no position has been
    /// saved.
    /// </summary>
    private int _storePosition;

    public IntEvent OnPurchase;
    public UnityEvent OnUnlock;

    /// <summary>
    /// Write-only: saves the same purchased key as IsPurchased and fires OnUnlock on true, without
    /// firing OnPurchase.
    /// </summary>
    public bool _isUnlocked
    {
        set
        {
            P31Prefs.setBool(displayName + "Purchased",value);
            PlayerPrefs.Save();
            if(value)
                OnUnlock.Invoke();
        }
    }

	/// <summary>
	/// Reads the saved flag, so the answer survives restarts; setting it to true fires OnPurchase
	/// on every set, even when the flag was already true, and setting it to false only saves.
	/// </summary>
	public bool IsPurchased
	{
		get
		{
            return P31Prefs.getBool(displayName + "Purchased");


		}
		set
		{
            P31Prefs.setBool(displayName + "Purchased", value);
            PlayerPrefs.Save();
            if (value)
            {
                // Consumables pass their current CoinValue (the saved value if any, else the
                // Inspector default); non-consumables pass 0, so listeners can tell that no coins
                // are due.
                if (_isConsumable)
                {
                    OnPurchase.Invoke(CoinValue);
                }
                else
                {
                    OnPurchase.Invoke(0);
                }

                // Writes the key a second time and raises OnUnlock after OnPurchase, so unlock
                // listeners always run after purchase listeners.
                _isUnlocked = true;
            }
            
		}
	}

	/// <summary>
	/// Price label for the store; QueryProducts overwrites it with the live price, and the last
	/// fetched price stays saved for launches without a connection.
	/// </summary>
	public string IAPValue
	{
		get
		{
			return PlayerPrefs.GetString(displayName + "_IAP",_IAPValue);
		}
		set
		{
            PlayerPrefs.SetString(displayName + "_IAP", value);
            PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// RALVENIXDynamic overwrites this for consumable packs from the remote coin_pack table, and
	/// once saved the value replaces the Inspector default on every later launch.
	/// </summary>
	public int CoinValue
	{
		get
		{
			return P31Prefs.GetInt(displayName + "_coinvalue",_coinValue);
		}
		set
		{
            P31Prefs.SetInt(displayName + "_coinvalue", value);
            PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Saved sort position, read with a fallback of 0.
	/// </summary>
	public int StorePosition
	{
		get
		{
			return P31Prefs.GetInt(displayName + "_storePosition", _storePosition);
		}
		set
		{
            P31Prefs.SetInt(displayName + "_storePosition", value);
            PlayerPrefs.Save();
		}
	}
  
}


/// <summary>
/// One pack per VehicleCategory; the constructor sets displayName to the enum member's name, so the
/// pack's pref keys follow that name.
/// </summary>
[System.Serializable]
public class IAPCategoryPack : IAPPack
{
    public VehicleCategory _vehicleCategory;
    public IAPCategoryPack(VehicleCategory v)
    {
        displayName = v.ToString();
        _vehicleCategory = v;
    }
}


public class G2WIAPHelper : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; RestorePurchases reads its pack lists through it.
    /// </summary>
    public static G2WIAPHelper instance;
    public List<IAPPack> Store_IAPPacks;

    public List<IAPCategoryPack> Category_IAPPacks;
    public static string currencycode = string.Empty;
    /// <summary>
    /// Replaced with a new UnityEvent in every OnEnable, so listeners added before a re-enable are
    /// dropped.
    /// </summary>
    public static UnityEvent unlimitedFuelUpdateEvent;

    void Awake()
    {

        // A later copy destroys its own GameObject, so only the first helper persists across scene
        // loads.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }
    void OnEnable()
    {
        //Listen to billing events
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += ConsumeSucceededEventHandler;
        GoogleIABManager.consumePurchaseFailedEvent += ConsumeFailedEventHandler;




        unlimitedFuelUpdateEvent = new UnityEvent();
    }
    /// <summary>
    /// Removes the same four handlers, so a disabled or destroyed helper no longer receives the
    /// static billing events.
    /// </summary>
    void OnDisable()
    {
        //Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeSucceededEventHandler;
        GoogleIABManager.consumePurchaseFailedEvent -= ConsumeFailedEventHandler;

    }

    void Start()
    {
        // Runs after OnEnable, so the billing event handlers are already attached when billing
        // starts.
        GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
    }

    /// <summary>
    /// Rebuilds Category_IAPPacks from scratch with one pack per VehicleCategory in enum order;
    /// clearing first prevents duplicates on repeated calls but also discards any Inspector
    /// settings on the old entries.
    /// </summary>
    public void InitialiseCategoryIAPPacks()
    {
        Category_IAPPacks.Clear();
        foreach (VehicleCategory v in System.Enum.GetValues(typeof(VehicleCategory)))
        {
            Category_IAPPacks.Add(new IAPCategoryPack(v));
        }
    }

    void billingSupportedEvent()
    {
    }
    /// <summary>
    /// The car data singleton and both pack lists must be ready before this runs, because building
    /// the SKU list and writing prices read them directly.
    /// </summary>
    public void QueryProducts()
    {
        string[] skus = GetIAPIds();
        // The same SKU array is passed for both id arguments, and each returned price label is
        // currencycode followed by the store price; while currencycode is left empty, the label is
        // just the store's price string.
        IAP.requestProductData(skus, skus, productList =>
        {
            if (productList != null)
            {
                RALVENIXGameConstants.Log("IAP------prod count " + productList.Count);
                for (int i = 0; i < productList.Count; i++)
                {
                    RALVENIXGameConstants.Log("Currenycy code " + productList[i].currencyCode + " " + productList[i].price);
                    for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++)
                    {
                        // Only cars still flagged _UnlockByIAP receive prices; a car unlocked by
                        // RestorePurchases has that flag cleared and is skipped here.
                        if (CarDynamicData.carDynamicData.DynamicCars[j]._UnlockByIAP && productList[i].productId == CarDynamicData.carDynamicData.DynamicCars[j]._IAP_id)
                        {
                            CarDynamicData.carDynamicData.DynamicCars[j]._IAPValue = currencycode + productList[i].price;
                            // The car price is also saved under the car name plus "_IAP", the same
                            // key pattern IAPPack uses with displayName.
                            P31Prefs.SetString(CarDynamicData.carDynamicData.DynamicCars[j]._CarName + "_IAP", currencycode + productList[i].price);
                        }
                    }

                    foreach (IAPPack p in Store_IAPPacks)
                    {
                        if (productList[i].productId == p._productID)
                        {
                            // Assigning IAPValue saves the price right away.
                            p.IAPValue = currencycode + productList[i].price;
                        }
                    }

                    foreach (IAPCategoryPack p in Category_IAPPacks)
                    {
                        if (productList[i].productId == p._productID)
                        {
                            p.IAPValue = currencycode + productList[i].price;
                        }
                    }
                }

                RALVENIXGameConstants.Log("IAP - android purchased items" + IAP.androidPurchasedItems.Count);
                // Owned consumables are consumed so the store lets the player buy them again; no
                // coins are granted here.
                for (int i = 0; i < IAP.androidPurchasedItems.Count; i++)
                {
                    RALVENIXGameConstants.Log("IAP Purchase state - " + IAP.androidPurchasedItems[i].productId + " - " + IAP.androidPurchasedItems[i].purchaseState);
                    if (IAP.androidPurchasedItems[i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased && IsConsumableItem(IAP.androidPurchasedItems[i].productId))
                    {
                        GoogleIAB.consumeProduct(IAP.androidPurchasedItems[i].productId);

                    }
                }

                // Runs after pricing, so restored packs fire their events with up-to-date price
                // data.
                RestorePurchases();

            }
            else
            {
                RALVENIXGameConstants.Log("Product List Null!");
            }
        }
        );


        // This block sits outside the callback, so the garage leaves its loading state whether or
        // not product data ever arrives.
        if (BaseGarage._inst != null)
        {
            BaseGarage._inst.GarageLoadingPopup.SetActive(false);
            BaseGarage._inst.StartBackgroundDownload();
            BaseGarage._inst.ReLoadLocalGarage();
        }

    }

    /// <summary>
    /// Searches only Store_IAPPacks, so category and car SKUs always count as non-consumable; an
    /// unknown SKU or an empty list gives false.
    /// </summary>
    bool IsConsumableItem(string sku)
	{
		for (int i = 0; i < Store_IAPPacks.Count; i++)
		{
			if(Store_IAPPacks[i]._productID == sku && Store_IAPPacks[i]._isConsumable)
            {
                return true;
            }
		}
		return false;
	}

    void ConsumeSucceededEventHandler(GooglePurchase purchase)
    {
        RALVENIXGameConstants.Log("IAP purchase consumed " + purchase.productId);
    }

    void ConsumeFailedEventHandler(string s)
    {
        RALVENIXGameConstants.Log("IAP purchase consume failed " + s);
    }

    void billingNotSupportedEvent(string error)
    {
        RALVENIXGameConstants.Log("billingNotSupportedEvent: " + error);
    }

    /// <summary>
    /// Order is store packs, then category packs, then cars still unlocked by IAP; for example 3
    /// store packs, 2 categories and 1 IAP car give 6 SKUs, and duplicates are kept.
    /// </summary>
    string[] GetIAPIds()
    {
        List<string> skuList = new List<string>();
        for (int i = 0; i < Store_IAPPacks.Count; i++)
		{
            skuList.Add(Store_IAPPacks[i]._productID);
		}

        for (int i = 0; i < Category_IAPPacks.Count; i++)
        {
            skuList.Add(Category_IAPPacks[i]._productID);
        }

        for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
        {
            if (CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByIAP)
            {
                skuList.Add(CarDynamicData.carDynamicData.DynamicCars[i]._IAP_id);
            }
        }

        RALVENIXGameConstants.Log("IAP------sku count " + skuList.Count);
        for (int i = 0; i < skuList.Count; i++)
        {
            RALVENIXGameConstants.Log("IAP------sku count " + skuList[i]);
        }

        return skuList.ToArray();

    }

    /// <summary>
    /// Walks every owned item once and applies it to all three kinds of product; only the Purchased
    /// state counts, so items in any other state change nothing.
    /// </summary>
    public void RestorePurchases()
    {
        RALVENIXGameConstants.Log("Restoring.. " + IAP.androidPurchasedItems.Count);
        for (int i = 0; i < IAP.androidPurchasedItems.Count; i++)
        {
            RALVENIXGameConstants.Log("The purchased item are as follows.... " + IAP.androidPurchasedItems[i].productId);

            if (IAP.androidPurchasedItems[i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
            {

                //Store packs
                foreach (IAPPack p in instance.Store_IAPPacks)
                {
                    // Setting IsPurchased fires OnPurchase(0) and OnUnlock on every restore, so
                    // those listeners must cope with being called again.
                    if (!p._isConsumable && p._productID == IAP.androidPurchasedItems[i].productId)
                    {
                        p.IsPurchased = true;//setting buy pack bool to true 
                    }
                }

                //Store vehicle category
                foreach (IAPCategoryPack p in instance.Category_IAPPacks)
                {
                    if (!p._isConsumable && p._productID == IAP.androidPurchasedItems[i].productId)
                    {
                        p.IsPurchased = true;//setting buy pack bool to true 
                    }
                }

                //Car
                for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++)
                {
                    // The unlock is saved under KEY_ISCARUNLOCKED plus the car name and copied
                    // onto the in-memory car, and clearing _UnlockByIAP drops the car from later
                    // SKU lists; _ChapterAssigned counts from 1 while GameMode counts from 0, so a
                    // car assigned chapter 2 unlocks (GameMode)1.
                    if (IAP.androidPurchasedItems[i].productId == CarDynamicData.carDynamicData.DynamicCars[j]._IAP_id)
                    {
                        P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + CarDynamicData.carDynamicData.DynamicCars[j]._CarName, true);
                        PlayerPrefs.Save();
                        CarDynamicData.carDynamicData.DynamicCars[j]._IsCarUnlocked = true;
                        CarDynamicData.carDynamicData.DynamicCars[j]._UnlockByCoin = false;
                        CarDynamicData.carDynamicData.DynamicCars[j]._UnlockByIAP = false;
                        Store_IAPPacks[2].IsPurchased = true;

                        //Give chapter 
                        ScoreManager.UnlockChapter((GameMode)(CarDynamicData.carDynamicData.DynamicCars[j]._ChapterAssigned - 1));
                    }
                }
            }
        }


    }

    void OnRestorePurchasesFailed(string errMessage)
    {
    }

    void OnRestorePurchasesComplete()
    {
        RALVENIXGameConstants.Log("Store Kit : Restoring complete1");
    }


    /// <summary>
    /// Adds the amount both to the balance and to the CoinsBought running total; the amount is not
    /// checked, so 0 changes nothing and a negative value lowers both.
    /// </summary>
    public void GiveCoins(int coinstoGive)
    {
        RALVENIXGameConstants.Log("IAP -  Give coins");
        ScoreManager.UpdateCoinBalance(coinstoGive);
        RALVENIXGameConstants.CoinsBought += coinstoGive;
    }

}
