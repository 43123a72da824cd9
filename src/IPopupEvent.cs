/// <summary>
/// Callback contract for reacting to a popup's event state.
/// </summary>
public interface IPopupEvent
{
    void OnPopupEvent(PopupBase popup, PopupEventState state);
}
