/*
 * Slippery-road zone: while a "Car" is inside, the player car's stiffness is 3 below speed 20 and
 * 0.5 at or above it, and leaving the zone restores 3.
 */
using UnityEngine;

public class SkidSign : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnTriggerStay(Collider col)
    {
        if(col.gameObject.tag == "Car")
        {
            if (GameManager.gameManager.myCar.speed < 20f)
                GameManager.gameManager.myCar.carSetting.stiffness = 3f;
            else
                GameManager.gameManager.myCar.carSetting.stiffness = 0.5f;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if(col.gameObject.tag == "Car")
        {
            GameManager.gameManager.myCar.carSetting.stiffness = 3f;
        }
    }
}
