using UnityEngine;
using System;

public class ParkedCarsContainer : MonoBehaviour
{
    public static ParkedCarsContainer instance;
    public GameObject[] allCars;

    private void Awake()
    {
        // The first instance persists across scene loads; later copies destroy their whole
        // GameObject, so allCars always comes from the first instance.
        if ((UnityEngine.Object)ParkedCarsContainer.instance == (UnityEngine.Object)null)
        {
            UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)this.gameObject);
            ParkedCarsContainer.instance = this;
        }
        else
        {
            if (!((UnityEngine.Object)ParkedCarsContainer.instance != (UnityEngine.Object)this))
                return;
            UnityEngine.Object.Destroy((UnityEngine.Object)this.gameObject);
        }
    }
}
