/*
 * Plays a MasterAudio sound, given by group and name, when an animation event calls
 * AnimationEventPlaySound, as long as both strings are non-empty.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class AnimationEventHandler : MonoBehaviour
{
	public string eventSoundGroup = string.Empty;

	public string eventSoundName = string.Empty;

	private Transform myTransform;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void AnimationEventPlaySound()
	{
		if (eventSoundGroup != string.Empty && eventSoundName != string.Empty)
		{
			// The sound is placed at the main camera's position, not at this object's.
			MasterAudio.PlaySound3DAtVector3(eventSoundGroup, Camera.main.transform.position, 1f, null, 0f, eventSoundName);
		}
	}
}
