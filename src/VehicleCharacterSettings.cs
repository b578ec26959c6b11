/*
 * Holds the placement data for a character getting into or out of a vehicle. The entry point is
 * dropped onto the ground by a downward raycast and mirrored to the other side unless the start
 * side is RIGHT, and the door point is offset from it. Awake registers the component as the static
 * instance that the animation state behaviours call back into. The public methods spawn the
 * in-game character under the vehicle and start its entry, parking-entry and exit coroutines.
 * CheckAfterAnim waits one second, then either ends the game or returns to the car camera.
 */
using System.Collections;
using UnityEngine;

public class VehicleCharacterSettings : MonoBehaviour
{
    public static VehicleCharacterSettings instance;
    public float radius;

    [Tooltip("x - entry point distance from vehicle \n y - for character vertical position\n z - for adjusting to door position of vehicle")]
    public Vector3 initialPos; // character enter vehicle from InitialPos
    public Vector3 InitialPos
    {
        get
        {
            Vector3 pos;
            // The ray starts at the configured point in world space, and the hit is converted back
            // to local space, so only its height replaces y. With no hit, the configured y stays.
            if (Physics.Raycast(transform.TransformPoint(initialPos), Vector3.down, out RaycastHit hit))
            {
                Debug.DrawRay(transform.TransformPoint(initialPos), hit.point - transform.TransformPoint(initialPos));
                float y = transform.InverseTransformPoint(hit.point).y;
                pos = new Vector3(initialPos.x, y, initialPos.z);
            }
            else
            {
                pos = initialPos;
            }
            // When CharacterManager.instance is missing, the mirrored side is used too.
            if (CharacterManager.instance && CharacterManager.instance.StartVehicleSide == VehicleSide.RIGHT)
                return pos;

            // For example, an initialPos.x of 1.5 becomes -1.5.
            return new Vector3(-pos.x, pos.y, pos.z);
        }
    }

    public Vector3 DoorPos
    {
        get
        {
            // The two branches mirror each other. With initialPos.x = 2 and distanceToDoor = 0.5,
            // the door x is 1.5 on the RIGHT side and -1.5 otherwise.
            if (CharacterManager.instance && CharacterManager.instance.StartVehicleSide == VehicleSide.RIGHT)
                return InitialPos + Vector3.left * distanceToDoor;

            return InitialPos + Vector3.right * distanceToDoor;
        }
    }
    public Vector3 DoorWorldPos
    {
        get { return transform.TransformPoint(DoorPos); }
    }

    public Bounds vehicleBound;
    public float distanceToDoor;

    public float VehicleAspect
    {
        get
        {
            float aspect = vehicleBound.size.z / vehicleBound.size.y;
            return aspect;
        }
    }

    GameObject Character_InGame;
    public InGameCharacterSettings _characterManager;

    /// <summary>
    /// Setting instance here lets the state machine behaviours reach this vehicle. Only the most
    /// recently awakened vehicle is reachable.
    /// </summary>
    void Awake()
    {
        instance = this;

        Cars car = GetComponent<Cars>();
        if (car)
        {
            vehicleBound = car.body.bounds;
        }
    }
    /// <summary>
    /// The bounds are read again after every Awake has run.
    /// </summary>
    void Start()
    {
        Cars car = GetComponent<Cars>();
        if (car)
        {
            vehicleBound = car.body.bounds;
        }
    }


    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // InitialPos is local, so it is transformed to world space before drawing.
        Gizmos.DrawSphere(transform.TransformPoint(InitialPos), radius);
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.TransformPoint(DoorPos), radius);


        Gizmos.color = Color.white;
        // The radius comes from the bounds' length along z.
        Gizmos.DrawWireSphere(transform.position, vehicleBound.size.z);

    }

    public void InstantiateCharacterInGame()
    {
        Character_InGame = Instantiate(CharacterManager.instance.InGameCharacter, transform);
        // This divides by the vehicle's x scale only, so a vehicle scaled by 2 gives the character
        // 0.5.
        Character_InGame.transform.localScale = Vector3.one * (1f/ transform.localScale.x);
        _characterManager = Character_InGame.GetComponentInChildren<InGameCharacterSettings>();
    }

    public void StartCharacterEntryAnim(bool iscamera = true, float delayAnim = 0.3f)
    {

        _characterManager.gameObject.SetActive(true);
        _characterManager.ToggleMesh(CharacterManager.instance.isCharacterVisibleatStart);
        _characterManager.SetStartEntryPositons();
        if (iscamera)
            _characterManager.Invoke("StartCharacterCamera", delayAnim);
        // The camera fires after delayAnim and the entry after twice that, for example 0.3 s and
        // 0.6 s, so the camera starts first.
        StartCoroutine(_characterManager.VehicleEnter(2 * delayAnim));
    }

    public void StartCharacterParkingEntryAnim()
    {
        // The character's parent is reparented under this vehicle.
        _characterManager.transform.parent.transform.parent = transform;
        _characterManager.StartCharacterCamera();
        StartCoroutine(_characterManager.VehicleEnter(0.2f));
    }

    public void StartCharacterExitAnim()
    {
        RALVENIXGameConstants.Log("Character Exit anim");
        _characterManager.gameObject.SetActive(true);
        _characterManager.SetParkingEndPositions();
        _characterManager.StartCharacterCamera();

        StartCoroutine(_characterManager.VehicleExit());
    }

    public void CheckAfterAnim()
    {
        // The coroutine runs on this component, not on the character.
        StartCoroutine(CheckAfterAnimationEnd());
    }
    public IEnumerator CheckAfterAnimationEnd()
    {
        RALVENIXGameConstants.Log("CheckAfterAnimationEnd");
        yield return new WaitForSeconds(1f);
        // Game over happens only for an EXIT parking on a won level. Every other case restores the
        // car camera and resets the character.
        if (CharacterManager.instance.currentSettingsFromParking.parkType == ParkingType.EXIT)
        {
            if (RALVENIXGameConstants.didWinLevel)
            {
                instance._characterManager.CallGameOver();
            }
            else
            {
                instance._characterManager.StartCarCamera(1f);
                instance._characterManager.ResetCharacter();
            }
        }
        else
        {
            instance._characterManager.StartCarCamera(1f);
            instance._characterManager.ResetCharacter();
        }
    }
    void DrawPlane(Vector3 normal, Vector3 position)
    {
        Vector3 v3;

        // The cross product with a vector parallel to the normal is zero, so up is used when the
        // normal points forward.
        if (normal.normalized != Vector3.forward)
            v3 = Vector3.Cross(normal, Vector3.forward).normalized * normal.magnitude;
        else
            v3 = Vector3.Cross(normal, Vector3.up).normalized * normal.magnitude;

        var corner0 = position + v3;
        var corner2 = position - v3;
        // Rotating v3 by 90° about the normal gives the other two corners, which are drawn as a
        // square with both diagonals and the normal.
        var q = Quaternion.AngleAxis(90.0f, normal);
        v3 = q * v3;
        var corner1 = position + v3;
        var corner3 = position - v3;

        Debug.DrawLine(corner0, corner2, Color.green);
        Debug.DrawLine(corner1, corner3, Color.green);
        Debug.DrawLine(corner0, corner1, Color.green);
        Debug.DrawLine(corner1, corner2, Color.green);
        Debug.DrawLine(corner2, corner3, Color.green);
        Debug.DrawLine(corner3, corner0, Color.green);
        Debug.DrawRay(position, normal, Color.red);
    }
}
