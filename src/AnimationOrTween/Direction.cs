namespace AnimationOrTween
{
	/// <summary>
	/// Play the tween forward or inversely.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		/// <summary>
		/// Toggle is 0, so an unset Direction reads as Toggle.
		/// </summary>
		Toggle = 0,
		Forward = 1,
	}
}
