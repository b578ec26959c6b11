using UnityEngine;

/// <summary>
/// Trigger of the free-drive tunnel. While the car is inside, CarCameras keeps its view: the
/// camera buttons do nothing.
/// </summary>
public class TunnelCameraPosChanger : MonoBehaviour
{
    public static bool isInsideTunnel;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            isInsideTunnel = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            isInsideTunnel = false;
        }
    }

    // The flag is static: leaving free drive from inside the tunnel must not carry it over.
    void OnDisable()
    {
        isInsideTunnel = false;
    }
}
