/*
 * Reports the checkpoint just crossed to the parent Checkpointer when a Car-tagged collider
 * enters; this object's name must parse as an integer.
 */
using UnityEngine;

public class CheckpointCollision : MonoBehaviour {
    Checkpointer cpr ;

    void Start () {
        cpr = transform.GetComponentInParent<Checkpointer>();
    }
    
    void OnTriggerEnter(Collider c){
        if(c.gameObject.tag == "Car"){
            cpr.SetLast(int.Parse(gameObject.name));
            Debug.Log("boom");
        }
    }
}
