/*
 * Drives a pedestrian's Animator "walking" flag: it starts idle, is set walking through
 * StartPedestrian, and stops when its trigger meets an object tagged "Stop", which also switches
 * off its MoveForward and SmartPedestrian components.
 */
using UnityEngine;

public class PedestrianRoadSign : MonoBehaviour
{
    private Animator animator;

    private void Start()
    {
        animator = gameObject.GetComponent<Animator>();
        animator.SetBool("walking", false);
    }

    void Update()
    {

    }

    public void StartPedestrian()
    {
        animator.SetBool("walking", true);
    }

    public void StopPedestrin()
    {
        animator.SetBool("walking", false);
    }

    void OnTriggerEnter(Collider col)
    {
        print ("pedestrian collided with " + col.gameObject.tag + " " + col.gameObject.name);
        if(col.gameObject.tag == "Stop")
        {
            StopPedestrin();
            // Turning off both movers freezes the pedestrian in place until PedestrianTrigger
            // re-enables them on a later car entry.
            gameObject.GetComponent<MoveForward>().enabled = false;
            gameObject.GetComponent<SmartPedestrian>().enabled = false;
        }
    }
}
