using UnityEngine.Events;

public static class EventManager
{
    // Raised with (show, message); PopupScript shows or hides the no-internet popup.
    public static BoolEvent NoInternetEvent = new BoolEvent();

    public static UnityEvent VideoForFDUnlockEvent = new UnityEvent();
}
