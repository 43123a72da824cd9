// Stand-in for the MasterAudio plug-in (headless): one variation of a sound group. A play of unknown length (0)
// finishes at once: IsPlaying is false and SoundFinished is raised in the variation's next Update, so handlers added
// right after the play call still hear it. A known length runs on unscaled time and stands still while
// MasterAudio.PauseEverything holds; a looping AudioSource keeps it playing until Stop.
using System;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class SoundGroupVariation : MonoBehaviour
	{
		public event Action SoundFinished;

		float length, remaining, lastTime;
		bool finishPending;

		public bool IsPlaying { get { return finishPending && remaining > 0f; } }

		internal void Play(float delay, float clipLength)
		{
			length = clipLength;
			remaining = clipLength > 0f ? delay + clipLength : 0f;
			lastTime = Time.realtimeSinceStartup;
			finishPending = true;
		}

		void Update()
		{
			float now = Time.realtimeSinceStartup;
			if (!MasterAudio.IsPaused)
				remaining -= now - lastTime;
			lastTime = now;
			if (finishPending && remaining <= 0f)
			{
				if (length > 0f && GetComponent<AudioSource>().loop)
					remaining += length;
				else
					Finish();
			}
		}

		void Finish()
		{
			finishPending = false;
			remaining = 0f;
			Action finished = SoundFinished;
			SoundFinished = null;
			if (finished != null)
				finished();
		}

		public void Stop(bool stopEndDetection = false)
		{
			if (stopEndDetection)
				SoundFinished = null;
			Finish();
		}

		public void FadeOutNow(float fadeTime = 0f)
		{
			Stop();
		}
	}
}
