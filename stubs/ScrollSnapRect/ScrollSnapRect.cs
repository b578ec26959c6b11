// Stand-in for the community scroll-snap script: the game only looks it up and calls nothing on it, so it holds no members.
using UnityEngine;

public class ScrollSnapRect : MonoBehaviour
{
}
