/*
 * Slides this RectTransform sideways in response to the static contentScrollEvent, while an
 * outside isScrolling flag stays set. Other code sets scrollDir and isScrolling and then invokes
 * the event, and AlignView starts one coroutine that moves the content every frame. When
 * isScrolling turns false, the coroutine resets its timer and its guard flag. The event is created
 * in Awake, which runs before OnEnable adds the listener.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;
public class ContentScroll : MonoBehaviour
{
    public static ContentScroll instance;
    [HideInInspector]
    public int scrollDir = 1;
    public float scrollSpeed = 0.5f;
    [HideInInspector]
    public bool isScrolling = false;
    float time = 0;
    RectTransform myRectTransform;

    public static UnityEvent contentScrollEvent;
    bool isScrollEventInvoked = false;
    void Awake()
    {
        contentScrollEvent = new UnityEvent();
    }
    void Start()
    {
        instance = this;
        myRectTransform = GetComponent<RectTransform>();

    }
    void OnEnable()
    {
        contentScrollEvent.AddListener(AlignView);
    }
    void OnDisable()
    {
        contentScrollEvent.RemoveListener(AlignView);
        // Disabling stops the scroll coroutine before it clears these, so they are cleared here.
        time = 0;
        isScrollEventInvoked = false;
    }
    void AlignView()
    {
        // Extra events are ignored while a scroll runs. The flag clears only after isScrolling
        // turns false or the object is disabled.
        if (!isScrollEventInvoked)
        {
            isScrollEventInvoked = true;
            StopAllCoroutines();
            StartCoroutine(BringContainerToView());
        }
    }

    IEnumerator BringContainerToView()
    {
        
        while (isScrolling)
        {
            time += scrollSpeed * Time.deltaTime;
            if (scrollDir == 1)
            {
                // Each frame lerps toward a point 3000 units ahead with a growing t. With
                // scrollSpeed 0.5 at 60 fps, t gains about 0.0083 per frame, so the first step is
                // about 25 units. Mathf.Lerp clamps t at 1, so after two seconds each frame jumps
                // the full 3000.
                float xPos = Mathf.Lerp(myRectTransform.anchoredPosition.x, myRectTransform.anchoredPosition.x + 3000, time);
                myRectTransform.anchoredPosition = new Vector2(xPos, myRectTransform.anchoredPosition.y);
            }
            else if (scrollDir == -1)
            {
                float xPos = Mathf.Lerp(myRectTransform.anchoredPosition.x, myRectTransform.anchoredPosition.x - 3000, time);
                myRectTransform.anchoredPosition = new Vector2(xPos, myRectTransform.anchoredPosition.y);
            }
            yield return new WaitForEndOfFrame();
        }
        time = 0;
        isScrollEventInvoked = false;
    }

}
