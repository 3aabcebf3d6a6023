// Stand-in for NGUI: UIWidget, a drawn rectangle (color, alpha, depth, size, centred); nothing is really drawn (see ScreenListing).
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth = 0;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }

	/// <summary>Visible as NGUI would draw it: enabled on an active object with some alpha left.</summary>
	public bool isVisible { get { return isActiveAndEnabled && finalAlpha > 0.001f; } }

	public void MarkAsChanged() { }

	/// <summary>The rectangle in the widget's own space (centred on the widget).</summary>
	public Bounds CalculateBounds() { return new Bounds(Vector3.zero, new Vector3(width, height, 0f)); }

	/// <summary>Nothing here reads a collider's size: a no-op.</summary>
	public void ResizeCollider() { }
}
