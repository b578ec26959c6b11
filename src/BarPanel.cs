/*
 * Shows an integer as lit segments. SetBars clamps the value to the number of bars and stops any
 * fill still running. It then colours every segment at once, or, when animating on an active
 * object, dims them all and lights them one by one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar of segments: the first value segments are lit, the rest dimmed.
/// </summary>
public class BarPanel : MonoBehaviour
{
    public Image[] bars;
    public Color onColor = Color.white;
    public Color offColor = Color.gray;

    public int Value { get; private set; }

    public void SetBars(int value, bool animate = true)
    {
        // For example, 7 on five bars stores 5, and -1 stores 0.
        Value = Mathf.Clamp(value, 0, bars.Length);
        StopAllCoroutines();
        // A coroutine can't start on an inactive object, so an inactive bar is coloured at once
        // instead.
        if (animate && gameObject.activeInHierarchy)
        {
            StartCoroutine(FillBars());
        }
        else
        {
            for (int i = 0; i < bars.Length; i++)
            {
                bars[i].color = i < Value ? onColor : offColor;
            }
        }
    }

    IEnumerator FillBars()
    {
        for (int i = 0; i < bars.Length; i++)
        {
            bars[i].color = offColor;
        }
        for (int i = 0; i < Value; i++)
        {
            // Each segment waits 0.05 s before lighting, so three lit segments take 0.15 s.
            yield return new WaitForSeconds(0.05f);
            bars[i].color = onColor;
        }
    }
}
