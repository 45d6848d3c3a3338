// Stand-in for the Unity engine's legacy particles: ParticleEmitter, Particle, ParticleAnimator and
// ParticleRenderer, written from the game's calls. Nothing is drawn; while emit is on the emitter
// gives off particles at its emission rate (from its position, with its velocities, energy and
// size); they move, age with game time and die when their energy runs out.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float energy;
		public float startEnergy;
		public float size;
	}

	public class ParticleEmitter : Component
	{
		const int MaxParticles = 1000;
		static readonly System.Random rng = new System.Random(12345);

		bool enabledFlag = true;
		bool emitFlag = true;
		float minEnergyValue = 3f, maxEnergyValue = 3f;
		float minSizeValue = 0.1f, maxSizeValue = 0.1f;
		float minEmissionValue = 50f, maxEmissionValue = 50f;
		Vector3 localVelocityValue = Vector3.zero;
		Vector3 rndVelocityValue = Vector3.zero;

		Particle[] alive = new Particle[0];   // replaced, never changed in place (clones may share it)
		double syncedAt = Time.now;   // game time of the last update
		double toEmit;
		int syncOwner;   // instance id the timing belongs to (a clone starts afresh)

		public ParticleEmitter()
		{
			syncOwner = GetInstanceID();
		}

		public bool emit { get { return emitFlag; } set { Sync(); emitFlag = value; } }
		public float minEnergy { get { return minEnergyValue; } set { Sync(); minEnergyValue = value; } }
		public float maxEnergy { get { return maxEnergyValue; } set { Sync(); maxEnergyValue = value; } }
		public float minSize { get { return minSizeValue; } set { Sync(); minSizeValue = value; } }
		public float maxSize { get { return maxSizeValue; } set { Sync(); maxSizeValue = value; } }
		public float minEmission { get { return minEmissionValue; } set { Sync(); minEmissionValue = value; } }
		public float maxEmission { get { return maxEmissionValue; } set { Sync(); maxEmissionValue = value; } }
		public Vector3 localVelocity { get { return localVelocityValue; } set { Sync(); localVelocityValue = value; } }
		public Vector3 rndVelocity { get { return rndVelocityValue; } set { Sync(); rndVelocityValue = value; } }

		/// <summary>A copy of the live particles.</summary>
		public Particle[] particles
		{
			get { Sync(); return (Particle[])alive.Clone(); }
		}

		// Ages, moves and emits particles up to the current game time.
		void Sync()
		{
			double now = Time.now;
			if (syncOwner != GetInstanceID() || now < syncedAt)
			{
				// A fresh copy from Instantiate (or time was reset): start from now with no particles.
				syncOwner = GetInstanceID();
				syncedAt = now;
				toEmit = 0.0;
				alive = new Particle[0];
				return;
			}
			double elapsed = now - syncedAt;
			float dt = (float)elapsed;
			syncedAt = now;
			if (dt <= 0f || !enabledFlag || gameObject == null || !gameObject.activeInHierarchy) return;

			ParticleAnimator animator = GetComponent<ParticleAnimator>();
			List<Particle> next = new List<Particle>(alive.Length);
			foreach (Particle p0 in alive)
			{
				Particle p = p0;
				p.energy -= dt;
				if (p.energy <= 0f) continue;
				if (animator)
				{
					p.velocity += animator.force * dt;
					p.size += p.size * animator.sizeGrow * dt;
				}
				p.position += p.velocity * dt;
				next.Add(p);
			}
			if (emitFlag)
			{
				toEmit += Between(minEmissionValue, maxEmissionValue) * elapsed;
				Transform t = transform;
				while (toEmit >= 1.0 - 1e-4 && next.Count < MaxParticles)
				{
					toEmit -= 1.0;
					Particle p = new Particle();
					p.position = t.position;
					p.velocity = t.TransformDirection(localVelocityValue) + new Vector3(
						(Between(0f, 1f) - 0.5f) * rndVelocityValue.x,
						(Between(0f, 1f) - 0.5f) * rndVelocityValue.y,
						(Between(0f, 1f) - 0.5f) * rndVelocityValue.z);
					p.energy = p.startEnergy = Between(minEnergyValue, maxEnergyValue);
					p.size = Between(minSizeValue, maxSizeValue);
					if (p.energy > 0f) next.Add(p);
				}
				if (toEmit >= 1.0) toEmit = 0.0;
			}
			alive = next.ToArray();
		}

		static float Between(float a, float b) { return a + (float)rng.NextDouble() * (b - a); }
	}

	public class ParticleAnimator : Component
	{
		Vector3 forceValue = Vector3.zero;
		float sizeGrowValue;

		/// <summary>World acceleration given to the particles.</summary>
		public Vector3 force { get { return forceValue; } set { forceValue = value; } }
		/// <summary>Relative growth of the particles' size per second.</summary>
		public float sizeGrow { get { return sizeGrowValue; } set { sizeGrowValue = value; } }
	}

	public class ParticleRenderer : Renderer
	{
		float lengthScaleValue = 2f;

		public float lengthScale { get { return lengthScaleValue; } set { lengthScaleValue = value; } }
	}
}
