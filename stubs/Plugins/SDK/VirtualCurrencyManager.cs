// Stand-in for the publisher SDK (headless): offer walls. There are no offers, so no currency is ever earned.
using miberen;

namespace galrerel
{
	public class VirtualCurrencyManager : AbstractManager<VirtualCurrencyManager, VirtualCurrencyConnector, VirtualCurrencyManager.Delegate>
	{
		public interface Delegate
		{
			void OnCurrencyUpdate(string moduleIdentifier, int deltaCoins);
			void OnOfferwallClosed(string moduleIdentifier);
		}

		public void RequestCurrencyUpdate(string moduleIdentifier)
		{
			Answer(moduleIdentifier, (d, m) => d.OnCurrencyUpdate(m, 0));
		}

		/// <summary>No offer wall shows; it is closed at once.</summary>
		public void RequestOffers(string moduleIdentifier)
		{
			Answer(moduleIdentifier, (d, m) => d.OnOfferwallClosed(m));
		}
	}
}
