// Stand-in for NGUI: UIRoot, the top of a UI hierarchy; list holds the enabled roots.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	static readonly List<UIRoot> mList = new List<UIRoot>();

	/// <summary>The enabled roots, in the order they were enabled (destroyed ones dropped).</summary>
	public static List<UIRoot> list
	{
		get
		{
			mList.RemoveAll(r => r == null);
			return mList;
		}
	}

	protected virtual void OnEnable() { if (!mList.Contains(this)) mList.Add(this); }
	protected virtual void OnDisable() { mList.Remove(this); }
}
