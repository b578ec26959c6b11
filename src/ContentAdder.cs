/*
 * Fills this transform with NUM_CHAPTERS copies of the content prefab, optionally labelling each
 * copy's Text with its chapter name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ContentAdder : MonoBehaviour
{
    public GameObject content;
    private int childCount = 10;
    public bool setText = false;
    public bool isContentAdded = false;
    void Start()
    {
        childCount = RALVENIXGameConstants.NUM_CHAPTERS;

        // Counting down from the last chapter and moving each copy to sibling index 0 leaves the
        // children in chapter order, with chapter 0 first.
        for (int i = childCount - 1; i >= 0; i--)
        {
            GameObject go = Instantiate(content, transform);
            go.transform.SetSiblingIndex(0);

            if (setText)
            {
                go.GetComponentInChildren<Text>().text = RALVENIXGameConstants.GetChapterName(i);
            }
            
        }
    }
}
