/*
 * Serializable struct wrapping a GameObject array, so groups of characters can be edited in the
 * inspector.
 */
using UnityEngine;

[System.Serializable]
public struct CharacterGroups {
    [SerializeField]
    public GameObject[] chars;
}
