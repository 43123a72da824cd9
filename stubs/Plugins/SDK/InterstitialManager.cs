// Stand-in for the publisher SDK (headless): interstitial ads. There is no ad network, so none is ever ready.
using miberen;

namespace galrerel
{
	public class InterstitialManager : AbstractManager<InterstitialManager, InterstitialConnector, InterstitialManager.Delegate>
	{
		public enum Error { NO_FILL }

		public interface Delegate
		{
			void OnInterstitialReceived(string moduleIdentifier);
			void OnRewardedInterstitialReceived(string moduleIdentifier, int reward);
			void OnRewardedInterstitialFinished(string moduleIdentifier, int reward);
			void OnFailedToReceiveInterstitial(string moduleIdentifier, Error errorCode);
			void OnPresentInterstitial(string moduleIdentifier);
			void OnInterstitialDismissed(string moduleIdentifier);
			void OnLeaveApplication(string moduleIdentifier);
		}

		public void RequestInterstitial(string moduleIdentifier)
		{
			Answer(moduleIdentifier, (d, m) => d.OnFailedToReceiveInterstitial(m, Error.NO_FILL));
		}

		public bool IsInterstitialReady(string moduleIdentifier)
		{
			return false;
		}

		/// <summary>Nothing is ready to show: the request fails as one for an interstitial would.</summary>
		public void ShowInterstitial(string moduleIdentifier)
		{
			Answer(moduleIdentifier, (d, m) => d.OnFailedToReceiveInterstitial(m, Error.NO_FILL));
		}
	}
}
