/*
 * On Awake, moves a separate car model into this player car. The new body and wheels are
 * reparented here, and the VehicleControl wheels, reverse lights, blinkers and brake lights are
 * pointed at the new parts. Headlights, dipper headlights and shadow move from the old body to the
 * new one. The old body, the old wheels and newCar are destroyed, and one second later
 * DestroyWheels removes WheelCollider objects and then this component. The Cars component is
 * disabled here and given the new body, doors and name.
 */
using UnityEngine;

public class PlayerCarIntegration : MonoBehaviour
{

    public GameObject newCar;
    public GameObject newBody;
    public GameObject oldBody;
    public GameObject newWheels;
    public GameObject oldWheels;
    public VehicleControl vehicle;
    public GameObject newReverseLights;
    public GameObject oldReverseLights;
    public GameObject[] newLeftBlinkers;
    public GameObject[] oldLeftBlinkers;
    public GameObject[] newRightBlinkers;
    public GameObject[] oldRightBlinkers;
	public GameObject newBlinkers;
    public GameObject newTailLight, oldTailLight;
    public GameObject headlights;
    public GameObject dipperHeadlights;
    public GameObject shadow;
    public GameObject doors, leftDoor, rightDoor;


    public Cars car;

    void Awake()
    {

        vehicle = GetComponent<VehicleControl>();
        car = GetComponent<Cars>();
        car.enabled = false;

        // Find by exact name returns null for a missing part, and the .gameObject access then
        // throws, so both models need matching child names.
        oldBody = transform.Find("Body").gameObject;
        newBody = newCar.transform.Find("Body").gameObject;
        oldWheels = transform.Find("Wheels").gameObject;
        newWheels = newCar.transform.Find("Wheels").gameObject;
        vehicle.carWheels.wheels.frontRight = newWheels.transform.Find("FrontRight");
        vehicle.carWheels.wheels.frontLeft = newWheels.transform.Find("FrontLeft");
        vehicle.carWheels.wheels.backRight = newWheels.transform.Find("BackRight");
        vehicle.carWheels.wheels.backLeft = newWheels.transform.Find("BackLeft");


        newReverseLights = newBody.transform.Find("Reverse_Lights").gameObject;
        oldReverseLights = oldBody.transform.Find("Reverse_Lights").gameObject;
        Destroy(oldReverseLights);
        // Only slot 0 of reverseLights, and later of brakeLightsObj, is replaced, so those arrays
        // must already hold an entry.
        vehicle.reverseLights[0] = newReverseLights;

        oldLeftBlinkers = vehicle.leftBlinker;
        oldRightBlinkers = vehicle.rightBlinker;
        newBlinkers = newBody.transform.Find("Blinkers").gameObject;
        // Blinkers are sorted by a case-sensitive substring test on their names. Counting first
        // sizes the arrays exactly, and a name containing both words lands in both arrays.
        int leftNum = 0, rightNum = 0;
        for (int i = 0; i < newBlinkers.transform.childCount; i++)
        {
            if (newBlinkers.transform.GetChild(i).name.Contains("left"))
            {
                leftNum++;
            }
            if (newBlinkers.transform.GetChild(i).name.Contains("right"))
            {
                rightNum++;
            }

        }
        vehicle.rightBlinker = new GameObject[rightNum];
        vehicle.leftBlinker = new GameObject[leftNum];
        int k = 0, j = 0;
        for (int i = 0; i < newBlinkers.transform.childCount; i++)
        {
            if (newBlinkers.transform.GetChild(i).name.Contains("left"))
            {
                vehicle.leftBlinker[k] = newBlinkers.transform.GetChild(i).gameObject;
                k++;
            }
            if (newBlinkers.transform.GetChild(i).name.Contains("right"))
            {
                vehicle.rightBlinker[j] = newBlinkers.transform.GetChild(i).gameObject;
                j++;
            }
        }


        oldTailLight = oldBody.transform.Find("Tail_Lights").gameObject;
        newTailLight = newBody.transform.Find("Tail_Lights").gameObject;
        vehicle.brakeLightsObj[0] = newTailLight;

        headlights = oldBody.transform.Find("Headlights").gameObject;
        dipperHeadlights = oldBody.transform.Find("dipper headlights").gameObject;
        // These move before oldBody is destroyed below; otherwise they would go with it.
        headlights.transform.parent = newBody.transform;
        dipperHeadlights.transform.parent = newBody.transform;
        shadow = oldBody.transform.Find("Shadow").gameObject;
        shadow.transform.parent = newBody.transform;

        // Doors are optional; without a "Doors" child, the door renderers on Cars keep their
        // earlier values.
        if (newBody.transform.Find("Doors") != null)
        {
            doors = newBody.transform.Find("Doors").gameObject;
            leftDoor = doors.transform.Find("Door_Left").gameObject;
            car.leftDoor = leftDoor.GetComponent<MeshRenderer>();
            rightDoor = doors.transform.Find("Door_Right").gameObject;
            car.rightDoor = rightDoor.GetComponent<MeshRenderer>();
        }

        Destroy(oldWheels);
        Destroy(oldBody);
        newBody.transform.parent = this.transform;
        newWheels.transform.parent = this.transform;

        car.body = newBody.GetComponent<MeshRenderer>();
        car.carName = this.gameObject.name;

        Invoke("DestroyWheels", 1);


        // newCar has already given its body and wheels to this object, so only the rest of it is
        // removed.
        Destroy(newCar);
    }

    void DestroyWheels()
    {
        WheelCollider[] wheelsColliders = this.gameObject.GetComponentsInChildren<WheelCollider>();
        // Needs at least four WheelCollider objects under this car and destroys the first four
        // found.
        for (int i = 0; i < 4; i++)
        {
            Destroy(wheelsColliders[i].gameObject);
        }
        Destroy(this.GetComponent<PlayerCarIntegration>());

    }

    void Update()
    {

    }
}
