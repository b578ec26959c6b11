/*
 * When a "Car"-tagged collider enters, sets the linked pedestrian walking and re-enables its
 * MoveForward and SmartPedestrian components, undoing what its "Stop" trigger switched off.
 */
using UnityEngine;

public class PedestrianTrigger : MonoBehaviour
{
    public PedestrianRoadSign myPedestrian;

    void Start()
    {
           
    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Car")
        {
            myPedestrian.StartPedestrian();
            myPedestrian.GetComponent<MoveForward>().enabled = true;
            myPedestrian.GetComponent<SmartPedestrian>().enabled = true;
        }
    }
}
