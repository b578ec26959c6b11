/*
 * Holds a list of vehicle sprites as an asset.
 */
using UnityEngine;

[CreateAssetMenu]
public class GarageButtonSprites : ScriptableObject {
    public Sprite[] vehicleSprites;
}
