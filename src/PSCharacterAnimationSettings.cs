using UnityEngine;

/// <summary>
/// On a parking spot: whether passengers get in or out there, on which side of the vehicle, and
/// where they wait to get in.
/// </summary>
public class PSCharacterAnimationSettings : MonoBehaviour
{
    public ParkingType parkType = ParkingType.NONE;
    public VehicleSide Entry_Exit_side;
    public Transform EntryExitPos;
}
