/*
 * Starts a 3D MasterAudio sound at this object's position once the camera center comes within half
 * of activationAreaRadius horizontally. If endSound is set, it stops the sound when the camera
 * leaves that range or after StopSoundNow. StopSoundNow also prevents any later restart.
 */
using UnityEngine;


/// <summary>
///  Handels activation of a ambient sound when the
///  player has scrolled enough to "see" the splash screen, waterfall, etc.
/// </summary>

using DarkTonic.MasterAudio;

public class InSightAudioController : MonoBehaviour {

	public string audioGroupName = "GroupAtmoLoopsSFX";
	public string audioName = "LOOP_Atmo_Waterfall_1";
	public bool endSound = false;
	public float activationAreaRadius = 20f;
	public bool interactiveMute = false;

	private bool audioPlaying = false;
	private bool audioInteractivelyStopped = false;
	private PlaySoundResult audioSoundResult;
	
	// Update is called once per frame
	void Update () {
		float offset = this.transform.position.x - ScreenInfo.cameraCenter.x;

		// With the default radius of 20, the sound starts when the camera center is within 10
		// units on X.
		if (Mathf.Abs(offset) <= activationAreaRadius/2 && audioInteractivelyStopped == false && audioPlaying == false)
		{
			if(this.audioGroupName != string.Empty && this.audioGroupName != null
				&& this.audioName != string.Empty && this.audioName != null){

				audioSoundResult =
					MasterAudio.PlaySound3DAtVector3(this.audioGroupName, this.transform.position, 1, null, 0, this.audioName);
			}
			
			
			// The flag is set even when a name is empty, so playback is not retried every frame.
			audioPlaying = true;
		}

		if(this.endSound == true){
			if(Mathf.Abs(offset) > activationAreaRadius/2 || audioInteractivelyStopped == true){
			
				if(audioPlaying == true){
					if(audioSoundResult != null)
						audioSoundResult.ActingVariation.Stop();
					audioPlaying = false;
				}
			
			}
		}


	}


	public void StopSoundNow(){
		audioInteractivelyStopped = true;
		endSound = true;
	}
}
