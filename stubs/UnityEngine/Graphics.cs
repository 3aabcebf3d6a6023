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
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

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

		/// <summary>Nothing here reads bounds or normals: no-ops.</summary>
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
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

	public sealed class SpriteRenderer : Renderer { }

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

	/// <summary>A name, no drawing: nothing reads the shader or its properties.</summary>
	public class Material : Object
	{
		public Material(Shader shader) { }
		public Material(Material source) { name = source.name; }
		Material() { }

		public void SetFloat(string property, float value) { }
	}

	/// <summary>Missing art: a name, no picture.</summary>
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
		Texture2D() { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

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

		public bool isPlaying { get { return m_playing; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { m_playing = true; if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { m_playing = false; if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false); }
		/// <summary>No particles are simulated: nothing to emit.</summary>
		public void Emit(int count) { }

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
