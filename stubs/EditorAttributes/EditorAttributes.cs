// Stand-in for the inspector-drawing attributes the scripts use (separator line, ranged tooltip): markers only.
using UnityEngine;

public class SeparatorAttribute : PropertyAttribute
{
}

public class RangedTooltipAttribute : PropertyAttribute
{
    public readonly string text;
    public readonly float min;
    public readonly float max;

    public RangedTooltipAttribute(string text, float min, float max)
    {
        this.text = text;
        this.min = min;
        this.max = max;
    }
}
