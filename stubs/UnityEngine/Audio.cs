// Stand-in for Unity's audio (AudioClip, AudioSource, UnityEngine.Audio's mixer): state only, no sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		float v = 1;
		public AudioClip clip;
		public float volume { get { return v; } set { v = Math.Clamp(value, 0, 1); } }
		public float pitch = 1, minDistance = 1, maxDistance = 500;
		public AudioRolloffMode rolloffMode;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = !(clip is null); }
		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }

	public class AudioMixer : Object
	{
		public Dictionary<string, float> floats = new Dictionary<string, float>();
		/// <summary>
		/// Always true here; Unity returns false when the mixer exposes no parameter of that name.
		/// </summary>
		public bool SetFloat(string name, float value) { floats[name] = value; return true; }
	}
}
