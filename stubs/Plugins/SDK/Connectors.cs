// Stand-in for the publisher SDK (headless): the connectors, here the modules a manager creates, holding their settings.
using System.Collections.Generic;
using galrerel;

namespace miberen
{
	public class Connector
	{
		public string Backend;
		public Platform Platform;
		public readonly Dictionary<string, string> BackendData = new Dictionary<string, string>();
	}

	public class AdConnector : Connector { }
	public class AnalyticsConnector : Connector { }
	public class BillingConnector : Connector
	{
		/// <summary>Product ids the game asked to buy, besides those configured.</summary>
		public readonly List<string> RequestedItems = new List<string>();
	}
	public class DialogConnector : Connector { }
	public class ExpansionFileConnector : Connector { }
	public class InterstitialConnector : Connector { }
	public class MoreGamesConnector : Connector { }
	public class SocialGamingConnector : Connector { }
	public class VirtualCurrencyConnector : Connector { }
}
