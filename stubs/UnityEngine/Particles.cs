// Stand-in for the Unity engine (headless): ParticleSystem with the Unity 5.0-5.4 direct properties. Values are kept, Play/Stop set the state;
// a playing system emits emissionRate particles a second on game time (for its duration unless it loops), Emit adds particles at once, and
// GetParticles reports those younger than startLifetime at the system's position; there is no shape, speed or drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public float lifetime { get; set; }
		}

		readonly List<double> births = new List<double>();
		double playedAt, nextBirth;
		bool? playing;

		// Until played or stopped, a system with playOnAwake plays while its object is active.
		public bool isPlaying => playing ?? (playOnAwake && gameObject.activeInHierarchy);
		public bool isStopped => !isPlaying;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float startDelay { get; set; }
		public bool loop { get; set; } = true;
		public float duration { get; set; } = 5f;
		public int maxParticles { get; set; } = 1000;
		public bool playOnAwake { get; set; } = true;

		public void Play() => Play(true);
		public void Play(bool withChildren) { Age(); if (playing != true) playedAt = nextBirth = Time.current; playing = true; }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { Age(); playing = false; }
		public void Clear() => Clear(true);
		public void Clear(bool withChildren) => births.Clear();
		public void Emit(int count) { Age(); for (int i = 0; i < count && births.Count < maxParticles; i++) births.Add(Time.current); }
		public void Simulate(float t, bool withChildren, bool restart) { if (restart) births.Clear(); }

		public int GetParticles(Particle[] particles)
		{
			Age();
			int n = Math.Min(births.Count, particles.Length);
			for (int i = 0; i < n; i++) particles[i] = new Particle { position = transform.position, lifetime = (float)(startLifetime - (Time.current - births[i])) };
			return n;
		}

		// Adds what a played system emitted since the last call and drops the particles past their lifetime.
		void Age()
		{
			double now = Time.current;
			births.RemoveAll(b => now - b >= startLifetime);
			if (playing == true && enableEmission && emissionRate > 0f)
				for (double end = loop ? now : Math.Min(now, playedAt + duration); nextBirth <= end; nextBirth += 1.0 / emissionRate)
					if (now - nextBirth < startLifetime && births.Count < maxParticles) births.Add(nextBirth);
		}
	}
}
