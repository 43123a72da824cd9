// Stand-in for the publisher SDK (headless): banner ads. There is no ad network, so no ad is ever received.
using miberen;
using UnityEngine;

namespace galrerel
{
	public class AdManager : AbstractManager<AdManager, AdConnector, AdManager.Delegate>
	{
		public enum Error { NO_FILL }

		public interface Delegate
		{
			void OnAdReceived(string moduleIdentifier);
			void OnAdFailed(string moduleIdentifier, Error errorCode);
			void OnPresentAd(string moduleIdentifier);
			void OnAdDismissed(string moduleIdentifier);
			void OnLeaveApplication(string moduleIdentifier);
			void OnRemoveAdButtonPressed(string moduleIdentifier);
		}

		public void RequestAd(string moduleIdentifier)
		{
			Answer(moduleIdentifier, (d, m) => d.OnAdFailed(m, Error.NO_FILL));
		}

		public void SetAdVisibility(bool visible, string moduleIdentifier)
		{
		}

		/// <summary>No banner is shown, so it takes no room.</summary>
		public Vector2 GetAdDimension(string moduleIdentifier)
		{
			return Vector2.zero;
		}

		public void StartRemoveAdButtonAnimation(string moduleIdentifier)
		{
		}

		public void StopRemoveAdButtonAnimation(bool hide, string moduleIdentifier)
		{
		}
	}
}
