/*
 * Serializable pairing of a store combo name with a popup GameObject.
 */
using UnityEngine;

[System.Serializable]
public class IAPComboPromo
{
    [SerializeField]
    public string storeComboName;

    [SerializeField]
    public GameObject PopUp;
}
