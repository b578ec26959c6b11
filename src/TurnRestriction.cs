/*
 * Records in isActive that a "Car" has entered this zone; an isExitArea child clears its parent's
 * isActive when the car leaves it.
 */
using UnityEngine;

public class TurnRestriction : MonoBehaviour
{
    public bool isDetector;
    public bool isActive;
    public bool isExitArea;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            isActive = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car" && isExitArea)
        {
            // The parent must carry its own TurnRestriction.
            transform.parent.GetComponent<TurnRestriction>().isActive = false;
        }
    }
}
