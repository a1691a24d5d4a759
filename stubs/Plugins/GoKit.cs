// Stand-in for GoKit's tween extensions (localPositionTo, localEularAnglesTo): a plain linear tween
// advanced by the engine's frame loop, reaching the end value after the given time.
using System.Collections.Generic;
using UnityEngine;

public class GoTween
{
	internal Transform target;
	internal Vector3 from, to;
	internal float duration, elapsed;
	internal bool eulers;
	public bool isComplete { get { return elapsed >= duration; } }

	internal void apply()
	{
		float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		Vector3 v = Vector3.Lerp(from, to, t);
		if (eulers) target.localEulerAngles = v; else target.localPosition = v;
	}
}

// the object GoKit keeps in the scene to run its tweens each frame
public class GoKitRunner : MonoBehaviour
{
	static GoKitRunner runner;
	List<GoTween> tweens = new List<GoTween>();

	internal static void add(GoTween tween)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("GoKit");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<GoKitRunner>();
		}
		// a new tween of the same property replaces the running one
		runner.tweens.RemoveAll(t => t.target == tween.target && t.eulers == tween.eulers);
		runner.tweens.Add(tween);
	}

	void Update()
	{
		foreach (GoTween tween in tweens.ToArray())
		{
			if (tween.target == null) { tweens.Remove(tween); continue; }
			tween.elapsed += Time.deltaTime;
			tween.apply();
			if (tween.isComplete) tweens.Remove(tween);
		}
	}
}

public static class GoKitTweenExtensions
{
	public static GoTween localPositionTo(this Transform self, float duration, Vector3 endValue) { return localPositionTo(self, duration, endValue, false); }
	public static GoTween localPositionTo(this Transform self, float duration, Vector3 endValue, bool isRelative)
	{
		GoTween tween = new GoTween { target = self, from = self.localPosition, to = isRelative ? self.localPosition + endValue : endValue, duration = duration };
		GoKitRunner.add(tween);
		return tween;
	}
	public static GoTween localEularAnglesTo(this Transform self, float duration, Vector3 endValue) { return localEularAnglesTo(self, duration, endValue, false); }
	public static GoTween localEularAnglesTo(this Transform self, float duration, Vector3 endValue, bool isRelative)
	{
		GoTween tween = new GoTween { target = self, from = self.localEulerAngles, to = isRelative ? self.localEulerAngles + endValue : endValue, duration = duration, eulers = true };
		GoKitRunner.add(tween);
		return tween;
	}
}
