/*
 * Keeps ParallaxLayer children in step with a CasualCamera. On request, it names those layers and
 * groups their sprites' sorting orders by layer. Start subscribes to CameraMoved on the assigned
 * camera, or on CasualCamera.main if none is assigned.
 */
namespace CasualUtilities
{
	using System.Collections.Generic;
	using UnityEngine;

	[ExecuteInEditMode]
	public class ParallaxSystem : MonoBehaviour {
		public List<ParallaxLayer> m_layers;
		public CasualCamera m_camera;

		public int HierarchyBuildSortingRangePerLayer { get; set; }
		public int HierarchyBuildRecursionDepth { get; set; }

		// Use this for initialization
		void Start () {
			if(m_camera == null)
			{
				m_camera = CasualCamera.main;
			}

			m_camera.CameraMoved += new CasualCamera.CameraMovedHandler(CameraMoved);
		}

		void CameraMoved (float p_dx, float p_dy)
		{
			// Ignores the per-frame deltas and uses the total offset from ParallaxAnchor, so each
			// layer is placed absolutely rather than stepped frame by frame.
			float dx = m_camera.transform.position.x - m_camera.ParallaxAnchor.x;
			float dy = m_camera.transform.position.y - m_camera.ParallaxAnchor.y;
			foreach(ParallaxLayer l in m_layers) {
				l.Move (dx, dy);
			}
		}

		public void BuildHierarchy()
		{
			m_layers = new List<ParallaxLayer>();

			// Find layers
			for(int i = 0; i < transform.childCount; i++) {
				ParallaxLayer l = transform.GetChild (i).GetComponent<ParallaxLayer>();
				if (l != null) {
					m_layers.Add (l);
					// The name uses the child index, which also counts children that are not
					// layers.
					l.name = "Layer-" + i;

					for(int j = 0; j < l.transform.childCount; j++) {
						// Example: a layer at child index 2 with a range of 100 gets base order
						// 200.
						RecursiveSortingOrder (l.transform.GetChild (j), i*HierarchyBuildSortingRangePerLayer, HierarchyBuildRecursionDepth);
					}
				}
			}
		}

		void RecursiveSortingOrder(Transform p_target, int p_sortingOrder, int p_remainingDepth)
		{
			// Depth counts levels below the layer. Zero, the property's default, stops at once. A
			// negative depth never reaches zero, so the whole subtree is visited.
			if(p_remainingDepth == 0) {
				return;
			}

			// Set this element's sorting order
			var sr = p_target.GetComponent<SpriteRenderer>();
			if (sr != null) {
				// Orders from base to base plus range, both ends included, are kept, and all
				// others are reset to base. With base 200 and range 100, 150 becomes 200 and 250
				// stays.
				if(sr.sortingOrder < p_sortingOrder || sr.sortingOrder > p_sortingOrder + HierarchyBuildSortingRangePerLayer) {
					sr.sortingOrder = p_sortingOrder;
				}
			}

			// Test child elements
			for(int i = 0; i < p_target.transform.childCount; i++) {
				RecursiveSortingOrder (p_target.transform.GetChild (i), p_sortingOrder, p_remainingDepth-1);
			}
		}
	}
}
