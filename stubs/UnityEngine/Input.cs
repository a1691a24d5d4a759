// Stand-in for the Unity engine's input: the host sets the mouse, keys, touches and typed text
// before a frame; what is "down" or "up" lasts for that one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		PageUp = 280, PageDown = 281, F1 = 282, RightShift = 303, LeftShift = 304, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		public static Vector3 mousePosition = Vector3.zero;
		public static Vector3 acceleration = new Vector3(0, -1, 0);
		public static DeviceOrientation deviceOrientation = DeviceOrientation.Unknown;
		public static string inputString = "";
		public static List<Touch> touchList = new List<Touch>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		// the host's side: press and release keys or mouse buttons for the next frame
		public static void PressKey(KeyCode key) { held.Add(key); down.Add(key); }
		public static void ReleaseKey(KeyCode key) { held.Remove(key); up.Add(key); }
		public static void PressMouse(int button) { PressKey(KeyCode.Mouse0 + button); }
		public static void ReleaseMouse(int button) { ReleaseKey(KeyCode.Mouse0 + button); }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(keyNamed(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(keyNamed(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(keyNamed(name)); }
		/// <summary>
		/// An unknown key name gives KeyCode.None here, so every query on it returns false; Unity
		/// throws an ArgumentException instead.
		/// </summary>
		static KeyCode keyNamed(string name)
		{
			KeyCode k;
			return Enum.TryParse(name.Replace(" ", ""), true, out k) ? k : KeyCode.None;
		}
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		// an axis the host set, else the default input manager's: Horizontal from the arrows and A/D, Jump from space
		public static float GetAxis(string axisName)
		{
			float v;
			if (axes.TryGetValue(axisName, out v)) return v;
			// Horizontal jumps straight to -1, 0 or 1 here, without the smoothing Unity's GetAxis
			// applies. An axis that is not set up gives 0 instead of Unity's ArgumentException.
			if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
			return axisName == "Jump" && GetKey(KeyCode.Space) ? 1f : 0f;
		}

		internal static void endFrame()
		{
			down.Clear(); up.Clear(); inputString = "";
			for (int i = touchList.Count - 1; i >= 0; i--)
			{
				Touch t = touchList[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) touchList.RemoveAt(i);
				else if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved) { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; touchList[i] = t; }
			}
		}
		internal static void reset()
		{
			held.Clear(); down.Clear(); up.Clear(); touchList.Clear(); axes.Clear();
			inputString = ""; mousePosition = Vector3.zero; deviceOrientation = DeviceOrientation.Unknown;
		}
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	// the on-screen keyboard: the host types into the one that is open
	public class TouchScreenKeyboard
	{
		public string text = "";
		public bool active = true;
		public bool done;
		public static TouchScreenKeyboard lastOpened;
		public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) { return Open(text, type, true, false, false, false, ""); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string placeholder)
		{
			// Only the text is kept: the keyboard type, flags and placeholder are ignored and no
			// keyboard appears, whereas Unity uses them to set up the on-screen keyboard.
			lastOpened = new TouchScreenKeyboard { text = text ?? "" };
			return lastOpened;
		}
	}
}
