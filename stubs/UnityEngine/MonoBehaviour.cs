// Stand-in for the Unity engine: MonoBehaviour with Invoke and coroutines, run by UnityHost's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
		[NonSerialized] internal bool enableSent;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return UnityHost.startCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = UnityHost.findMethod(GetType(), methodName, value != null, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return UnityHost.startCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
		}
		public void StopCoroutine(string methodName) { UnityHost.stopCoroutines(this, c => c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { UnityHost.stopCoroutines(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { UnityHost.stopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() { UnityHost.stopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { UnityHost.invokes.Add(new UnityHost.PendingInvoke { owner = this, methodName = methodName, at = Time.time + time, rate = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { UnityHost.invokes.Add(new UnityHost.PendingInvoke { owner = this, methodName = methodName, at = Time.time + time, rate = repeatRate }); }
		public void CancelInvoke() { UnityHost.invokes.RemoveAll(i => i.owner == (object)this); }
		public void CancelInvoke(string methodName) { UnityHost.invokes.RemoveAll(i => i.owner == (object)this && i.methodName == methodName); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int lastStepFrame = -1;
		internal float resumeAt;
		internal bool atEndOfFrame;
		internal object waitingFor;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// something a coroutine waits on until it is done (WWW, AsyncOperation)
	public interface IEngineWait { bool isDone { get; } }

	public class AsyncOperation : YieldInstruction, IEngineWait
	{
		internal bool finished;
		public bool isDone { get { return finished; } }
		/// <summary>
		/// Until the operation finishes, progress stays fixed at 0.9 in this stub, whereas Unity
		/// reports a value that rises from 0.
		/// </summary>
		public float progress { get { return finished ? 1f : 0.9f; } }
	}
}
