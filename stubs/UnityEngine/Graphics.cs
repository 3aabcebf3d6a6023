// Stand-in for the Unity engine (UnityEngine): Camera (orthographic conversions), meshes, renderers, materials, textures, colliders, particles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>No drawing. Conversions use orthographic math from the camera's transform.</summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		[NonSerialized] float m_aspect = -1f;

		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public static Camera current { get { return main; } }

		public static Camera[] allCameras { get { return Array.FindAll(Object.FindObjectsOfType<Camera>(), c => c.enabled); } }
		public static int allCamerasCount { get { return allCameras.Length; } }

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Rect pixelRect { get { return new Rect(0f, 0f, pixelWidth, pixelHeight); } }
		public float aspect
		{
			get { return m_aspect > 0f ? m_aspect : (float)pixelWidth / pixelHeight; }
			set { m_aspect = value; }
		}
		public void ResetAspect() { m_aspect = -1f; }

		public void Render() { }

		float HalfHeight { get { return orthographicSize; } }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight, w = h * aspect;
			return new Vector3((l.x / w + 1f) * 0.5f, (l.y / h + 1f) * 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight, w = h * aspect;
			Vector3 l = new Vector3((v.x * 2f - 1f) * w, (v.y * 2f - 1f) * h, v.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public Color[] colors = new Color[0];
		public Bounds bounds;

		public int vertexCount { get { return vertices.Length; } }

		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; normals = new Vector3[0]; colors = new Color[0]; }

		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}

		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
				Vector3 f = Vector3.Cross(b - a, c - a);
				n[triangles[i]] += f; n[triangles[i + 1]] += f; n[triangles[i + 2]] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public Material[] sharedMaterials { get { return sharedMaterial == null ? new Material[0] : new[] { sharedMaterial }; } set { sharedMaterial = value.Length > 0 ? value[0] : null; } }
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		/// <summary>A placeholder shader with that name (the same one for the same name).</summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!s_shaders.TryGetValue(name, out s)) s_shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; renderQueue = source.renderQueue; name = source.name; }
		Material() { }

		public void SetColor(string property, Color value) { if (property == "_Color") color = value; }
		public Color GetColor(string property) { return color; }
		public void SetTexture(string property, Texture value) { if (property == "_MainTex") mainTexture = value; }
		public Texture GetTexture(string property) { return mainTexture; }
		public void SetFloat(string property, float value) { }
		public bool HasProperty(string property) { return true; }
	}

	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	/// <summary>Missing art: a name and a size, no picture.</summary>
	public class Texture : Object
	{
		public int width { get; set; } = 1;
		public int height { get; set; } = 1;
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		Texture2D() { }
		public void SetPixel(int x, int y, Color color) { }
		public Color GetPixel(int x, int y) { return Color.clear; }
		public void Apply() { }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" }; }
	}

	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	/// <summary>Plain: plays for its duration (loops if loop), no particles simulated.</summary>
	public sealed class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public float startLifetime = 5f;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public Color startColor = Color.white;
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		[NonSerialized] bool m_playing;
		[NonSerialized] float m_time;
		[NonSerialized] int m_particleCount;

		public bool isPlaying { get { return m_playing; } }
		public bool isStopped { get { return !m_playing; } }
		public float time { get { return m_time; } set { m_time = value; } }
		public int particleCount { get { return m_particleCount; } }

		public struct EmissionModule { public bool enabled { get; set; } }
		public EmissionModule emission { get { return new EmissionModule { enabled = true }; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { m_playing = true; if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { m_playing = false; if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false); }
		public void Pause() { m_playing = false; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { m_particleCount = 0; if (withChildren) foreach (ParticleSystem p in Children()) p.Clear(false); }
		public void Emit(int count) { m_particleCount += count; }

		ParticleSystem[] Children() { return Array.FindAll(GetComponentsInChildren<ParticleSystem>(true), p => p != this); }

		internal override void EngineEnable() { if (playOnAwake) { m_playing = true; m_time = 0f; } }
		internal override void EngineDisable() { m_playing = false; }
		internal override void EngineFrame()
		{
			if (!m_playing) return;
			m_time += Time.deltaTime;
			if (m_time >= duration)
			{
				if (loop) m_time %= duration;
				else m_playing = false;
			}
		}
	}
}
