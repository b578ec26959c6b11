/*
 * Sizes the attached RectTransform once at start, using wideSize when
 * RALVENIXGameConstants.isPhoneX is true and normalSize otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGChapterSelect : MonoBehaviour
{
    public RectTransform myRectTransform;
    public Vector2 normalSize, wideSize;
    void Start()
    {
        if (RALVENIXGameConstants.isPhoneX)
        {
            myRectTransform.sizeDelta = wideSize;
        }
        else
        {
            myRectTransform.sizeDelta = normalSize;
        }
    }
}
