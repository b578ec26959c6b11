// Stand-in for UI Extensions' VR input module: a world-space cursor's enter, exit and submit reach the UI object under it as pointer events.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class VRInputModule : BaseInputModule
    {
        public static Vector3 cursorPosition;

        public static void PointerEnter(GameObject obj)
        {
            PointerEventData data = EventData(obj);
            foreach (IPointerEnterHandler handler in obj.GetComponents<IPointerEnterHandler>())
            {
                handler.OnPointerEnter(data);
            }
        }

        public static void PointerExit(GameObject obj)
        {
            PointerEventData data = EventData(obj);
            foreach (IPointerExitHandler handler in obj.GetComponents<IPointerExitHandler>())
            {
                handler.OnPointerExit(data);
            }
        }

        public static void PointerSubmit(GameObject obj)
        {
            Button button = obj.GetComponent<Button>();
            if (button != null)
            {
                button.Press();
            }
            PointerEventData data = EventData(obj);
            foreach (IPointerClickHandler handler in obj.GetComponents<IPointerClickHandler>())
            {
                handler.OnPointerClick(data);
            }
        }

        static PointerEventData EventData(GameObject obj)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = cursorPosition;
            data.pointerEnter = obj;
            data.pointerPress = obj;
            return data;
        }
    }
}
