// Stand-in for the NGUI 2 widgets this project's scripts use. Widgets keep the values set on them;
// nothing is drawn. Clicks reach the project as the OnClick/OnPress/OnDrag messages UICamera sends.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public Material material;
	[NonSerialized] public int changeCount;
	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public virtual Texture mainTexture { get { return material == null ? null : material.mainTexture; } set { if (material == null) material = new Material(); material.mainTexture = value; } }
	// the widget's size in pixels at scale 1
	public virtual Vector2 relativeSize { get { return Vector2.one; } }
	public virtual void MakePixelPerfect()
	{
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(Mathf.Round(s.x), Mathf.Round(s.y), 1f);
	}
	/// <summary>
	/// Here only a counter goes up; in NGUI, marking a widget changed makes its panel rebuild the
	/// geometry.
	/// </summary>
	public void MarkAsChanged() { changeCount++; }
}

public class UIFont : MonoBehaviour
{
	public int size = 16;
	public Material material;
	public UIFont replacement;
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	public UIFont font;
	public int lineWidth;
	public string text { get { return mText; } set { if (mText != value) { mText = value ?? ""; MarkAsChanged(); } } }
	// width and height of the text in pixels at scale 1: as TextMesh's formula, with a font size of 1
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			float w = 0f;
			// Each character counts 0.6 units, so "Hello" is 3 wide and two lines give height 2;
			// NGUI measures the font's real glyphs instead.
			foreach (string line in lines) w = Math.Max(w, line.Length * 0.6f);
			if (lineWidth > 0 && transform.localScale.x > 0f) w = Math.Min(w, lineWidth / transform.localScale.x);
			return new Vector2(Math.Max(w, 0.01f), lines.Length);
		}
	}
	public override void MakePixelPerfect()
	{
		float size = font != null ? font.size : transform.localScale.y;
		transform.localScale = new Vector3(Mathf.Round(size), Mathf.Round(size), 1f);
	}
}

public class UIAtlas : MonoBehaviour
{
	[Serializable]
	public class Sprite
	{
		public string name = "";
		public Rect outer = new Rect(0, 0, 32, 32);
		public Rect inner = new Rect(0, 0, 32, 32);
	}
	public List<Sprite> spriteList = new List<Sprite>();
	public Material spriteMaterial;
	public UIAtlas replacement;
	public Texture texture { get { return spriteMaterial == null ? null : spriteMaterial.mainTexture; } }
	public Sprite GetSprite(string spriteName)
	{
		if (replacement != null) return replacement.GetSprite(spriteName);
		return spriteList.Find(s => s.name == spriteName);
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	[SerializeField] string mSpriteName = "";
	public string spriteName { get { return mSpriteName; } set { if (mSpriteName != value) { mSpriteName = value ?? ""; MarkAsChanged(); } } }
	public UIAtlas.Sprite sprite { get { return atlas == null ? null : atlas.GetSprite(mSpriteName); } }
	public override Vector2 relativeSize { get { return Vector2.one; } }
	// the sprite's size in pixels: from the atlas, else 32 by 32
	public Rect outerRect { get { UIAtlas.Sprite s = sprite; return s == null ? new Rect(0, 0, 32, 32) : s.outer; } }
	public override void MakePixelPerfect()
	{
		Rect r = outerRect;
		transform.localScale = new Vector3(r.width, r.height, 1f);
	}
}
public class UISlicedSprite : UISprite { }
public class UIFilledSprite : UISprite { public float fillAmount = 1f; }

public class UITexture : UIWidget
{
	public override void MakePixelPerfect()
	{
		Texture t = mainTexture;
		if (t == null) { base.MakePixelPerfect(); return; }
		transform.localScale = new Vector3(t.width, t.height, 1f);
	}
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange = Vector4.zero;
	public int depth;
	public float alpha = 1f;
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField] float rawValue = 1f;
	public float sliderValue
	{
		get { return rawValue; }
		set { float v = Mathf.Clamp01(value); if (v != rawValue) { rawValue = v; notify(); } }
	}
	// sends the value to the receiver (its own object when none is set), as a change does
	public void ForceUpdate() { notify(); }
	void notify()
	{
		GameObject target = eventReceiver != null ? eventReceiver : gameObject;
		target.SendMessage(functionName, sliderValue, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICheckbox : MonoBehaviour
{
	public static UICheckbox current;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public bool startsChecked = true;
	[NonSerialized] bool mChecked = true;
	[NonSerialized] bool mStarted;
	void Start() { mStarted = true; mChecked = !startsChecked; Set(startsChecked); }
	public bool isChecked { get { return mStarted ? mChecked : startsChecked; } set { if (!mStarted) startsChecked = value; else Set(value); } }
	void OnClick() { isChecked = !isChecked; }
	void Set(bool state)
	{
		if (mChecked == state) return;
		mChecked = state;
		current = this;
		GameObject target = eventReceiver != null ? eventReceiver : gameObject;
		target.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
		current = null;
	}
}

// swaps the target sprite's image as the button is pressed
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite = "", hoverSprite = "", pressedSprite = "";
	void Awake() { if (target == null) target = GetComponentInChildren<UISprite>(); }
	void OnEnable() { if (target != null && normalSprite != "") target.spriteName = normalSprite; }
	void OnPress(bool pressed) { if (target != null) target.spriteName = pressed ? pressedSprite : normalSprite; }
}

// the NGUI event camera: the host reports where a touch is; the project reads it here
public class UICamera : MonoBehaviour
{
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static UICamera current;
	public bool ignoreKeyboardEvents;

	// what NGUI sends to the object a tap lands on: press, release, then click
	public static void Tap(GameObject target, Vector2 screenPosition)
	{
		lastTouchPosition = screenPosition;
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
	// a drag from where the last touch was by a screen delta
	public static void Drag(GameObject target, Vector2 delta)
	{
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		lastTouchPosition += delta;
		target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("GameObject");
		if (parent != null) { go.transform.parent = parent.transform; go.layer = parent.layer; }
		go.transform.localPosition = Vector3.zero; go.transform.localRotation = Quaternion.identity; go.transform.localScale = Vector3.one;
		return go;
	}
	/// <summary>
	/// Unlike NGUI's AddChild, which resets the instance's local position, rotation and scale to
	/// zero, identity and one under the parent, this stub keeps the prefab's own local transform
	/// values after reparenting.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (parent != null)
		{
			Vector3 p = go.transform.localPosition; Quaternion r = go.transform.localRotation; Vector3 s = go.transform.localScale;
			go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = p; go.transform.localRotation = r; go.transform.localScale = s;
			go.layer = parent.layer;
		}
		return go;
	}
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
	public static void Destroy(Object obj) { Object.Destroy(obj); }
}
