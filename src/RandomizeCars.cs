using UnityEngine;

/// <summary>
/// Holds a camera position reference only.
/// </summary>
public class RandomizeCars : MonoBehaviour
{

    public Transform camPos;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
