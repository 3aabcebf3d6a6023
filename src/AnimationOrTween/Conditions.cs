using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// The conditions for disabling the game object.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Signs match Direction: -1 for reverse, 1 for forward, 0 for neither.
		/// </summary>
		DisableAfterReverse = -1,	// Only disable if the direction is set to 'reverse'
		DoNotDisable = 0,			// Leave the game object active when done playing
		DisableAfterForward = 1,	// Only disable the game object if the direction is set to 'forward'
	}

	/// <summary>
	/// The condition for enabling and playing the tween.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing is 0, so an unset field behaves as DoNothing.
		/// </summary>
		DoNothing = 0,				// Do nothing if the tween is disabled
		EnableThenPlay = 1,			// Enable the object and play the tween forward
		IgnoreDisabledState = 2,	// Keep the tween disabled, but play it anyway (like an animation)
	}
}
