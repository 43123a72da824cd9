// Stand-in for the Unity engine (headless): renderers, art assets (sprites, materials, meshes, textures, fonts) and Gizmos.
// Nothing is drawn; values are kept, bounds are computed, and OnBecameVisible/OnBecameInvisible follow the main camera's view.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RenderTextureFormat { Default = 7 }

	public class Renderer : Component
	{
		static List<Renderer> visible = new List<Renderer>();   // in the order found, so that the messages repeat from run to run
		Material mat;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		// As Unity: reading gives this renderer's own instance of the material it was given.
		public Material material
		{
			get
			{
				if (mat == null) mat = new Material { name = "Default-Material" };
				if (mat.owner != this) mat = new Material(mat) { owner = this };
				return mat;
			}
			set => mat = value;
		}

		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		// A box of the object's own space placed by the transform's position and scale (rotation is left out).
		internal Bounds ToWorld(Bounds local)
		{
			// Unity's bounds enclose the box after rotation as well, so a rotated sprite or mesh
			// gets a wider box in Unity than here.
			Vector3 s = transform.lossyScale;
			return new Bounds(transform.TransformPoint(local.center), new Vector3(Math.Abs(local.size.x * s.x), Math.Abs(local.size.y * s.y), Math.Abs(local.size.z * s.z)));
		}

		internal static void RenderFrame()
		{
			Camera cam = Camera.main;
			List<Renderer> now = new List<Renderer>();
			if (cam != null)
			{
				Vector3 c = cam.transform.position;
				float hh = cam.orthographicSize, hw = hh * cam.aspect;
				foreach (Renderer r in Object.FindObjectsOfType<Renderer>())
				{
					if (!r.enabled || !r.gameObject.activeInHierarchy) continue;
					Bounds b = r.bounds;
					Vector3 lo = b.min, hi = b.max;
					// Only the x and y extents of the main camera's orthographic rectangle are
					// tested here, whereas Unity culls against the full view frustum, depth
					// included, and counts every camera, the Scene view too.
					if (hi.x >= c.x - hw && lo.x <= c.x + hw && hi.y >= c.y - hh && lo.y <= c.y + hh) now.Add(r);
				}
			}
			List<Renderer> was = visible;
			visible = now;
			HashSet<Renderer> nowSet = new HashSet<Renderer>(now), wasSet = new HashSet<Renderer>(was);
			foreach (Renderer r in was)
				if (!nowSet.Contains(r) && r != null) r.gameObject.SendMessage("OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
			foreach (Renderer r in now)
				if (!wasSet.Contains(r) && r != null) r.gameObject.SendMessage("OnBecameVisible", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		public override Bounds bounds => sprite == null ? base.bounds : ToWorld(sprite.bounds);
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];

		/// <summary>
		/// Any index grows the line to fit, while Unity needs positionCount set first and logs an
		/// error for an index beyond it.
		/// </summary>
		public void SetPosition(int index, Vector3 position)
		{
			Vector3[] p = new Vector3[Math.Max(positions.Length, index + 1)];
			Array.Copy(positions, p, positions.Length);
			p[index] = position;
			positions = p;
		}
	}

	public class MeshRenderer : Renderer
	{
		public override Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				return f == null || f.mesh == null ? base.bounds : ToWorld(f.mesh.bounds);
			}
		}
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class LensFlare : Behaviour
	{
		public float brightness { get; set; } = 1f;
	}

	public class Sprite : Object
	{
		// A blank sprite is one unit square around its pivot.
		public Bounds bounds { get; set; } = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
	}

	public class Material : Object
	{
		internal Renderer owner;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Color color { get; set; } = Color.white;
		public Vector2 mainTextureOffset { get => offsets.TryGetValue("_MainTex", out Vector2 v) ? v : Vector2.zero; set => offsets["_MainTex"] = value; }

		public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out float v) ? v : 0f;
		public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
		public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
		public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
		public void SetTextureScale(string propertyName, Vector2 scale) => scales[propertyName] = scale;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		/// <summary>
		/// Setting triangles leaves bounds as they were until RecalculateBounds is called, while
		/// Unity recalculates the bounds whenever triangles are assigned.
		/// </summary>
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public Bounds bounds { get; set; }

		public void MarkDynamic() { }
		public void Optimize() { }

		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 lo = vertices[0], hi = vertices[0];
			foreach (Vector3 v in vertices)
			{
				lo = new Vector3(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y), Math.Min(lo.z, v.z));
				hi = new Vector3(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y), Math.Max(hi.z, v.z));
			}
			bounds = Bounds.FromMinMax(lo, hi);
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class Texture : Object
	{
		internal int width, height;
	}

	public class RenderTexture : Texture
	{
		bool created;

		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

		public RenderTextureFormat format { get; set; } = RenderTextureFormat.Default;
		public bool isPowerOfTwo { get; set; }

		public bool Create() => created = true;
		public bool IsCreated() => created;
		public void Release() => created = false;
	}

	public class Font : Object { }

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
