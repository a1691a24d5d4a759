// Stand-in for the Unity engine's audio: sources keep what plays; nothing is heard.
using System;
using System.IO;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public int samples, channels = 1, frequency = 44100;
		// a clip loaded from a file: its length from the file's size (a WAV's data rate when it is one)
		internal static AudioClip fromFile(string file)
		{
			long size = new FileInfo(file).Length;
			float seconds = Math.Max(1f, size / 176400f);
			return new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = seconds, samples = (int)(seconds * 44100) };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, panLevel, pan;
		public bool loop, mute, playOnAwake = true, ignoreListenerVolume;
		public int priority = 128;
		[NonSerialized] float startedAt = -1f;
		[NonSerialized] bool paused;
		[NonSerialized] float pausedAt;
		// playing from Play until the clip's length has passed (for ever when looping)
		public bool isPlaying
		{
			get
			{
				if (startedAt < 0f || paused || clip == null) return false;
				return loop || Time.time - startedAt < clip.length / Math.Max(0.01f, Math.Abs(pitch));
			}
		}
		public float time
		{
			get { return startedAt < 0f || clip == null ? 0f : paused ? pausedAt : (Time.time - startedAt) % Math.Max(clip.length, 0.001f); }
			set { if (startedAt >= 0f) startedAt = Time.time - value; }
		}
		public void Play() { startedAt = Time.time; paused = false; }
		public void Play(ulong delay) { Play(); }
		public void PlayOneShot(AudioClip c) { if (c != null) { lastOneShot = c; } }
		public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
		public AudioClip lastOneShot;
		public void Stop() { startedAt = -1f; paused = false; }
		public void Pause() { if (startedAt >= 0f) { pausedAt = time; paused = true; } }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
