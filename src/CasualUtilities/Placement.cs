namespace CasualUtilities
{
	using UnityEngine;

	/// <summary>
	/// Agente que se encarga de colocar al Agente en cierta posicion segun los limites de la pantalla.
	/// </summary>
	public class Placement : MonoBehaviour {

		/// <summary>
		/// Posiciones disponibles.
		/// </summary>
		public enum Position{
			Top,
			Left,
			Right,
			Bottom,
			TopLeft,
			TopRight,
			BottomLeft,
			BottomRight,
			Center
		}

		/// <summary>
		/// An unassigned value is Top, the first enum member.
		/// </summary>
		public Position m_position;
		// Use this for initialization
		void Start () {
			// Placement runs only once, in Start. Later screen or camera changes do not move the
			// object again, and Z is always set to 0. For example, TopRight puts it at the rect's
			// xMax, yMax.
			var bounds = ScreenWorldUtilities.Rect();
			Vector3 pos = Vector3.zero;
			switch(m_position)
			{
			case Position.TopRight:			pos = new Vector3 (bounds.xMax, bounds.yMax, 0); break;
			case Position.TopLeft:			pos = new Vector3 (bounds.xMin, bounds.yMax, 0); break;
			case Position.Top:				pos = new Vector3 (bounds.center.x, bounds.yMax, 0); break;
			case Position.Left:				pos = new Vector3 (bounds.xMin, bounds.center.y, 0); break;
			case Position.Right:			pos = new Vector3 (bounds.xMax, bounds.center.y, 0); break;
			case Position.BottomRight:		pos = new Vector3 (bounds.xMax, bounds.yMin, 0); break;
			case Position.BottomLeft:		pos = new Vector3 (bounds.xMin, bounds.yMin, 0); break;
			case Position.Bottom:			pos = new Vector3 (bounds.center.x, bounds.yMin, 0); break;
			case Position.Center:			pos = new Vector3 (bounds.center.x, bounds.center.y, 0); break;
			}
			transform.position = pos;
		}
	}
}
