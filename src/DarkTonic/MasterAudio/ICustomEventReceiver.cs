using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{	
	/// <summary>
	/// Contract for objects that take Master Audio Custom Events. RegisterReceiver and
	/// UnregisterReceiver should pair, since removal is tied to the group being disabled.
	/// ReceiveEvent gets the event name and the point it came from.
	/// </summary>
	public interface ICustomEventReceiver
	{
        /// <summary>
        /// This method is for internal Master Audio use only. Validates the Custom Events selected on this sound.
        /// </summary>
        void CheckForIllegalCustomEvents();
        /// <summary>
        /// This method is for internal Master Audio use only. Called when Custom Event received.
        /// </summary>
        /// <param name="customEventName"></param>
        /// <param name="originPoint"></param>
        void ReceiveEvent(string customEventName, Vector3 originPoint);
        /// <summary>
        /// This method is for internal Master Audio use only. Checks whether this group is subscribed to a Custom Event
        /// </summary>
        /// <param name="customEventName"></param>
        /// <returns></returns>
        bool SubscribesToEvent(string customEventName);
        /// <summary>
        /// This method is for internal Master Audio use only. Registers the group with a Custom Event.
        /// </summary>
        void RegisterReceiver();
        /// <summary>
        /// This method is for internal Master Audio use only. Removes group from a Custom Event when disabled
        /// </summary>
        void UnregisterReceiver();
        /// <summary>
        /// Used by Master Audio Inspector only.
        /// </summary>
        /// <returns></returns>
        IList<AudioEventGroup> GetAllEvents();
    }
}
