// Stand-in for the publisher SDK (headless): analytics. Views and events are written to the log.
using miberen;

namespace galrerel
{
	public class AnalyticsManager : AbstractManager<AnalyticsManager, AnalyticsConnector, object>
	{
		public void EnterView(string view, string moduleIdentifier)
		{
			UnityEngine.Debug.Log("Analytics [" + moduleIdentifier + "] view: " + view);
		}

		public void LogEventWithParameters(string category, string eventName, string value, string moduleIdentifier = null)
		{
			UnityEngine.Debug.Log("Analytics [" + moduleIdentifier + "] event: " + category + " / " + eventName + " = " + value);
		}
	}
}
