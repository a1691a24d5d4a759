// Stand-in for the Unity engine (UnityEngine.Object): the base of every engine object, with
// Unity's equality (a destroyed object equals null), Destroy, Instantiate and the finders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal int instanceID = ++UnityHost.lastInstanceID;
		[NonSerialized] internal string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }


		public override string ToString() { return (name ?? "") + " (" + GetType().Name + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return instanceID; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		// called on a copy made by Instantiate of an asset (texture, material...)
		internal virtual Object cloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceID = ++UnityHost.lastInstanceID;
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			UnityHost.scheduleDestroy(obj, Time.time + t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			// A child object marks its root here, so the whole hierarchy survives a load; Unity
			// only accepts root objects and components on them, and warns for others.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return UnityHost.instantiate(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = UnityHost.instantiate(original);
			GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
			if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
			return copy;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)UnityHost.instantiate(original); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in UnityHost.findObjects(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return UnityHost.findObjects(type).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return UnityHost.findObjects(typeof(T)).ConvertAll(o => (T)o).ToArray(); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}
