// Stand-in for the MasterAudio plug-in (headless): a playlist controller keeps the clip it was told to play and its
// volume; nothing is heard. Stand-in only: CurrentClipName (null when stopped), PlaylistVolume.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class PlaylistController : MonoBehaviour
	{
		static readonly List<PlaylistController> instances = new List<PlaylistController>();

		public string CurrentClipName;
		public float PlaylistVolume = 1f;

		public static List<PlaylistController> Instances
		{
			get
			{
				instances.RemoveAll(p => p == null);
				return instances;
			}
		}

		void Awake()
		{
			instances.Add(this);
		}

		void OnDestroy()
		{
			instances.Remove(this);
		}

		public void StopPlaylist()
		{
			CurrentClipName = null;
		}
	}
}
