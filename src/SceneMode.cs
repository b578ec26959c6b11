using UnityEngine;

/// <summary>
/// Carries no behaviour of its own; Update is empty.
/// </summary>
public class SceneMode : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {

    }
}
