/// <summary>
/// ACCEPT_CLICKED, DECLINE_CLICKED and INITIZIALIZATION_DONE, the states handed to
/// IPopupEventListener.OnPopupEvent.
/// </summary>
public enum PopupEventState
{
    ACCEPT_CLICKED,
    DECLINE_CLICKED,
    INITIZIALIZATION_DONE
}
