// Stand-in for the Unity engine: legacy Animation, the device queries, the movie player and the
// social platform (Game Center), which never signs in.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object { public float length = 1f; }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	// legacy animation: keeps its clips and which one plays; the clips' curves are not evaluated
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public List<AnimationClip> clips = new List<AnimationClip>();
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		[NonSerialized] public string playing;
		[NonSerialized] float startedAt;
		public bool isPlaying { get { return playing != null && (clip == null || Time.time - startedAt < clip.length); } }
		public AnimationClip GetClip(string name) { return clips.Find(c => c.name == name); }
		public void AddClip(AnimationClip c, string name) { c.name = name; clips.Add(c); }
		public bool Play() { if (clip == null) return false; playing = clip.name; startedAt = Time.time; return true; }
		public bool Play(string name) { AnimationClip c = GetClip(name); if (c == null) return false; clip = c; return Play(); }
		public void Rewind() { startedAt = Time.time; }
		public void Stop() { playing = null; }
		public bool IsPlaying(string name) { return isPlaying && playing == name; }
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class SystemInfo
	{
		public static string deviceModel = "Headless";
		public static string deviceName = "bookbound";
		public static string operatingSystem = Environment.OSVersion.ToString();
		public static string deviceUniqueIdentifier = "0";
		public static DeviceType deviceType = DeviceType.Desktop;
		public static int systemMemorySize = 2048;
		public static int graphicsMemorySize = 512;
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Handheld
	{
		// the movies asked for, newest last (none is shown)
		public static List<string> moviesPlayed = new List<string>();
		public static bool PlayFullScreenMovie(string path) { moviesPlayed.Add(path); return true; }
		public static bool PlayFullScreenMovie(string path, Color bgColor) { return PlayFullScreenMovie(path); }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return PlayFullScreenMovie(path); }
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return PlayFullScreenMovie(path); }
		public static void Vibrate() { }
	}

	public static class QualitySettings { public static int vSyncCount; public static int antiAliasing; }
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

	public interface ILocalUser { bool authenticated { get; } string userName { get; } void Authenticate(Action<bool> callback); }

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
	class LocalUserStandIn : ILocalUser
	{
		public bool authenticated { get { return false; } }
		public string userName { get { return ""; } }
		public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;
	public static class Social
	{
		public static ILocalUser localUser = new LocalUserStandIn();
		public static IAchievement CreateAchievement() { return new AchievementStandIn(); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { if (callback != null) callback(false); }
		public static void ShowAchievementsUI() { Debug.Log("Game Center: not signed in"); }
	}
}
