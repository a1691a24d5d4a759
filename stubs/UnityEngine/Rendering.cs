// Stand-in for the Unity engine's rendering types. Nothing is drawn: each keeps the values the scripts
// set, and sizes (a text's bounds, a camera's view) are computed by plain arithmetic.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here; Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = Vector2.one;
		public Shader shader;
		Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; shader = source.shader; name = source.name; properties = new Dictionary<string, object>(source.properties); }
		public Material(Shader shader) { this.shader = shader; }
		internal override Object cloneAsset() { return new Material(this); }
		public void SetFloat(string property, float f) { properties[property] = f; }
		public float GetFloat(string property) { object v; return properties.TryGetValue(property, out v) ? (float)v : 0f; }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444, BGRA32 }

	public class Texture : Object
	{
		public int width;
		public int height;
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format = TextureFormat.RGBA32;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		/// <summary>
		/// The mipmap flag is ignored: no mip levels exist here, while Unity builds a mip chain
		/// when it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; this.format = format;
			pixels = new Color[width * height];
		}
		internal override Object cloneAsset()
		{
			Texture2D t = (Texture2D)base.cloneAsset();
			t.pixels = (Color[])pixels.Clone();
			return t;
		}
		// a blank texture of the image's size (read from a PNG's header when it has one)
		internal static Texture2D placeholder(string file, string name)
		{
			int w = 1, h = 1;
			try
			{
				byte[] head = new byte[24];
				using (FileStream s = File.OpenRead(file)) s.Read(head, 0, 24);
				if (head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
				{
					w = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
					h = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
				}
			}
			catch (IOException) { }
			return new Texture2D(w, h) { name = name };
		}
		/// <summary>
		/// Outside the texture this gives clear here; Unity clamps or repeats the coordinates by
		/// the wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return inside(x, y) ? pixels[y * width + x] : Color.clear; }
		public void SetPixel(int x, int y, Color c) { if (inside(x, y)) pixels[y * width + x] = c; }
		bool inside(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = GetPixel(x + i, y + j);
			return block;
		}
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		/// <summary>
		/// Both Apply overloads do nothing here; Unity uploads the changed pixels to the graphics
		/// card.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
	}

	public class Font : Object
	{
		public Material material;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		public int vertexCount { get { return vertices.Length; } }
		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				Bounds b = new Bounds(vertices[0], Vector3.zero);
				foreach (Vector3 v in vertices) b.Encapsulate(v);
				return b;
			}
		}
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
		internal override Object cloneAsset()
		{
			Mesh m = (Mesh)base.cloneAsset();
			m.vertices = (Vector3[])vertices.Clone(); m.uv = (Vector2[])uv.Clone(); m.triangles = (int[])triangles.Clone(); m.colors = (Color[])colors.Clone();
			return m;
		}
		// a unit quad centred on the origin, facing -z
		internal static Mesh quad()
		{
			Mesh m = new Mesh();
			m.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
			m.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
			m.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
			return m;
		}
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		[NonSerialized] bool owned;
		public Mesh sharedMesh { get { return shared; } set { shared = value; owned = false; } }
		// the object's own copy of its mesh, made on first use as Unity does
		public Mesh mesh
		{
			get
			{
				if (shared == null) { shared = Mesh.quad(); owned = true; }
				if (!owned) { shared = (Mesh)shared.cloneAsset(); owned = true; }
				return shared;
			}
			set { shared = value; owned = true; }
		}
	}

	public class Renderer : Component
	{
		Material shared;
		[NonSerialized] bool owned;
		public bool enabled = true;
		public Material sharedMaterial { get { return shared; } set { shared = value; owned = false; } }
		// the renderer's own copy of its material, made on first use as Unity does
		public Material material
		{
			get
			{
				if (shared == null) { shared = new Material(); owned = true; }
				if (!owned) { shared = new Material(shared); owned = true; }
				return shared;
			}
			set { shared = value; owned = true; }
		}

		// world-space box: a text's size from its characters, else the mesh (a unit quad by default)
		public Bounds bounds
		{
			get
			{
				// A text's size comes from the fixed formula in TextMesh, not from the font's
				// glyphs as in Unity.
				TextMesh text = GetComponent<TextMesh>();
				Bounds local = text != null ? text.localBounds() : meshBounds();
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 c = local.center, e = local.extents;
				Bounds world = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					world.Encapsulate(m.MultiplyPoint3x4(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return world;
			}
		}
		Bounds meshBounds()
		{
			MeshFilter f = GetComponent<MeshFilter>();
			if (f != null && f.sharedMesh != null && f.sharedMesh.vertexCount > 0) return f.sharedMesh.bounds;
			return new Bounds(Vector3.zero, new Vector3(1, 1, 0));
		}
	}
	public class MeshRenderer : Renderer { }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public int fontSize;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
		public Color color = Color.white;
		public FontStyle fontStyle = FontStyle.Normal;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;

		// The one fixed formula for a text's size in local units: a line is
		// 0.1 * fontSize * characterSize high (fontSize 0 counts as 13), and every character
		// is 0.6 of the line height wide (a space 0.3, bold 0.66); lines are lineSpacing apart.
		public const int defaultFontSize = 13;
		public static float lineHeight(int fontSize, float characterSize) { return 0.1f * (fontSize == 0 ? defaultFontSize : fontSize) * characterSize; }
		public static float charWidth(char c, int fontSize, float characterSize, FontStyle style)
		{
			float h = lineHeight(fontSize, characterSize);
			if (c == ' ') return 0.3f * h;
			return (style == FontStyle.Bold || style == FontStyle.BoldAndItalic ? 0.66f : 0.6f) * h;
		}
		internal Bounds localBounds()
		{
			string[] lines = (text ?? "").Split('\n');
			float w = 0f;
			foreach (string line in lines)
			{
				float lw = 0f;
				foreach (char ch in line) lw += charWidth(ch, fontSize, characterSize, fontStyle);
				w = Math.Max(w, lw);
			}
			float lh = lineHeight(fontSize, characterSize);
			float h = lh + (lines.Length - 1) * lh * lineSpacing;
			int col = (int)anchor % 3, row = (int)anchor / 3;
			float cx = col == 0 ? w / 2f : col == 1 ? 0f : -w / 2f;
			float cy = row == 0 ? -h / 2f : row == 1 ? 0f : h / 2f;
			return new Bounds(new Vector3(cx, cy, 0f), new Vector3(w, h, 0f));
		}
	}


	public class Camera : Behaviour
	{
		/// <summary>
		/// Cameras start orthographic here; a Unity camera is perspective by default.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public Color backgroundColor = Color.black;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
		/// <summary>
		/// Gives the main camera here; Unity gives the camera that is rendering at the time.
		/// </summary>
		public static Camera current { get { return main; } }

		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { Rect p = pixelRect; return p.height == 0 ? 1f : p.width / p.height; } }

		// half the view's height at a distance in front of the camera
		float halfHeight(float distance)
		{
			return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = halfHeight(v.z), w = h * aspect;
			Vector3 local = new Vector3((v.x * 2f - 1f) * w, (v.y * 2f - 1f) * h, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = halfHeight(local.z), w = h * aspect;
			if (h == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / w * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			Rect p = pixelRect;
			return new Vector3((s.x - p.x) / p.width, (s.y - p.y) / p.height, s.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 v)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			if (orthographic)
				return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
			// A perspective ray starts at the camera's position here; Unity starts it on the near
			// clip plane.
			Vector3 far = ScreenToWorldPoint(new Vector3(s.x, s.y, 1f));
			return new Ray(transform.position, far - transform.position);
		}
	}


	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
