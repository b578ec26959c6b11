/*
 * Declares a MonoBehaviour component with an empty constructor and no behaviour.
 */
using UnityEngine;

public class GravityController : MonoBehaviour
{
    public GravityController()
    {

    }
}
