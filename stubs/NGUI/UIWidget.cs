// Stand-in for NGUI: UIWidget, a drawn rectangle (color, alpha, depth, size, pivot); nothing is really drawn (see ScreenListing).
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth = 0;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }

	/// <summary>Where the pivot sits in the rectangle: (0,0) bottom-left to (1,1) top-right.</summary>
	public Vector2 pivotOffset
	{
		get
		{
			int i = (int)pivot;
			return new Vector2(i % 3 * 0.5f, 1f - i / 3 * 0.5f);
		}
	}

	/// <summary>Visible as NGUI would draw it: enabled on an active object with some alpha left.</summary>
	public bool isVisible { get { return isActiveAndEnabled && finalAlpha > 0.001f; } }

	public void MarkAsChanged() { }
	public virtual void MakePixelPerfect() { }

	/// <summary>The rectangle in the widget's own space.</summary>
	public Bounds CalculateBounds()
	{
		Vector2 po = pivotOffset;
		return new Bounds(new Vector3((0.5f - po.x) * width, (0.5f - po.y) * height, 0f), new Vector3(width, height, 0f));
	}

	/// <summary>Fits a BoxCollider on the object to the rectangle.</summary>
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Bounds b = CalculateBounds();
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, box.size.z);
	}
}
