/*
 * Marks one cutscene stop. CasualCamera sets Camera and IndexInKeypointsList when it creates the
 * point.
 */
namespace CasualUtilities
{
	using UnityEngine;

	[ExecuteInEditMode]
	[System.Serializable]
	public class CutsceneKeyPoint : MonoBehaviour {

		public AnimationCurve m_animationToNextKeyPoint;
		public float m_timeToReachNextKeyPoint = 1;

		public CasualCamera Camera { get; set; }
		public int IndexInKeypointsList { get; set; }

		void Awake()
		{
			// Gives new instances an empty curve instead of null.
			if (m_animationToNextKeyPoint == null)
				m_animationToNextKeyPoint = new AnimationCurve();
		}
	}
}
