/*
 * Keeps an arrow pointing at the next checkpoint among this object's child transforms.
 * CheckpointCollision calls SetLast with the number of the checkpoint just entered. SetLast stores
 * the position of the transform one index further on and shows the arrow, or hides it past the
 * end. PointAt, repeated every 0.05 s from Start, turns the arrow toward that stored position.
 */
using UnityEngine;

public class Checkpointer : MonoBehaviour {
    Transform[] cp= null;
    Vector3 cpPosition;

    int lookAtIndex = 0;

    Transform arrow= null;

    // Use this for initialization
    void Start () {

        if(GameObject.Find("CheckpointArrow")){
            arrow = GameObject.Find("CheckpointArrow").transform;
        }
        else{
            Debug.LogWarning("No Checkpoint Arrow found.");
        }
        int i =0;
        // Index 0 is this object's own transform and the descendants follow in hierarchy order, so
        // SetLast(3) aims at cp[4].
        Transform[] transforms = GetComponentsInChildren<Transform>();
        foreach(Transform t in transforms ){
            i++;
        }
         cp = new Transform[i];
         i =0;
        foreach(Transform t in transforms ){
            cp[i] = t;
            i++;
        }
        Debug.Log(cp.Length);
        
        InvokeRepeating("PointAt",.05f,.05f);

    }
    void PointAt(){
        if(lookAtIndex < cp.Length && arrow != null){


            Quaternion rotation = Quaternion.LookRotation(cpPosition -  arrow.position);
            arrow.rotation= Quaternion.Slerp (arrow.rotation, rotation, 5 * Time.deltaTime);
            
        }
    }
    public void SetLast(int last){
        lookAtIndex = last + 1;
        if(arrow == null){
            return;
        }
        if(lookAtIndex < cp.Length){
            cpPosition =cp[lookAtIndex].position;
            arrow.gameObject.SetActive(true);
        }
        else{
            arrow.gameObject.SetActive(false);
        }
        
    }
}
