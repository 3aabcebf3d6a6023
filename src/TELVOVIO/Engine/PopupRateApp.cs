using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
	/// <summary>
	/// Asks the player to rate the game on its store page; once accepted it is not asked again
	/// unless forced.
	/// </summary>
	public static class PopupRateApp
	{
		public static string PopupRateAppKey = "PopupRateApp";
		/// <summary>The game's App Store id, for its store page on an iPhone.</summary>
		public static string itunesStoreID = "YOUR_ITUNES_STORE_ID";
		const string RatedPref = "PopupRateAppDone";

		public static void Show(bool _force)
		{
			if (!_force && PlayerPrefs.GetInt(RatedPref, 0) == 1)
				return;

			List<EventDelegate> onYes = new List<EventDelegate>() { new EventDelegate(() =>
			{
				PlayerPrefs.SetInt(RatedPref, 1);
				Application.OpenURL(AppDetector.StorePageUrl(Application.identifier, itunesStoreID));
			}) };
			PopUpTools.CreateYesNoBox(LocalizationManager.Get(PopupRateAppKey), onYes, null);
		}
	}
}
