// Stand-in for iTS's traffic spawner: keeps the radius round the player within which traffic lives; it spawns no cars.
using UnityEngine;

public class TSTrafficSpawner : MonoBehaviour
{
    public float MaxDistance = 100f;
}
