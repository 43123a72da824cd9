/*
 * Declares the contract for objects that register for named custom events, report which event
 * names they subscribe to, and receive an event together with the point where it started.
 */
using UnityEngine;
public interface ICustomEventReceiver
{
    void CheckForIllegalCustomEvents();
    void ReceiveEvent(string customEventName, Vector3 originPoint);
    bool SubscribesToEvent(string customEventName);
    void RegisterReceiver();
    void UnregisterReceiver();
}
