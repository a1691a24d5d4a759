// Stand-in for the Unity engine: legacy Animation, the device queries, the movie player and the
// social platform (Game Center), which never signs in.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object { public float length = 1f; }

	// legacy animation: keeps its clips and which one plays; the clips' curves are not evaluated
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] public string playing;
		[NonSerialized] float startedAt;
		public bool isPlaying { get { return playing != null && (clip == null || Time.time - startedAt < clip.length); } }
		public AnimationClip GetClip(string name) { return clips.Find(c => c.name == name); }
		public bool Play() { if (clip == null) return false; playing = clip.name; startedAt = Time.time; return true; }
		public bool Play(string name) { AnimationClip c = GetClip(name); if (c == null) return false; clip = c; return Play(); }
		public void Rewind() { startedAt = Time.time; }
		public void Stop() { playing = null; }
	}


	public static class SystemInfo
	{
		public static string deviceModel = "Headless";
		public static string deviceName = "bookbound";
		public static string operatingSystem = Environment.OSVersion.ToString();
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Handheld
	{
		// the movies asked for, newest last (none is shown)
		public static List<string> moviesPlayed = new List<string>();
		public static bool PlayFullScreenMovie(string path) { moviesPlayed.Add(path); return true; }
		public static bool PlayFullScreenMovie(string path, Color bgColor) { return PlayFullScreenMovie(path); }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return PlayFullScreenMovie(path); }
	}

}

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		bool hidden { get; }
		DateTime lastReportedDate { get; }
		void ReportProgress(Action<bool> callback);
	}


	// Game Center stand-in: no user ever signs in, so every report fails and nothing is loaded
	class AchievementStandIn : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return false; } }
		public bool hidden { get { return false; } }
		public DateTime lastReportedDate { get { return DateTime.MinValue; } }
		public void ReportProgress(Action<bool> callback) { Debug.Log("Game Center: not signed in, achievement " + id + " not reported"); if (callback != null) callback(false); }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;
	public static class Social
	{
		public static IAchievement CreateAchievement() { return new AchievementStandIn(); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { if (callback != null) callback(false); }
	}
}
