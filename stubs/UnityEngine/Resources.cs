// Stand-in for the Unity engine (UnityEngine): Resources.Load from Resources/ (JSON prefabs and ScriptableObjects, CSV/TXT text assets), TextAsset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		string m_text;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_text = text; }
		public string text { get { return m_text; } }
		/// <summary>
		/// This re-encodes the text as UTF-8. Unity returns the asset's raw bytes, so binary
		/// content read from a .bytes file by ReadAllText does not survive here.
		/// </summary>
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(m_text); } }
		public override string ToString() { return m_text; }
	}

	/// <summary>
	/// Loads AppContext.BaseDirectory/Resources/&lt;path&gt;.json (a ScriptableObject or a prefab template),
	/// .csv / .txt (TextAsset). The same path gives the same asset; null when absent.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> s_placeholders = new Dictionary<string, Object>();

		internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		internal static void Reset() { s_cache.Clear(); s_placeholders.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (!s_cache.TryGetValue(path, out asset))
			{
				asset = LoadFile(path);
				if (asset == null) return null;
				s_cache[path] = asset;
			}
			return As(asset, systemTypeInstance);
		}

		static Object As(Object asset, Type type)
		{
			if (type.IsInstanceOfType(asset)) return asset;
			if (asset is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)asset).GetComponent(type);
			return null;
		}

		/// <summary>
		/// Reads loose files from a Resources folder beside the program, as text or as this JSON
		/// prefab and ScriptableObject format. Unity loads only assets built into the player.
		/// </summary>
		static Object LoadFile(string path)
		{
			string file = Path.Combine(Root, path);
			string name = Path.GetFileName(path);
			foreach (string ext in new[] { ".csv", ".txt", ".bytes" })
				if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = name };
			if (!File.Exists(file + ".json")) return null;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file + ".json"), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
			{
				JsonElement root = doc.RootElement;
				if (root.TryGetProperty("type", out _) && !root.TryGetProperty("components", out _) && !root.TryGetProperty("children", out _))
					return LoadScriptableObject(root, name);
				return LoadPrefab(root);
			}
		}

		static ScriptableObject LoadScriptableObject(JsonElement root, string name)
		{
			Type type = Engine.FindType(root.GetProperty("type").GetString());
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = name;
			JsonElement fields;
			if (root.TryGetProperty("fields", out fields)) SetMembers(so, fields, null);
			Engine.CallMessage(so, "Awake");
			Engine.CallMessage(so, "OnEnable");
			return so;
		}

		// ---- prefabs ----

		static GameObject LoadPrefab(JsonElement root)
		{
			List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();
			GameObject go = BuildNode(root, pending);
			foreach (KeyValuePair<Component, JsonElement> p in pending) SetMembers(p.Key, p.Value, go);
			return go;
		}

		static GameObject BuildNode(JsonElement node, List<KeyValuePair<Component, JsonElement>> pending)
		{
			JsonElement v;
			GameObject go = new GameObject(node.TryGetProperty("name", out v) ? v.GetString() : "GameObject", false);
			if (node.TryGetProperty("active", out v)) go.m_activeSelf = v.GetBoolean();
			if (node.TryGetProperty("tag", out v)) go.tag = v.GetString();
			if (node.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
			if (node.TryGetProperty("position", out v)) go.m_transform.m_localPosition = (Vector3)Convert(v, typeof(Vector3), null);
			if (node.TryGetProperty("rotation", out v)) go.m_transform.m_localRotation = Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), null));
			if (node.TryGetProperty("scale", out v)) go.m_transform.m_localScale = (Vector3)Convert(v, typeof(Vector3), null);
			if (node.TryGetProperty("components", out v))
				foreach (JsonElement ce in v.EnumerateArray())
				{
					Type type = Engine.FindType(ce.GetProperty("type").GetString());
					Component c = type == typeof(Transform) ? go.m_transform : go.CreateComponent(type);
					JsonElement e;
					if (c is Behaviour && ce.TryGetProperty("enabled", out e)) ((Behaviour)c).m_enabled = e.GetBoolean();
					if (ce.TryGetProperty("fields", out e)) pending.Add(new KeyValuePair<Component, JsonElement>(c, e));
				}
			if (node.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray())
				{
					GameObject cg = BuildNode(child, pending);
					cg.m_transform.m_parent = go.m_transform;
					go.m_transform.m_children.Add(cg.m_transform);
				}
			return go;
		}

		// ---- values ----

		/// <summary>Sets serialized fields (or else public settable properties) by name from a JSON object.</summary>
		static void SetMembers(object target, JsonElement fields, GameObject prefabRoot)
		{
			Type type = target.GetType();
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				FieldInfo f = Array.Find(Cloner.SerializedFields(type), x => x.Name == p.Name);
				if (f != null) { f.SetValue(target, Convert(p.Value, f.FieldType, prefabRoot)); continue; }
				PropertyInfo prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
				if (prop != null && prop.CanWrite) { prop.SetValue(target, Convert(p.Value, prop.PropertyType, prefabRoot)); continue; }
				throw new InvalidDataException("Resources: " + type.Name + " has no serialized field or settable property '" + p.Name + "'");
			}
		}

		static object Convert(JsonElement v, Type t, GameObject prefabRoot)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
			if (t.IsPrimitive)
				return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble(), t, CultureInfo.InvariantCulture);
			if (v.ValueKind == JsonValueKind.Array)
			{
				if (t == typeof(Vector2)) { float[] a = Floats(v); return new Vector2(a[0], a[1]); }
				if (t == typeof(Vector3)) { float[] a = Floats(v); return new Vector3(a[0], a[1], a.Length > 2 ? a[2] : 0f); }
				if (t == typeof(Color)) { float[] a = Floats(v); return new Color(a[0], a[1], a[2], a.Length > 3 ? a[3] : 1f); }
				if (t == typeof(Quaternion)) { float[] a = Floats(v); return a.Length == 3 ? Quaternion.Euler(a[0], a[1], a[2]) : new Quaternion(a[0], a[1], a[2], a[3]); }
				if (t == typeof(Rect)) { float[] a = Floats(v); return new Rect(a[0], a[1], a[2], a[3]); }
				if (t.IsArray)
				{
					Array arr = Array.CreateInstance(t.GetElementType(), v.GetArrayLength());
					int i = 0;
					foreach (JsonElement e in v.EnumerateArray()) arr.SetValue(Convert(e, t.GetElementType(), prefabRoot), i++);
					return arr;
				}
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					IList list = (IList)Activator.CreateInstance(t);
					foreach (JsonElement e in v.EnumerateArray()) list.Add(Convert(e, t.GetGenericArguments()[0], prefabRoot));
					return list;
				}
			}
			if (typeof(Object).IsAssignableFrom(t)) return ToObject(v, t, prefabRoot);
			if (v.ValueKind == JsonValueKind.Object)
			{
				object o = t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
				SetMembers(o, v, prefabRoot);
				return o;
			}
			throw new InvalidDataException("Resources: can't read " + v.GetRawText() + " as " + t.Name);
		}

		static float[] Floats(JsonElement v)
		{
			List<float> list = new List<float>();
			foreach (JsonElement e in v.EnumerateArray()) list.Add(e.GetSingle());
			return list.ToArray();
		}

		/// <summary>{"ref": path in this prefab}, {"resource": path}, or a plain name for a blank placeholder.</summary>
		static Object ToObject(JsonElement v, Type t, GameObject prefabRoot)
		{
			JsonElement e;
			if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("ref", out e))
			{
				if (prefabRoot == null) throw new InvalidDataException("Resources: a ref is only valid inside a prefab");
				Transform target = e.GetString().Length == 0 ? prefabRoot.transform : prefabRoot.transform.Find(e.GetString());
				if (target == null) throw new InvalidDataException("Resources: no object at '" + e.GetString() + "' in prefab " + prefabRoot.name);
				Type want = v.TryGetProperty("component", out e) ? Engine.FindType(e.GetString()) : t;
				return Pick(target.gameObject, want);
			}
			if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("resource", out e))
			{
				Object asset = Load(e.GetString());
				if (asset == null) throw new InvalidDataException("Resources: no resource at '" + e.GetString() + "'");
				Type want = v.TryGetProperty("component", out e) ? Engine.FindType(e.GetString()) : t;
				return asset is GameObject ? Pick((GameObject)asset, want) : As(asset, t);
			}
			if (v.ValueKind == JsonValueKind.String) return Placeholder(t, v.GetString());
			throw new InvalidDataException("Resources: can't read " + v.GetRawText() + " as " + t.Name);
		}

		static Object Pick(GameObject go, Type t)
		{
			if (t == typeof(GameObject) || t == typeof(Object)) return go;
			return go.GetComponent(t);
		}

		/// <summary>Missing art: a blank object of that type with that name (a template object for components).</summary>
		static Object Placeholder(Type t, string name)
		{
			if (t == typeof(Object)) t = typeof(Texture2D);
			string key = t.FullName + ":" + name;
			Object o;
			if (s_placeholders.TryGetValue(key, out o)) return o;
			if (t == typeof(GameObject)) o = new GameObject(name, false);
			else if (typeof(Component).IsAssignableFrom(t)) { GameObject go = new GameObject(name, false); o = t == typeof(Transform) ? go.transform : go.CreateComponent(t); }
			else if (t == typeof(Texture)) o = new Texture2D(1, 1);
			else o = (Object)Activator.CreateInstance(t, true);
			o.name = name;
			s_placeholders[key] = o;
			return o;
		}
	}
}
