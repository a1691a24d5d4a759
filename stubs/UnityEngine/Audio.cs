// Stand-in for the Unity engine's audio: sources keep what plays; nothing is heard.
using System;
using System.IO;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public int samples, channels = 1;
		// a clip loaded from a file: its length from the file's size (a WAV's data rate when it is one)
		internal static AudioClip fromFile(string file)
		{
			long size = new FileInfo(file).Length;
			// The length comes from the file's size, not its header, and is at least one second.
			float seconds = Math.Max(1f, size / 176400f);
			return new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = seconds, samples = (int)(seconds * 44100), data = pcm16(File.ReadAllBytes(file)) };
		}
		// the samples of a 16-bit PCM WAV's data chunk (none for another format: silence)
		[NonSerialized] float[] data = new float[0];
		static float[] pcm16(byte[] b)
		{
			for (int at = 12; b.Length >= 12 && b[0] == 'R' && at + 8 <= b.Length; at += 8 + BitConverter.ToInt32(b, at + 4))
				if (b[at] == 'd' && b[at + 1] == 'a' && b[at + 2] == 't' && b[at + 3] == 'a')
				{
					float[] f = new float[Math.Min(BitConverter.ToInt32(b, at + 4), b.Length - at - 8) / 2];
					for (int i = 0; i < f.Length; i++) f[i] = BitConverter.ToInt16(b, at + 8 + 2 * i) / 32768f;
					return f;
				}
			return new float[0];
		}
		// the clip's samples from offsetSamples on; past its data the clip is silent
		public bool GetData(float[] output, int offsetSamples)
		{
			Array.Clear(output, 0, output.Length);
			if (offsetSamples < data.Length) Array.Copy(data, offsetSamples, output, 0, Math.Min(output.Length, data.Length - offsetSamples));
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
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
			set { if (startedAt >= 0f) startedAt = Time.time - value; else cuedAt = value; }
		}
		// a time set before Play is where Play starts
		[NonSerialized] float cuedAt;
		public void Play() { startedAt = Time.time - cuedAt; cuedAt = 0f; paused = false; }
		/// <summary>
		/// The delay is ignored; in Unity it postpones the start.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { startedAt = -1f; paused = false; }
		public void Pause() { if (startedAt >= 0f) { pausedAt = time; paused = true; } }
	}

}
