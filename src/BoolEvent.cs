/*
 * Unity event that carries a bool and a string argument.
 */
using UnityEngine;
using UnityEngine.Events;

public class BoolEvent : UnityEvent<bool,string>
{
}
