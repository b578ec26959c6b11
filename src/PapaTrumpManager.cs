using UnityEngine;

/// <summary>
/// The character who gets out of the car when a level is won (bool "GetOut").
/// </summary>
public class PapaTrumpManager : MonoBehaviour
{
    public Animator trumpCharacter;
}
