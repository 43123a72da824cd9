/*
 * Applies the saved music and SFX volumes from the user profile when the component starts.
 */
using UnityEngine;

public class VolumeInitialization : MonoBehaviour {

	void Start ()
	{
		UserProfile profile = Singleton<UserProfile>.SharedInstance();
		profile.SetMusicVolume(profile.GetSaveData().playerSaveData.musicVolume);
		profile.SetSFXVolume(profile.GetSaveData().playerSaveData.sfxVolume, false);
	}
}
