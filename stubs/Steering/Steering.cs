// Stand-in for the UI steering-wheel control: dragging round the wheel turns it, and it returns to centre when let go.
using UnityEngine;
using UnityEngine.EventSystems;

public class Steering : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    // Degrees the wheel turns each way at full lock.
    public float maximumSteeringAngle = 200f;
    // Degrees per second the wheel turns back to centre when released.
    public float wheelReleasedSpeed = 350f;

    float wheelAngle;
    float lastPointerAngle;
    bool held;

    // The wheel's turn from -1 (full left) to 1 (full right).
    public float GetAngle()
    {
        return wheelAngle / maximumSteeringAngle;
    }

    // A finger holding the wheel turned to this many degrees (what a drag round it ends in).
    public void Hold(float degrees)
    {
        held = true;
        wheelAngle = Mathf.Clamp(degrees, -maximumSteeringAngle, maximumSteeringAngle);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        held = true;
        lastPointerAngle = PointerAngle(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        float pointerAngle = PointerAngle(eventData.position);
        wheelAngle = Mathf.Clamp(wheelAngle + Mathf.DeltaAngle(lastPointerAngle, pointerAngle), -maximumSteeringAngle, maximumSteeringAngle);
        lastPointerAngle = pointerAngle;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OnDrag(eventData);
        held = false;
    }

    void Update()
    {
        if (!held)
        {
            wheelAngle = Mathf.MoveTowards(wheelAngle, 0f, wheelReleasedSpeed * Time.deltaTime);
        }
        transform.localEulerAngles = new Vector3(0f, 0f, -wheelAngle);
    }

    // Clockwise angle in degrees of the pointer around the wheel's centre, measured from straight up.
    float PointerAngle(Vector2 screenPosition)
    {
        Vector2 centre = RectTransformUtility.WorldToScreenPoint(null, transform.position);
        Vector2 d = screenPosition - centre;
        return Mathf.Atan2(d.x, d.y) * Mathf.Rad2Deg;
    }
}
