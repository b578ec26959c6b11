using System;
using UnityEngine.Events;

/// <summary>
/// Raised by the garage with the car it now shows or has selected.
/// </summary>
[Serializable]
public class VehicleEvent : UnityEvent<_DynamicCarProperties>
{
}
