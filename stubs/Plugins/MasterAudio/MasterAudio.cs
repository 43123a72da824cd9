// Stand-in for the MasterAudio plug-in (headless): no audio device. Bus, group and playlist volumes are kept and
// read back, fades set their target at once, a played sound takes a variation object under its group and finishes
// at once unless its length is known. With no MasterAudio object in the scene, the first call makes one
// (named "MasterAudio", kept across level loads). Stand-in only: GetBusVolume, GetGroupVolume, SetVariationLength.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio : MonoBehaviour
	{
		[Serializable]
		public class Playlist
		{
			public string playlistName;
			public List<AudioClip> songs = new List<AudioClip>();
		}

		public List<Playlist> musicPlaylists = new List<Playlist>();

		static MasterAudio instance;
		float playlistMasterVolume = 1f;
		bool paused;
		readonly Dictionary<string, float> busVolumes = new Dictionary<string, float>();
		readonly Dictionary<string, float> groupVolumes = new Dictionary<string, float>();
		readonly Dictionary<string, float> variationLengths = new Dictionary<string, float>();

		void Awake()
		{
			instance = this;
		}

		static MasterAudio Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<MasterAudio>();
					if (instance == null)
					{
						GameObject go = new GameObject("MasterAudio");
						DontDestroyOnLoad(go);
						instance = go.AddComponent<MasterAudio>();
					}
				}
				return instance;
			}
		}

		internal static bool IsPaused { get { return instance != null && instance.paused; } }

		public static float PlaylistMasterVolume
		{
			get { return Instance.playlistMasterVolume; }
			set { Instance.playlistMasterVolume = value; }
		}

		/// <summary>
		/// The volume percentage and pitch are ignored here, unlike MasterAudio, which applies them
		/// to the variation it plays. Only the delay and the variation name reach Play.
		/// </summary>
		public static PlaySoundResult PlaySound3DAtVector3(string sType, Vector3 sourcePosition, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
		{
			return Play(sType, sourcePosition, delaySoundTime, variationName);
		}

		public static PlaySoundResult PlaySound3DFollowTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
		{
			// The position is read once, unlike MasterAudio, where the sound keeps following the
			// transform while it plays.
			return Play(sType, sourceTrans.position, delaySoundTime, variationName);
		}

		static PlaySoundResult Play(string sType, Vector3 position, float delay, string variationName)
		{
			string name = string.IsNullOrEmpty(variationName) ? sType : variationName;
			Transform t = Child(Child(Instance.transform, sType), name);
			if (t.GetComponent<AudioSource>() == null)
				t.gameObject.AddComponent<AudioSource>();
			SoundGroupVariation variation = t.GetComponent<SoundGroupVariation>();
			if (variation == null)
				variation = t.gameObject.AddComponent<SoundGroupVariation>();
			t.position = position;
			variation.Play(delay, GetVariationLength(sType, name));
			return new PlaySoundResult { ActingVariation = variation };
		}

		static Transform Child(Transform parent, string name)
		{
			Transform t = parent.Find(name);
			if (t == null)
			{
				t = new GameObject(name).transform;
				t.SetParent(parent);
			}
			return t;
		}

		static void StopGroup(Transform group)
		{
			for (int i = 0; i < group.childCount; i++)
			{
				SoundGroupVariation variation = group.GetChild(i).GetComponent<SoundGroupVariation>();
				if (variation != null)
					variation.Stop();
			}
		}

		public static void StopAllOfSound(string sType)
		{
			Transform group = Instance.transform.Find(sType);
			if (group != null)
				StopGroup(group);
		}

		public static void StopMixer()
		{
			Transform root = Instance.transform;
			for (int i = 0; i < root.childCount; i++)
				StopGroup(root.GetChild(i));
		}

		public static void PauseEverything()
		{
			Instance.paused = true;
		}

		public static void UnpauseEverything()
		{
			Instance.paused = false;
		}

		public static float GetVariationLength(string sType, string variationName)
		{
			float length;
			return Instance.variationLengths.TryGetValue(sType + "/" + variationName, out length) ? length : 0f;
		}

		public static void SetVariationLength(string sType, string variationName, float seconds)
		{
			Instance.variationLengths[sType + "/" + variationName] = seconds;
		}

		public static void SetBusVolumeByName(string busName, float newVolume)
		{
			Instance.busVolumes[busName] = newVolume;
		}

		public static void FadeBusToVolume(string busName, float newVolume, float fadeTime, Action completionCallback)
		{
			SetBusVolumeByName(busName, newVolume);
			if (completionCallback != null)
				completionCallback();
		}

		public static float GetBusVolume(string busName)
		{
			float volume;
			return Instance.busVolumes.TryGetValue(busName, out volume) ? volume : 1f;
		}

		public static void SetGroupVolume(string sType, float volumeLevel)
		{
			Instance.groupVolumes[sType] = volumeLevel;
		}

		public static float GetGroupVolume(string sType)
		{
			float volume;
			return Instance.groupVolumes.TryGetValue(sType, out volume) ? volume : 1f;
		}

		public static void AddSongToPlaylist(string playlistName, AudioClip song, bool justAdded, float volume, float bundleVolume)
		{
			List<Playlist> playlists = Instance.musicPlaylists;
			Playlist playlist = playlists.Find(p => p.playlistName == playlistName);
			if (playlist == null)
				playlists.Add(playlist = new Playlist { playlistName = playlistName });
			playlist.songs.Add(song);
		}

		public static void TriggerPlaylistClip(string playlistControllerName, string clipName)
		{
			PlaylistController controller = PlaylistController.Instances.Find(p => p.name == playlistControllerName);
			if (controller == null)
				controller = new GameObject(playlistControllerName).AddComponent<PlaylistController>();
			controller.CurrentClipName = clipName;
		}

		public static void FadeAllPlaylistsToVolume(float targetVolume, float fadeTime)
		{
			foreach (PlaylistController controller in PlaylistController.Instances)
				controller.PlaylistVolume = targetVolume;
		}

		public static void StopAllPlaylists()
		{
			foreach (PlaylistController controller in PlaylistController.Instances)
				controller.StopPlaylist();
		}
	}
}
