// Stand-in for NGUI: NGUITools, helpers to add children, switch objects on and off and destroy them.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A new empty child of parent at its origin, on its layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("GameObject");
		if (parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A copy of prefab under parent, named as the prefab, keeping the prefab's local position, rotation and scale; on parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null)
		{
			go.name = prefab.name;
			if (parent != null)
			{
				go.transform.SetParent(parent.transform, false);
				go.layer = parent.layer;
			}
		}
		return go;
	}

	/// <summary>A new child of parent named after T, carrying a T.</summary>
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	/// <summary>Moves an existing object under parent (keeping where it is in the world), on parent's layer.</summary>
	public static GameObject AddChildNoPrefab(GameObject parent, GameObject go)
	{
		if (go != null && parent != null)
		{
			go.transform.SetParent(parent.transform, true);
			go.layer = parent.layer;
		}
		return go;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	/// <summary>Destroys obj at the frame's end; a GameObject leaves its parent at once.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is Transform) obj = ((Transform)obj).gameObject;
		if (obj is GameObject) ((GameObject)obj).transform.SetParent(null);
		Object.Destroy(obj);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
