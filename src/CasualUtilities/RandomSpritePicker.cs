/*
 * At Start, assigns Atlas to the UISprite on this object and sets a sprite name picked by
 * Randomizer from Identifiers.
 */
namespace CasualUtilities
{
	using System.Collections.Generic;
	using UnityEngine;

	public class RandomSpritePicker : MonoBehaviour
	{
		public UIAtlas Atlas;
		public List<string> Identifiers;

		void Start ()
		{
			var widget = GetComponent<UISprite>();
			// Identifiers must not be null. An empty list leaves the sprite unchanged.
			if(widget != null && Identifiers.Count>0 && Atlas != null)
			{
				widget.atlas = Atlas;
				widget.spriteName = Randomizer.GetRandomElementFromCollection<string>(Identifiers);
			}
		}
	}
}
