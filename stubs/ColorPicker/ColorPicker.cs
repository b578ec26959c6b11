// Stand-in for the colour-picker UI asset: keeps the colour the player picked.
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
    public Color pickedColor = Color.white;
}
