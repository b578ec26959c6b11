using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The passengers of the level's vehicle, on the InGameCharacter prefab that
/// VehicleCharacterSettings puts under the vehicle. Their animators walk them in ("GetIn") and out
/// ("GetOut"); the CharacterGettingIn/Out and CharacterInGameSmb state behaviours report back.
/// </summary>
public class InGameCharacterSettings : MonoBehaviour
{
    public List<Animator> Characters = new List<Animator>();
    // A group sized by CharacterManager.charLimit instead of four passengers.
    public bool isCharGroup;
    // Where passengers wait at the next entry spot; set by GameManager, used by the next entry.
    public Transform EntryPositionFromParking;

    public void ToggleMesh(bool on)
    {
        foreach (Animator character in Characters)
        {
            character.GetComponent<CharacterToggleMesh>().Toggle(on);
        }
    }

    // Beside the vehicle, facing its door.
    public void SetStartEntryPositons()
    {
        VehicleCharacterSettings vehicle = VehicleCharacterSettings.instance;
        transform.position = vehicle.transform.TransformPoint(vehicle.InitialPos);
        transform.LookAt(vehicle.DoorWorldPos);
    }

    // At the door on the spot's exit side, which may be the other side from the start side.
    public void SetParkingEndPositions()
    {
        VehicleCharacterSettings vehicle = VehicleCharacterSettings.instance;
        Vector3 door = vehicle.DoorPos;
        if (CharacterManager.instance.currentSettingsFromParking.Entry_Exit_side != CharacterManager.instance.StartVehicleSide)
        {
            door.x = -door.x;
        }
        transform.position = vehicle.transform.TransformPoint(door);
        transform.rotation = vehicle.transform.rotation;
    }

    public void StartCharacterCamera()
    {
        CarCameras.instance.CharacterCam();
    }

    public void StartCarCamera(float delay)
    {
        CarCameras.instance.Invoke("CamReady", delay);
    }

    public IEnumerator VehicleEnter(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (EntryPositionFromParking != null)
        {
            transform.position = EntryPositionFromParking.position;
            transform.rotation = EntryPositionFromParking.rotation;
            EntryPositionFromParking = null;
        }
        gameObject.SetActive(true);
        foreach (Animator character in Characters)
        {
            character.SetBool("GetOut", false);
            character.SetBool("GetIn", true);
        }
    }

    public IEnumerator VehicleExit()
    {
        // One frame for the camera to reach the passengers.
        yield return null;
        foreach (Animator character in Characters)
        {
            character.SetBool("GetIn", false);
            character.SetBool("GetOut", true);
        }
    }

    // Every passenger is in: all are hidden inside the vehicle.
    public void GettingIn()
    {
        ToggleMesh(false);
    }

    // Every passenger is out and shown.
    public void GettingOut()
    {
        ToggleMesh(true);
    }

    // The passengers got out at the last spot of a won level: on to the result screen.
    public void CallGameOver()
    {
        SceneManager.LoadScene("InterimScreen");
    }

    // Back to waiting: animators idle and the passengers put away until the next spot.
    public void ResetCharacter()
    {
        foreach (Animator character in Characters)
        {
            character.SetBool("GetIn", false);
            character.SetBool("GetOut", false);
        }
        gameObject.SetActive(false);
    }
}
