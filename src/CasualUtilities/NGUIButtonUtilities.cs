/*
 * Makes an NGUI button look the same in every state by assigning one sprite or one color to all
 * four states. A null button is ignored.
 */
namespace CasualUtilities
{
	using UnityEngine;

	/// <summary>
	/// Extension to manipulate NGUI's buttons.
	/// </summary>
	public static class NGUIButtonUtilities {

		public static void ChangeAllSprites(UIButton button, string spriteName)
		{
			if(button == null) {
				return;
			}

			button.normalSprite = spriteName;
			button.hoverSprite = spriteName;
			button.pressedSprite = spriteName;
			button.disabledSprite = spriteName;
		}

		public static void ChangeAllColors(UIButtonColor button, Color newColor)
		{
			if(button == null) {
				return;
			}

			button.defaultColor = newColor;
			button.hover = newColor;
			button.pressed = newColor;
			button.disabledColor = newColor;
		}
	}
}
