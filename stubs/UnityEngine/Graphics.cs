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
		public float depth;
		[NonSerialized] float m_aspect = -1f;

		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.LiveObjects())
					if (go.CompareTag("MainCamera") && go.activeInHierarchy)
						foreach (Component c in go.m_components)
							if (c is Camera && ((Camera)c).enabled && !c.m_destroyed) return (Camera)c;
				return null;
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect
		{
			get { return m_aspect > 0f ? m_aspect : (float)pixelWidth / pixelHeight; }
			set { m_aspect = value; }
		}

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
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z)); }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public Bounds bounds;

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
		[NonSerialized] Material m_instance;
		/// <summary>As Unity: the first read makes this renderer's own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (sharedMaterial != null && !ReferenceEquals(m_instance, sharedMaterial)) sharedMaterial = m_instance = new Material(sharedMaterial);
				return sharedMaterial;
			}
			set { sharedMaterial = m_instance = value; }
		}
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
		[NonSerialized] readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			name = source.name;
			foreach (KeyValuePair<string, float> kv in source.m_floats) m_floats[kv.Key] = kv.Value;
		}
		Material() { }

		/// <summary>Shader properties kept by name (no drawing).</summary>
		public void SetFloat(string property, float value) { m_floats[property] = value; }
		public float GetFloat(string property) { float v; return m_floats.TryGetValue(property, out v) ? v : 0f; }
	}

	/// <summary>Missing art: a name and a size, no picture.</summary>
	public class Texture : Object
	{
		public int width { get; set; } = 1;
		public int height { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		Texture2D() { }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" }; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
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
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		[NonSerialized] bool m_playing;
		[NonSerialized] float m_time;
		[NonSerialized] int m_particleCount;

		public bool isPlaying { get { return m_playing; } }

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
