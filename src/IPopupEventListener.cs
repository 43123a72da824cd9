/// <summary>
/// Receives a popup together with the PopupEventState it reports.
/// </summary>
public interface IPopupEventListener
{
	void OnPopupEvent(PopupBase popup, PopupEventState state);
}
