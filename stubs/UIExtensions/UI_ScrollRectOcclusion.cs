// Stand-in for UI Extensions' scroll-rect occlusion: items of a ScrollRect's content outside its viewport are switched off, and back on when scrolled into view.
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    public class UI_ScrollRectOcclusion : MonoBehaviour
    {
        ScrollRect scrollRect;
        readonly List<RectTransform> items = new List<RectTransform>();
        bool initialised;

        public void Init()
        {
            scrollRect = GetComponent<ScrollRect>();
            items.Clear();
            if (scrollRect == null || scrollRect.content == null)
            {
                return;
            }
            foreach (Transform child in scrollRect.content)
            {
                if (child is RectTransform item)
                {
                    items.Add(item);
                }
            }
            if (!initialised)
            {
                scrollRect.onValueChanged.AddListener(OnScroll);
                initialised = true;
            }
            OnScroll(scrollRect.normalizedPosition);
        }

        void OnScroll(Vector2 position)
        {
            RectTransform viewport = scrollRect.viewport != null ? scrollRect.viewport : GetComponent<RectTransform>();
            if (viewport == null)
            {
                return;
            }
            Vector2 view = viewport.rect.size;
            Vector2 offset = scrollRect.content.anchoredPosition;
            foreach (RectTransform item in items)
            {
                if (item == null)
                {
                    continue;
                }
                Vector2 size = item.rect.size;
                Vector2 p = item.anchoredPosition + offset;
                // A viewport with no size set along an axis hides nothing along it.
                bool inX = !scrollRect.horizontal || view.x <= 0f || Mathf.Abs(p.x) <= (view.x + size.x) / 2f;
                bool inY = !scrollRect.vertical || view.y <= 0f || Mathf.Abs(p.y) <= (view.y + size.y) / 2f;
                bool visible = inX && inY;
                if (item.gameObject.activeSelf != visible)
                {
                    item.gameObject.SetActive(visible);
                }
            }
        }
    }
}
