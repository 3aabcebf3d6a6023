// Stand-in for NGUI: UIRect, the base of widgets: alpha and the four edge anchors (kept as data, no layout pass).
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>An edge's anchor: the target's edge (0 = left/bottom, 1 = right/top) plus an offset in pixels.</summary>
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);
	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	public abstract float alpha { get; set; }

	/// <summary>alpha times the alpha of the nearest UIRect above this one.</summary>
	public float finalAlpha
	{
		get
		{
			Transform parent = transform.parent;
			UIRect up = parent != null ? parent.GetComponentInParent<UIRect>() : null;
			return up != null ? up.finalAlpha * alpha : alpha;
		}
	}

	public Transform cachedTransform { get { return transform; } }

	/// <summary>No layout pass here: the anchors are data only.</summary>
	public void UpdateAnchors() { }
	public void ResetAndUpdateAnchors() { UpdateAnchors(); }
}
