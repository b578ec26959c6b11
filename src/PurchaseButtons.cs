/*
 * Hides the pinkLambo purchase button whenever it is enabled while the dynamic rate-us flag is
 * set. Other car types and isRateUsButton have no effect here.
 */
using UnityEngine;

public class PurchaseButtons : MonoBehaviour
{
    /// <summary>
    /// Member order sets each value's underlying integer; for example, combo is 3.
    /// </summary>
    public enum allPurchasableCars
    {
        pinkLambo,
        porsche,
        miniTruck,
        combo,
        cadillac,
        merc,
        camero,
        nissan_gtr,
        aston_martin_db5,
        chev_s10,
        hummer,
        shelby_kr_pro,
        silvia_s13r,
        bmw_gt3,
        r8,
        range_rover,
        ferrari_458,
        mc_laren,
        agera,
        Dodge_charger
    }

    public allPurchasableCars myType;
    public bool isRateUsButton;

    void OnEnable()
    {
        if(myType == allPurchasableCars.pinkLambo)
        {
            print("lambo rate status " + GameConstants.dynamic_rateus);
            if (GameConstants.dynamic_rateus)
            {     
                print("there");
                gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
    }
}
