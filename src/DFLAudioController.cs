/*
 * Loads this level's music and ambience clips from Resources into MasterAudio playlists in Awake,
 * then plays clips by name on four playlist controllers that are identified by string as gameplay
 * methods are called. The methods share no state beyond the clip-name fields, so the code enforces
 * no call order. The intro method also reads the running level's preset to choose rain, thunder
 * rain, and day or night ambience.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class DFLAudioController : MonoBehaviour
{
	//Playlists
	const string PLAYLIST_MUSIC = "LevelMusicPlaylist";
	const string PLAYLIST_ATMO = "LevelAtmoPlaylist";
	const string PLAYLIST_WEATHER = "LevelWeatherPlaylist";
	const string PLAYLIST_WATER = "LevelWaterPlaylist";
	//The PlaylistController Prefabs
	string playlistControllerMusic = "LEVEL_PlaylistControllerMusic";
	string playlistControllerAtmo = "LEVEL_PlaylistControllerAtmo";
	string playlistControllerWater = "LEVEL_PlaylistControllerWater";
	string playlistControllerWeather = "LEVEL_PlaylistControllerWeather";

	//Sounds
	public string musicLevelIntro = "JINGLE_Start_Canyon";
	public string jingleLevelOutro = "JINGLE_Results_Canyon";
	public string musicFishingZone = "DFL_Canyon_slow_minus16db";
	public string musicBeetweenFishingZones = "DFL_Canyon_fast_minus16db";
	public string atmoScenarioLoop = "SFX_Jungle_Atmo_LOOP";
	public string atmoScenarioLoopNight = "SFX_Jungle_Atmo_LOOP";
	public string musicDuringResultScene = "DFL_music_result_scene";

	/// <summary>
	/// Every clip later played through the music and atmo controllers is added here; the water and
	/// weather clips played later are not added in Awake.
	/// </summary>
	void Awake ()
	{
		//Register music for playlists
		AddPlaylistSong (PLAYLIST_MUSIC, musicLevelIntro);
		AddPlaylistSong (PLAYLIST_MUSIC, musicBeetweenFishingZones);
		AddPlaylistSong (PLAYLIST_MUSIC, musicFishingZone);
		AddPlaylistSong (PLAYLIST_ATMO, musicDuringResultScene);
		AddPlaylistSong (PLAYLIST_ATMO, atmoScenarioLoop);
		AddPlaylistSong (PLAYLIST_ATMO, atmoScenarioLoopNight);
	}


	private void AddPlaylistSong(string playlistName, string audiofileName)
	{
		// A clip field cleared to empty is skipped. Resources.Load returns null for a missing
		// file, and that null clip is still passed on.
		if (audiofileName == string.Empty)
			return;
		string path = "Audio/PlaylistClips/";	//ResourcesFolderName/SubfolderName
		AudioClip audioClip = (AudioClip) Resources.Load(path + audiofileName, typeof(AudioClip));
		SaveDataContainer saveData = UserProfile.SharedInstance().GetSaveData();
		bool justAddedM = true;
		if(audiofileName == musicLevelIntro)
			justAddedM=false;
		// Bundle volume is the player's saved music volume, read once per clip when it is
		// registered, so later changes to that setting do not reach it through this method.
		MasterAudio.AddSongToPlaylist(playlistName, audioClip, justAddedM, 1.0f, saveData.playerSaveData.musicVolume); //playlistName, clip, justAdded, volume, bundlevolume
	}

	//---------Intro---------
	public void OnLevelIntroStart()
	{
		MasterAudio.TriggerPlaylistClip(playlistControllerMusic, musicLevelIntro);   
		MasterAudio.TriggerPlaylistClip(playlistControllerWater, "Stream_slowest");
		LevelManager levelManger = LevelManager.SharedInstance();
		LevelPreset levelPreset = levelManger.GetCurrentPreset (levelManger.GetRunningLevel());
		// Any precipitation type other than NONE starts a weather loop, and the thunder flag picks
		// the thunder rain loop over plain rain. With NONE, no weather clip is triggered.
		if(levelPreset.precipitation != LevelPreset.PrecipitationType.NONE)
		{
			if(levelPreset.thunder == false)
			{
				StartRainLoop();
			}
			else
			{
				StartThunderRainLoop();
			}
		}
		// Only DAY selects the day loop; every other DayTime value falls through to the night
		// loop.
		if(levelPreset.dayTime == LevelPreset.DayTime.DAY)
		{
			MasterAudio.TriggerPlaylistClip(playlistControllerAtmo, atmoScenarioLoop); 
		}
		else
		{
			MasterAudio.TriggerPlaylistClip(playlistControllerAtmo, atmoScenarioLoopNight);
		}
	}

	public void OnLevelStart()
	{
		MasterAudio.TriggerPlaylistClip(playlistControllerMusic, musicBeetweenFishingZones);
	}

	public void OnEnterFishingZone()
	{
		MasterAudio.TriggerPlaylistClip(playlistControllerMusic, musicFishingZone);
	}
	
	public void OnLeaveFishingZone()
	{
		MasterAudio.TriggerPlaylistClip(playlistControllerMusic, musicBeetweenFishingZones);
	}
	
	public void OnLevelFinished(bool playerReachedFinish)
	{
		if(playerReachedFinish)
		{
			// Reaching the finish plays the outro jingle as a named variation of the level-solved
			// group, following the main camera. A failed run triggers nothing here.
			MasterAudio.PlaySound3DFollowTransform ("GroupLevelSolvedSFX", Camera.main.transform,1.0f, null, 0,  jingleLevelOutro);
		}
	}

	public void OnResultScene()
	{
		// The result music was registered in the atmo playlist, so it plays through the atmo
		// controller and leaves the music controller unchanged.
		MasterAudio.TriggerPlaylistClip(playlistControllerAtmo, musicDuringResultScene);
	}

	//----------Misc------------
	public void StopAllPlaylists()
	{
		// Stops every live PlaylistController instance, not only the four controllers named by
		// this class.
		for(int i = 0;i<PlaylistController.Instances.Count;i++)
		{
			PlaylistController.Instances[i].StopPlaylist(); 
		}
	}

	private void StartRainLoop()
	{
		MasterAudio.TriggerPlaylistClip(playlistControllerWeather, "SFX_Rain_LOOP");  
	}

	private void StartThunderRainLoop()
	{
		MasterAudio.TriggerPlaylistClip(playlistControllerWeather, "Weather_RainThunder_loop");   
	}
} // Class DFLAudioController END
