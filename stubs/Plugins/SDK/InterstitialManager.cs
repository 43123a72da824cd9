// Stand-in for the publisher SDK (headless): interstitial ads. There is no ad network, so none is ever ready,
// unless a test's own call (MakeAdAvailableForTest) gives a module an ad.
using System.Collections.Generic;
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

		/// <summary>The modules that a test gave an ad, with its reward (0: a plain interstitial), and those whose ad was received.</summary>
		readonly Dictionary<string, int> available = new Dictionary<string, int>();
		readonly HashSet<string> received = new HashSet<string>();

		public void RequestInterstitial(string moduleIdentifier)
		{
			int reward;
			if (!available.TryGetValue(moduleIdentifier, out reward))
			{
				Answer(moduleIdentifier, (d, m) => d.OnFailedToReceiveInterstitial(m, Error.NO_FILL));
				return;
			}
			received.Add(moduleIdentifier);
			if (reward > 0)
				Answer(moduleIdentifier, (d, m) => d.OnRewardedInterstitialReceived(m, reward));
			else
				Answer(moduleIdentifier, (d, m) => d.OnInterstitialReceived(m));
		}

		public bool IsInterstitialReady(string moduleIdentifier)
		{
			return received.Contains(moduleIdentifier);
		}

		/// <summary>A received ad is shown (logged) and finishes at once; with none received the request fails as one for an interstitial would.</summary>
		public void ShowInterstitial(string moduleIdentifier)
		{
			if (!received.Remove(moduleIdentifier))
			{
				Answer(moduleIdentifier, (d, m) => d.OnFailedToReceiveInterstitial(m, Error.NO_FILL));
				return;
			}
			int reward = available[moduleIdentifier];
			UnityEngine.Debug.Log("Interstitial [" + moduleIdentifier + "] shown");
			if (reward > 0)
				Answer(moduleIdentifier, (d, m) => d.OnRewardedInterstitialFinished(m, reward));
			else
				Answer(moduleIdentifier, (d, m) => d.OnInterstitialDismissed(m));
		}

		/// <summary>For tests only (nothing in the game or the host calls it): the module has an ad with this reward for every request.</summary>
		public void MakeAdAvailableForTest(string moduleIdentifier, int reward)
		{
			available[moduleIdentifier] = reward;
		}
	}
}
