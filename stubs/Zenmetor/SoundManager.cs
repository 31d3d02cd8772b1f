// Stands in for the maker's sound library (Zenmetor.SoundManager), silent: one effect object per
// name, and the pool objects the game looks up by name ("ZZZ_SoundManagerPools", with a child named
// after each effect holding its AudioSource).
using System.Collections.Generic;
using UnityEngine;

namespace Zenmetor.SoundManager
{
	public interface ISoundEffectInstance
	{
		void Play();
	}

	public interface ISoundEffect
	{
		void Play();
		void Play(Vector3 position);
		ISoundEffectInstance SpawnInstance();
	}

	public class SoundManager
	{
		const string PoolsName = "ZZZ_SoundManagerPools";

		public static SoundManager Instance { get; private set; }

		readonly Dictionary<string, ISoundEffect> effects = new Dictionary<string, ISoundEffect>();
		GameObject pools;

		public float VolumeMusic { get; set; }
		public float VolumeSounds { get; set; }

		public static void Init()
		{
			// Made again when its pools object is gone (the engine was reset).
			if (Instance == null || Instance.pools == null)
			{
				Instance = new SoundManager();
			}
		}

		SoundManager()
		{
			VolumeMusic = 1f;
			VolumeSounds = 1f;
			pools = new GameObject(PoolsName);
			Object.DontDestroyOnLoad(pools);
		}

		public ISoundEffect GetEffect(string name)
		{
			ISoundEffect effect;
			if (!effects.TryGetValue(name, out effect))
			{
				GameObject pool = new GameObject(name);
				pool.transform.parent = pools.transform;
				GameObject source = new GameObject(name + "Source");
				source.transform.parent = pool.transform;
				source.AddComponent<AudioSource>();
				effect = new SoundEffect();
				effects[name] = effect;
			}
			return effect;
		}

		class SoundEffect : ISoundEffect, ISoundEffectInstance
		{
			public void Play()
			{
			}

			public void Play(Vector3 position)
			{
			}

			public ISoundEffectInstance SpawnInstance()
			{
				return new SoundEffect();
			}
		}
	}
}
