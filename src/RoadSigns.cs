/*
 * Holds only empty Start and Update methods, so it adds no behaviour.
 */
using UnityEngine;

public class RoadSigns : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
