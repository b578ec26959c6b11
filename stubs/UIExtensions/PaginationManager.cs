// Stand-in for UI Extensions' PaginationManager (the game's modified copy): one Toggle per page under it; going to a page lights its toggle, scrolls the page view and reports the page.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class PaginationManager : MonoBehaviour
    {
        [Serializable]
        public class PageChangedEvent : UnityEvent<int>
        {
        }

        public static PaginationManager instance;

        // The paged view; optional.
        public ScrollRect scrollRect;
        // Raised with the page number each time GoToScreen runs (ChapterSelect.SelectChapter listens in the scene).
        public PageChangedEvent onPageChanged = new PageChangedEvent();
        public int currentPage;

        readonly List<Toggle> toggles = new List<Toggle>();

        void Awake()
        {
            instance = this;
        }

        public void GetToggleButtons()
        {
            foreach (Toggle toggle in GetComponentsInChildren<Toggle>(true))
            {
                if (toggles.Contains(toggle))
                {
                    continue;
                }
                int page = toggles.Count;
                toggles.Add(toggle);
                toggle.onValueChanged.AddListener(on =>
                {
                    if (on)
                    {
                        GoToScreen(page);
                    }
                });
            }
        }

        public void SetToggleGraphics(int page)
        {
            for (int i = 0; i < toggles.Count; i++)
            {
                toggles[i].SetIsOnWithoutNotify(i == page);
            }
        }

        public void GoToScreen(int page)
        {
            if (toggles.Count == 0)
            {
                GetToggleButtons();
            }
            if (toggles.Count > 0)
            {
                page = Mathf.Clamp(page, 0, toggles.Count - 1);
            }
            currentPage = page;
            SetToggleGraphics(page);
            if (scrollRect != null && toggles.Count > 1)
            {
                scrollRect.horizontalNormalizedPosition = (float)page / (toggles.Count - 1);
            }
            onPageChanged.Invoke(page);
        }
    }
}
