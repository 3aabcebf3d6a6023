/*
 * Offsets a layer's local position by the camera's total displacement, scaled by one minus
 * m_parallaxFactor.
 */
namespace CasualUtilities
{
	using UnityEngine;

	public class ParallaxLayer : MonoBehaviour
	{

		public float m_parallaxFactor;
		Vector3 m_v3InitialPosition;
		// Use this for initialization
		void Awake () {
			m_v3InitialPosition = transform.localPosition;
		}

		public void Move(float p_totalDX, float p_totalDY)
		{
			Vector3 newPos = m_v3InitialPosition;
			// Example: with factor 0.25 and the camera 8 units right of its anchor, the layer sits
			// 6 units right of its start.
			float counterFactor = 1 - m_parallaxFactor;
			newPos.x = m_v3InitialPosition.x + p_totalDX*counterFactor;
			newPos.y = m_v3InitialPosition.y + p_totalDY*counterFactor;
			transform.localPosition = newPos;
		}
	}
}
