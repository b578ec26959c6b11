using System;
using UnityEngine;

public class SettingsButton : MonoBehaviour
{
    // Raised when a control setting changes, so settings buttons can refresh their look.
    public static Action buttonUpdateEvent = delegate { };
}
