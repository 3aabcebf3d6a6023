// Stand-in for NGUI: UIGrid, lays its children out in one row of 200-pixel cells (NGUI's defaults).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	protected virtual void Start() { Reposition(); }

	/// <summary>Places the children at (200 * index, 0), keeping their z.</summary>
	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			t.localPosition = new Vector3(200f * i, 0f, t.localPosition.z);
		}
	}
}
