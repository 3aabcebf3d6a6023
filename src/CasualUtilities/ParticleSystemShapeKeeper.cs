/*
 * Scales a particle system with an NGUI widget's width. Every frame, the widget's width relative
 * to its width at Start multiplies the original x scale, emission rate and start lifetime.
 */
namespace CasualUtilities
{
	using UnityEngine;

	public class ParticleSystemShapeKeeper : MonoBehaviour
	{
		public UIWidget m_widget;

		private ParticleSystem m_particleSystem;
		private float m_originalX;
		private float m_originalWidgetSize;
		private float m_originalEmissionRate;
		private float m_originalLifetime;

		void Start ()
		{
			m_particleSystem = GetComponent<ParticleSystem>();
			m_originalX = transform.localScale.x;
			m_originalWidgetSize = m_widget.localSize.x;
			m_originalEmissionRate = m_particleSystem.emissionRate;
			m_originalLifetime = m_particleSystem.startLifetime;
		}

		void Update ()
		{
			//shape
			float scaleFactor = m_widget.localSize.x / m_originalWidgetSize;
			Vector3 ls = transform.localScale;
			ls.x = scaleFactor * m_originalX;
			transform.localScale = ls;
			//rate
			m_particleSystem.emissionRate = m_originalEmissionRate * scaleFactor;
			//lifetime
			m_particleSystem.startLifetime = m_originalLifetime * scaleFactor;

		}
	}
}
