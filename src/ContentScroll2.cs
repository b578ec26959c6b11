/*
 * Scrolls a row of toggles until the one that is on lies within two bound markers. Start waits
 * half a real-time second, caches the children and subscribes AlignView to the static event. In
 * the Garage scene it then nudges the parent UI_InfiniteScroll, and in every scene it aligns once.
 * Each AlignView restarts the coroutine, which takes the last child whose toggle is on. It then
 * moves the container by small lerp steps toward a point 50 units away, one frame at a time, until
 * that toggle passes the nearer bound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;
public class ContentScroll2 : MonoBehaviour
{
    public static ContentScroll2 instance;
    public float scrollSpeed = 0.5f;


    private RectTransform[] childObjects;
    RectTransform rectTransform;

    public RectTransform leftBoundRect;
    public RectTransform rightBoundRect;

    int scrollDir = 1;

    float time = 0;
    public static UnityEvent contentScrollEvent;

     void Awake()
    {
        contentScrollEvent = new UnityEvent();
    }
    IEnumerator Start()
    {
        instance = this;

        yield return new WaitForSecondsRealtime(0.5f);
        rectTransform = GetComponent<RectTransform>();

        

        

        // Children are captured only here, so children added later are never checked, and every
        // captured child needs a Toggle component.
        childObjects = new RectTransform[this.transform.childCount];

        for(int i = 0; i < this.transform.childCount; i++)
        {
            childObjects[i] = this.transform.GetChild(i).GetComponent<RectTransform>();
        }


        
        contentScrollEvent.AddListener(AlignView);

        if (SceneManager.GetActiveScene().name == "Garage")
        { 

            GetComponentInParent<UI_InfiniteScroll>().OnScroll(new Vector2(.1f, 0));

        }

        AlignView();
    }


    void OnEnable()
    {
        // Start adds the listener once the children are collected; a later enable adds it again.
        if (childObjects != null)
        {
            contentScrollEvent.AddListener(AlignView);
        }
    }

    void OnDisable()
    {
        contentScrollEvent.RemoveListener(AlignView);
    }
    void AlignView()
    {
        StopAllCoroutines();
        time = 0;
        StartCoroutine(BringContainerToView());
    }

    IEnumerator BringContainerToView()
    {

        RectTransform activeRect = null;
        for (int i = 0; i < childObjects.Length; i++)
        {
            if (childObjects[i].GetComponent<Toggle>().isOn)
            {
                activeRect = childObjects[i];
            }
        }
        if (activeRect == null)
        {
            yield break;
        }

        // The toggle's world x picks the direction. Right of zero moves the content left until the
        // toggle is no further right than rightBoundRect. Otherwise the content moves right until
        // the toggle reaches leftBoundRect.
        if(activeRect.position.x > 0)
        {
            scrollDir = -1;
        }
        else
        {
            scrollDir = 1;
        }

        // time advances once before the loop, not each frame, so every step uses the same t. With
        // scrollSpeed 0.5 at 60 fps, t is about 0.0083 and each frame moves about 0.4 units.
        time += scrollSpeed * Time.deltaTime;
        if (scrollDir == -1)
        {
            while (activeRect.position.x > rightBoundRect.position.x)
            {
                float xPos = Mathf.Lerp(rectTransform.position.x, rectTransform.position.x - 50, time);
                rectTransform.position = new Vector3(xPos, rectTransform.position.y, rectTransform.position.z);
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            while (activeRect.position.x < leftBoundRect.position.x)
            {
                float xPos = Mathf.Lerp(rectTransform.position.x, rectTransform.position.x + 50, time);
                rectTransform.position = new Vector3(xPos, rectTransform.position.y, rectTransform.position.z);
                yield return new WaitForEndOfFrame();
            }
        }
        
        time = 0;
    }
}
