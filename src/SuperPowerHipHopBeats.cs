/*
 * Drops boombox objects from the top of the screen at random X positions while the power runs.
 * Start builds a pool of impacts instances and parents them under one holder object, and each drop
 * takes one from that pool. Starting the power fades all music playlists out and plays a song;
 * when the song ends, the playlists fade back to the player's saved music volume. Setting
 * spawnBoombox drops one boombox on the next Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class SuperPowerHipHopBeats : SuperPower 
{
	public bool spawnBoombox;
	private HipHopBeatController boomboxController;
	private int boomboxCounter;
	private PlaySoundResult hipHopBeat;
	private List<HipHopBeatController> weaponList = new List<HipHopBeatController>();
	
	protected override void Awake ()
	{
		base.Awake ();
		
		weaponID = WeaponID._SUPER_POWER_HIP_HOP_BEAT;
	}

	protected override void Start ()
	{
		base.Start();
		GameObject parentHolder = new GameObject();
		parentHolder.name = WeaponID._SUPER_POWER_HIP_HOP_BEAT.ToString();
		
		for(int i = 0; i < impacts; i++ )
		{	
			GameObject go = (GameObject)Instantiate(fxSuperPowerObject);
			HipHopBeatController _boomboxController = go.GetComponent<HipHopBeatController>();
			_boomboxController.SetExplosionPrefab(explosionObject);
			_boomboxController.controller = this;
			
			go.SetActive(false);
			
			_boomboxController.transform.parent = parentHolder.transform;
			weaponList.Add(_boomboxController);
		}
	}
	
	
	protected override void  Update ()
	{
		base.Update();
		
		if(spawnBoombox)
		{
			CreateBoombox();
			spawnBoombox = false;
		}
		
	}
	
	public override void OnSuperPowerStarted()
	{
		impactCounter += (impacts);
		
		if(!isActive && impactCounter > 0)
		{
			isActive = true;
			StartCoroutine(StartBeatRain());
			base.OnSuperPowerStarted();

			// The music fades out only on a start while idle, together with one song and one
			// restore handler.
			MasterAudio.FadeAllPlaylistsToVolume(0f, 1f);
            hipHopBeat = MasterAudio.PlaySound3DAtVector3("GroupSuperpowerSFX", Camera.main.transform.position, 1f, null, 0f, "SFX_Hiphop_Superpower_Song");

			PlayerSaveData psd = UserProfile.SharedInstance().GetSaveData().playerSaveData;

			hipHopBeat.ActingVariation.SoundFinished += delegate() { MasterAudio.FadeAllPlaylistsToVolume(psd.musicVolume, 1f);};
		}
	}
	
	IEnumerator StartBeatRain()
	{
		while(impactCounter > 0)
		{	
			CreateBoombox();
			impactCounter--;
			yield return new WaitForSeconds(UnityEngine.Random.Range(superPowerDelayMin,superPowerDelayMax));	
		}
		
		yield return new WaitForSeconds(1f);
		if(GetSuperPowerIsActive)
		{
			// After a one-second pause, a power that is still active refills the counter with a
			// full set of impacts.
			impactCounter += impacts;
			StartCoroutine(StartBeatRain());
		}
	}
	
	void  CreateBoombox()
	{
		GameObject go = null;
		// Takes the first inactive pooled boombox and detaches it from the holder before placing
		// it at the camera top.
		for(int i = 0; i < weaponList.Count; i++)
		{
			if(!weaponList[i].gameObject.activeSelf)
			{
				weaponList[i].gameObject.SetActive(true);
				boomboxController = weaponList[i];
				break;
			}
		}
		
		if(boomboxController)
		{
			boomboxController.transform.parent = null;
			boomboxController.transform.position = new Vector3(CalculateTargetPoint(true),ScreenInfo.cameraTop,0);
		}
	}
}
