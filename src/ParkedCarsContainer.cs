/*
 * Persistent singleton that holds an array of car GameObjects: the first instance survives scene
 * loads, and any later copy is destroyed.
 */
using UnityEngine;
using System;

public class ParkedCarsContainer : MonoBehaviour
{
    public static ParkedCarsContainer instance;
    public GameObject[] allCars;

    private void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else
        {
            // Awake on the existing instance returns without destroying it.
            if (instance == this)
                return;
            Destroy(gameObject);
        }
    }
}
