// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.EventSystems): widgets keep their values and raise their events; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : (Vector2)worldPoint;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Always gives true and ignores the camera; Unity returns false when the point misses
            // the rectangle's plane.
            localPoint = (Vector2)rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class PointerEventData
    {
        public Vector2 position;
        public GameObject pointerPress;
        public GameObject pointerEnter;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current;
        public int pixelDragThreshold = 10;

        /// <summary>
        /// current is never cleared or handed on when this system is disabled, unlike Unity.
        /// </summary>
        void OnEnable()
        {
            current = this;
        }
    }

    public class BaseInputModule : UIBehaviour
    {
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    [Serializable]
    public struct SpriteState
    {
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public SpriteState spriteState;

        public Image image
        {
            // Falls back to an Image on the same object when targetGraphic is not one; Unity
            // returns only targetGraphic as an Image.
            get { return targetGraphic as Image ?? GetComponent<Image>(); }
            set { targetGraphic = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // A tap on the button, as the player makes it.
        public void Press()
        {
            if (interactable && isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in toggles.ToArray())
            {
                if (t != toggle && t.isOn)
                {
                    t.isOn = false;
                }
            }
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle))
            {
                toggles.Add(toggle);
            }
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        ToggleGroup toggleGroup;
        bool value;

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                // A toggle moved to another group stays in the old group's list; Unity unregisters
                // it from the old group.
                toggleGroup = value;
                if (value != null)
                {
                    value.RegisterToggle(this);
                }
            }
        }

        public bool isOn
        {
            get { return value; }
            set
            {
                if (this.value == value)
                {
                    return;
                }
                // Any toggle in a group can be switched off here, leaving none on; Unity keeps the
                // last one on unless the group allows switching off.
                this.value = value;
                if (value && toggleGroup != null)
                {
                    toggleGroup.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool v)
        {
            value = v;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        float current;

        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue);
                if (v == current)
                {
                    return;
                }
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        Vector2 position;

        public Vector2 normalizedPosition
        {
            get { return position; }
            set
            {
                // Content is never moved here: only the value is stored and the event raised;
                // Unity moves the content to match.
                position = value;
                onValueChanged.Invoke(value);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return position.x; }
            set { normalizedPosition = new Vector2(value, position.y); }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public SubmitEvent onEndEdit = new SubmitEvent();
        string value = "";

        public string text
        {
            get { return value; }
            set
            {
                this.value = value ?? "";
            }
        }

        public void DeactivateInputField()
        {
            onEndEdit.Invoke(value);
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        public Text captionText;
        int current;

        public int value
        {
            get { return current; }
            set
            {
                int v = Mathf.Clamp(value, 0, Mathf.Max(0, options.Count - 1));
                if (v == current)
                {
                    return;
                }
                current = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        public void AddOptions(List<OptionData> list)
        {
            // The caption is not refreshed after adding; Unity's AddOptions also refreshes the
            // shown value.
            options.AddRange(list);
        }

        public void ClearOptions()
        {
            options.Clear();
            current = 0;
        }

        public void RefreshShownValue()
        {
            if (captionText != null && current < options.Count)
            {
                captionText.text = options[current].text;
            }
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }

    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }
}
