/*
 * Converts a Direction to a unit vector in the xy plane, with Up as positive y and Right as
 * positive x.
 */
namespace CasualUtilities
{
	using UnityEngine;

	public static class DirectionsExtension
	{
		public static Vector3 Vector (this Direction p_direction)
				{
			switch (p_direction) {
			case Direction.None:
				return new Vector3 (0.0f, 0.0f, 0.0f);
			case Direction.Center:
				return new Vector3 (0.0f, 0.0f, 0.0f);
			case Direction.Up:
				return new Vector3 (0.0f, 1.0f, 0.0f);
			case Direction.Down:
				return new Vector3 (0.0f, -1.0f, 0.0f);
			case Direction.Left:
				return new Vector3 (-1.0f, 0.0f, 0.0f);
			case Direction.Right:
				return new Vector3 (1.0f, 0.0f, 0.0f);
			// None, Center and any other value map to the zero vector.
			default:
				return new Vector3 (0.0f, 0.0f, 0.0f);
			}
		}
	}
}
