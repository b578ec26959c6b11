/*
 * Editor-created asset holding a single turn value, defaulting to 0.5.
 */
using UnityEngine;

[CreateAssetMenu]
public class CarTurnData : ScriptableObject
{
    public float turnValue = 0.5f;
}
