/*
 * Exposes named haptic triggers that each pass a fixed effect number to one private playback
 * method. The fish-rain trigger also schedules a delayed stop, but only when the device reports
 * vibration support and the saved player setting has vibration enabled.
 */
using UnityEngine;

public class HapticEffects : Singleton<HapticEffects> {
    private SaveDataContainer sdc;
	
	void Awake() {
        // The save data is cached here, so StopEffect depends on Awake having already run.
        sdc = Singleton<UserProfile>.SharedInstance().GetSaveData();
    }
	
	public void PlayButtonPressed(){
        PlayBuiltinEffect(4);
	}
	
	public void PlayImpact(){
        PlayBuiltinEffect(77);
	}
	
	public void PlayStartZone(){
        PlayBuiltinEffect(53);
	}
	
	public void PlayBoatSinking() {
        PlayBuiltinEffect(90);
    }
	
	public void PlayFishRain(float duration) {
        PlayBuiltinEffect(83);
        StopEffect(duration);
    }

	public void PlayNuke() {
		PlayBuiltinEffect(76);
	}
	
	private void PlayBuiltinEffect(int effect) {
    }
	
	private void StopEffect(float waitTime) {
		if(galrerel.Framework.IsVibraSupported() && sdc.playerSaveData.vibrationEnabled) {
			StartCoroutine(StopBuildinEffect(waitTime));
		}
	}
	
	private System.Collections.IEnumerator StopBuildinEffect(float waitTime) {
        yield return new WaitForSeconds(waitTime);
	}
}
