/*
 * Screen-relative directions, with None for no direction and Center for the middle.
 */
using UnityEngine;

namespace CasualUtilities{
	public enum Direction{
        None,
		Center,
		Up,
		Down,
		Left,
		Right
	};
}
