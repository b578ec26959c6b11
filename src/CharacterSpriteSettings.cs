/*
 * Holds face sprites assigned in the inspector, indexed as the tooltip states.
 */
using UnityEngine;

public class CharacterSpriteSettings : MonoBehaviour
{
	[TooltipAttribute ("0 - happy, 1- sad, 2- angry")]
	public Sprite[] _characterSprites;
}
