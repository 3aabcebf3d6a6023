// Stand-in for NGUI: NGUIMath, rectangle helpers.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>Moves the rect by whole pixels, shifting its anchors' offsets with it.</summary>
	public static void MoveRect(UIRect rect, float x, float y)
	{
		int ix = Mathf.FloorToInt(x + 0.5f);
		int iy = Mathf.FloorToInt(y + 0.5f);
		rect.cachedTransform.localPosition += new Vector3(ix, iy, 0f);
		int anchorCount = 0;
		if (rect.leftAnchor.target) { anchorCount++; rect.leftAnchor.absolute += ix; }
		if (rect.rightAnchor.target) { anchorCount++; rect.rightAnchor.absolute += ix; }
		if (rect.bottomAnchor.target) { anchorCount++; rect.bottomAnchor.absolute += iy; }
		if (rect.topAnchor.target) { anchorCount++; rect.topAnchor.absolute += iy; }
		if (anchorCount != 0) rect.UpdateAnchors();
	}
}
