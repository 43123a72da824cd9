// Stand-in for the publisher SDK (headless): expansion files. None are needed off the device, so they are available.
using miberen;

namespace galrerel
{
	public class ExpansionFileManager : AbstractManager<ExpansionFileManager, ExpansionFileConnector, ExpansionFileManager.Delegate>
	{
		public interface Delegate
		{
			void OnExpansionFileAvailable(string moduleIdentifier);
		}

		public void CheckForExpansionFiles(string moduleIdentifier)
		{
			Answer(moduleIdentifier, (d, m) => d.OnExpansionFileAvailable(m));
		}
	}
}
