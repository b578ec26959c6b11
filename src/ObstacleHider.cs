/*
 * Empty component with no fields or behaviour; it can only be attached to objects and found by its
 * type.
 */
using UnityEngine;

public class ObstacleHider : MonoBehaviour {
}
