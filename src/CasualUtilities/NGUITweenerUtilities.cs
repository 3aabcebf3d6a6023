/*
 * Replays an NGUI tween from its very start, enabling it first.
 */
namespace CasualUtilities
{
	using UnityEngine;

	public static class NGUITweenerUtilities
	{
		public static void RestartTween(UITweener tween)
		{
			tween.ResetToAbsoluteBeginning();
			tween.enabled = true;
			tween.PlayForward();
		}
	}
}
