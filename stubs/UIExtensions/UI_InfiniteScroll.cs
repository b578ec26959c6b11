// Stand-in for UI Extensions' infinite scroll: items of a ScrollRect's content that scroll past one end are moved round to the other, so the list never ends.
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    public class UI_InfiniteScroll : MonoBehaviour
    {
        ScrollRect scrollRect;
        readonly List<RectTransform> items = new List<RectTransform>();
        bool horizontal;
        // Length along the scroll axis taken by all items together.
        float span;
        bool initialised;

        /// <summary>
        /// This stub never calls Init itself, and it adds the scroll listener only here, so items
        /// wrap only after something calls Init; UI Extensions' version calls Init from Awake
        /// unless InitByUser is set.
        /// </summary>
        public void Init()
        {
            scrollRect = GetComponent<ScrollRect>();
            items.Clear();
            if (scrollRect == null || scrollRect.content == null)
            {
                return;
            }
            horizontal = scrollRect.horizontal;
            foreach (Transform child in scrollRect.content)
            {
                if (child is RectTransform item)
                {
                    items.Add(item);
                }
            }
            span = 0f;
            if (items.Count > 1)
            {
                float step = Mathf.Abs(Axis(items[1].anchoredPosition) - Axis(items[0].anchoredPosition));
                span = step * items.Count;
            }
            if (!initialised)
            {
                scrollRect.onValueChanged.AddListener(OnScroll);
                initialised = true;
            }
        }

        public void OnScroll(Vector2 position)
        {
            if (!initialised)
            {
                Init();
            }
            if (span <= 0f)
            {
                return;
            }
            float contentOffset = Axis(scrollRect.content.anchoredPosition);
            foreach (RectTransform item in items)
            {
                float fromCentre = Axis(item.anchoredPosition) + contentOffset;
                if (fromCentre < -span / 2f)
                {
                    Move(item, span);
                }
                else if (fromCentre > span / 2f)
                {
                    Move(item, -span);
                }
            }
        }

        float Axis(Vector2 v)
        {
            return horizontal ? v.x : v.y;
        }

        void Move(RectTransform item, float by)
        {
            item.anchoredPosition += horizontal ? new Vector2(by, 0f) : new Vector2(0f, by);
        }
    }
}
