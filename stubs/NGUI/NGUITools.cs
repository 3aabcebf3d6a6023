// Stand-in for NGUI: NGUITools, helpers to add children.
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
}
