using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
	/// <summary>
	/// Finds the companion app, Djinn House (RalverexConst.bundleID), on the device.
	/// </summary>
	public static class AppDetector
	{
		public static string PopupInstallDjinnHouseKey = "PopupInstallDjinnHouse";

		/// <summary>
		/// Launches Djinn House when it is installed; otherwise offers to open its store page.
		/// </summary>
		public static void LaunchOrProposeInstallDjinnHouse()
		{
			if (Device.InstalledApps.Launch(RalverexConst.bundleID))
				return;

			List<EventDelegate> onYes = new List<EventDelegate>() { new EventDelegate(() => Application.OpenURL(StorePageUrl(RalverexConst.bundleID, RalverexConst.itunesStoreID))) };
			PopUpTools.CreateYesNoBox(LocalizationManager.Get(PopupInstallDjinnHouseKey), onYes, null);
		}

		/// <summary>An app's store page: the App Store's on an iPhone, else Google Play's.</summary>
		internal static string StorePageUrl(string _bundleID, string _itunesStoreID)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
				return "itms-apps://itunes.apple.com/app/id" + _itunesStoreID;
			return "market://details?id=" + _bundleID;
		}
	}
}
