// Stand-in for the publisher SDK (headless): the more-games screen. There is none, so play is pressed at once.
using miberen;

namespace galrerel
{
	public class MoreGamesManager : AbstractManager<MoreGamesManager, MoreGamesConnector, MoreGamesManager.Delegate>
	{
		public interface Delegate
		{
			void OnPlayButtonClicked(string moduleIdentifier);
		}

		public void DisplayMoreGames(string moduleIdentifier)
		{
			Answer(moduleIdentifier, (d, m) => d.OnPlayButtonClicked(m));
		}
	}
}
