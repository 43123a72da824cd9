// Stand-in for the publisher SDK (headless): info and rate-me dialogs. The request is logged; no dialog shows.
using miberen;

namespace galrerel
{
	public class DialogManager : AbstractManager<DialogManager, DialogConnector, object>
	{
		public enum RequestType { DIALOG_REQUEST_TYPE_DEFAULT }

		public void RequestDialog(RequestType type, string moduleIdentifier)
		{
			UnityEngine.Debug.Log("Dialog [" + moduleIdentifier + "] requested: " + type);
		}
	}
}
