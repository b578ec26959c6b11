/*
 * Empty PropertyAttribute subclass, usable as a marker on serialized fields.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute {

}
