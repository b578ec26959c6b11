/*
 * Scene-wide singleton that lines every car in allCars up at the first car's position and
 * rotation, raising each one by a height offset for its index.
 */
using UnityEngine;

public class AllCarsContainer : MonoBehaviour
{

    public static AllCarsContainer instance;
    [HideInInspector]
    public float[] positionOffsets;
    public GameObject[] allCars;


    void Awake()
    {
        instance = this;
        transform.localScale = Vector3.one;
        // Offsets pair with allCars by index; for example, car 2 is placed 0.13 units above car 0.
        positionOffsets = new float[] { 0f, 0f, 0.13f, 0.11f, 0f, 0f, 0f, 0f, 0.13f , 0f , 0f};

        for (int i = 0; i < allCars.Length; i++)
        {
            float offset = positionOffsets[i];
            allCars[i].transform.position = new Vector3(allCars[0].transform.position.x, allCars[0].transform.position.y + offset, allCars[0].transform.position.z);
            allCars[i].transform.localEulerAngles = allCars[0].transform.localEulerAngles;
        }

    }

    void Start()
    {
    }

    void Update()
    {

    }
}
