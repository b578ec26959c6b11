/*
 * Spins its object about local Z at spinSpeed degrees per second.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {
    public int spinSpeed = 30;

    void Start() {
    }

    void Update() {
        transform.Rotate(0, 0, spinSpeed * Time.deltaTime);
    }
}
