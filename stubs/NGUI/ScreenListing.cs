// Stand-in for NGUI: the renderer's text stand-in, the screen as numbered lines (visible widgets under the UI roots, then clickable objects).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class ScreenListing
{
	static readonly Dictionary<Type, bool> s_hasOnClick = new Dictionary<Type, bool>();
	static readonly Regex s_markup = new Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[bisuc]|/?sub|/?sup|/?url(?:=[^\]]*)?)\]");

	/// <summary>
	/// In tree order: under each UIRoot, every active object with a visible widget (enabled,
	/// alpha > 0 counting the widgets above it) or a clickable component; then, anywhere else,
	/// every active clickable object. Host.Click(Entries()[n - 1]) clicks line n of Render().
	/// </summary>
	public static List<GameObject> Entries()
	{
		List<GameObject> result = new List<GameObject>();
		HashSet<GameObject> seen = new HashSet<GameObject>();
		foreach (UIRoot root in UIRoot.list)
			if (root.isActiveAndEnabled) Walk(root.transform, true, result, seen);
		List<GameObject> roots = new List<GameObject>();
		foreach (GameObject go in Host.Objects)
		{
			if (go == null) continue;
			GameObject top = go.transform.root.gameObject;
			if (!roots.Contains(top)) roots.Add(top);
		}
		foreach (GameObject top in roots) Walk(top.transform, false, result, seen);
		return result;
	}

	public static string Render()
	{
		List<GameObject> entries = Entries();
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < entries.Count; i++)
		{
			if (i > 0) sb.Append('\n');
			sb.Append(i + 1).Append(". ").Append(Describe(entries[i]));
		}
		return sb.ToString();
	}

	static void Walk(Transform t, bool underRoot, List<GameObject> result, HashSet<GameObject> seen)
	{
		GameObject go = t.gameObject;
		if (!go.activeInHierarchy || !seen.Add(go)) return;
		if (IsClickable(go) || (underRoot && VisibleWidget(go) != null)) result.Add(go);
		for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), underRoot, result, seen);
	}

	static UIWidget VisibleWidget(GameObject go)
	{
		foreach (UIWidget w in go.GetComponents<UIWidget>())
			if (w.isVisible) return w;
		return null;
	}

	/// <summary>Active, no disabled collider, and an enabled UIButton or any other component declaring OnClick().</summary>
	public static bool IsClickable(GameObject go)
	{
		if (!go.activeInHierarchy) return false;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return false;
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			if (mb == null) continue;
			if (mb is UIButton) { if (((UIButton)mb).isEnabled) return true; }
			else if (HasOnClick(mb.GetType())) return true;
		}
		return false;
	}

	static bool HasOnClick(Type type)
	{
		bool has;
		if (s_hasOnClick.TryGetValue(type, out has)) return has;
		for (Type t = type; t != null && t != typeof(MonoBehaviour) && !has; t = t.BaseType)
			has = t.GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null;
		s_hasOnClick[type] = has;
		return has;
	}

	/// <summary>Name, then "label text" (a clickable's own or first visible label below it), else &lt;sprite&gt; or &lt;texture&gt;; [button] when clickable.</summary>
	static string Describe(GameObject go)
	{
		bool clickable = IsClickable(go);
		string content = null;
		UILabel label = go.GetComponent<UILabel>();
		if (label == null && clickable)
			foreach (UILabel l in go.GetComponentsInChildren<UILabel>())
				if (l.isVisible) { label = l; break; }
		if (label != null) content = "\"" + s_markup.Replace(label.text ?? "", "").Replace("\r", "").Replace("\n", " ") + "\"";
		else
		{
			UISprite sprite = go.GetComponent<UISprite>();
			UITexture texture = go.GetComponent<UITexture>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) content = "<" + sprite.spriteName + ">";
			else if (texture != null && texture.mainTexture != null) content = "<" + texture.mainTexture.name + ">";
		}
		string line = go.name;
		if (content != null) line += " " + content;
		if (clickable) line += " [button]";
		return line;
	}
}
