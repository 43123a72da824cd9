// Stand-in for the Unity engine (headless): ParticleSystem with the Unity 5.0-5.4 direct properties. Values are kept, Play/Stop set the state,
// Emit adds to a particle count that GetParticles reports; nothing is simulated.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public float lifetime { get; set; }
		}

		int count;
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
		public void Play(bool withChildren) => playing = true;
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) => playing = false;
		public void Clear() => Clear(true);
		public void Clear(bool withChildren) => count = 0;
		public void Emit(int count) => this.count = Math.Min(maxParticles, this.count + Math.Max(0, count));
		public void Simulate(float t, bool withChildren, bool restart) { if (restart) count = 0; }

		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(count, particles.Length);
			for (int i = 0; i < n; i++) particles[i] = new Particle { position = transform.position, lifetime = startLifetime };
			return n;
		}
	}
}
