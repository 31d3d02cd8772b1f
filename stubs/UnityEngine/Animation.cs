// Stand-in for the game engine's animation and audio types and editor attributes (UnityEngine): nothing plays here;
// the animator holds the state last played, the audio source whether it plays, and AnimationCurve evaluates for real
// (linear between keys).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int nameHash { get; internal set; }
	}

	/// <summary>
	/// Holds the state last played on the base layer (layer 0, whose states are named "Base.x"; states of the other
	/// layers leave it be); parameters and layer weights are taken and dropped; no animation runs.
	/// </summary>
	public class Animator : Behaviour
	{
		int state;

		/// <summary>A stable hash of the name (FNV-1a), the same on every run.</summary>
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) { h ^= c; h *= 16777619; }
			return (int)h;
		}
		public void Play(string stateName)
		{
			if (!stateName.Contains('.') || stateName.StartsWith("Base.")) state = StringToHash(stateName);
		}
		public void CrossFade(string stateName, float transitionDuration) => Play(stateName);
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { nameHash = layerIndex == 0 ? state : 0 };
		public void SetBool(string name, bool value) { }
		public void SetFloat(string name, float value) { }
		public void SetTrigger(string name) { }
		public void ResetTrigger(string name) { }
		public void SetLayerWeight(int layerIndex, float weight) { }
	}

	/// <summary>Keys sorted by time; Evaluate interpolates linearly and holds the end values outside them (0 without keys).</summary>
	public class AnimationCurve
	{
		readonly List<KeyValuePair<float, float>> keys = new List<KeyValuePair<float, float>>();

		public int AddKey(float time, float value)
		{
			int i = 0;
			while (i < keys.Count && keys[i].Key < time) i++;
			if (i < keys.Count && keys[i].Key == time) return -1;
			keys.Insert(i, new KeyValuePair<float, float>(time, value));
			return i;
		}

		public float Evaluate(float time)
		{
			if (keys.Count == 0) return 0f;
			if (time <= keys[0].Key) return keys[0].Value;
			for (int i = 1; i < keys.Count; i++)
				if (time <= keys[i].Key)
				{
					var a = keys[i - 1]; var b = keys[i];
					return a.Value + (b.Value - a.Value) * (time - a.Key) / (b.Key - a.Key);
				}
			return keys[keys.Count - 1].Value;
		}
	}

	/// <summary>Silent: Play marks it playing until Stop.</summary>
	public class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void PlayDelayed(float delay) => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
