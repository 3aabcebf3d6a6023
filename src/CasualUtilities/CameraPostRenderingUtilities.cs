/*
 * Renders the listed cameras by hand right after this object's camera renders, once the
 * OnCameraRendered listeners have run. By default Awake disables those cameras, so they draw only
 * on this trigger and not on their own.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CasualUtilities
{
	public class CameraPostRenderingUtilities : MonoBehaviour
	{
		public bool m_disableCamerasToPostRender = true;
		public List<Camera> m_cameraToPostRender;
		
		public delegate void OnCameraRenderedHandler();
		
		public event OnCameraRenderedHandler OnCameraRendered;
		
		void Awake()
		{
			if (m_disableCamerasToPostRender)
			{
				foreach (Camera cam in m_cameraToPostRender)
				{
					cam.enabled = false;
				}
			}
		}
		
		void OnPostRender()
		{
			if (OnCameraRendered != null)
				OnCameraRendered();
			
			foreach (Camera cam in m_cameraToPostRender)
			{
				cam.Render();
			}
		}
	}
}
