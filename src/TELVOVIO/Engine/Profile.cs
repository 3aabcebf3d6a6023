/*
 * Handles logging out from the menu profile. ShowConfirmLogout opens a yes/no box whose yes runs
 * Logout. Logout first fires the OnClickLogout delegates, then ends the server session through
 * AccountManager, or goes straight to success when nobody is logged in. Success clears the
 * training and anonymous offline modes, fires OnSuccessLogout and brings back the login form.
 * Failure fires OnFailLogout and shows the server's message under the localized fail title.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
	/// <summary>
	/// The player's profile in the menu: asks before logging out, then brings the login form back.
	/// </summary>
	public class Profile : BaseMonoBehaviour
	{
		[Serializable]
		public class LocalizationKeys
		{
			[LocalizationKey]
			public string ConfirmLogout = "ConfirmLogout";
			[LocalizationKey]
			public string LogoutFailTitle = "LogoutFailTitle";
		}

		[HideInInspector]
		public MenuActions menu;

		public List<EventDelegate> OnClickLogout = new List<EventDelegate>();
		public List<EventDelegate> OnSuccessLogout = new List<EventDelegate>();
		public List<EventDelegate> OnFailLogout = new List<EventDelegate>();

		public LocalizationKeys localizationKeys = new LocalizationKeys();

		public void ShowConfirmLogout()
		{
			List<EventDelegate> onYes = new List<EventDelegate>() { new EventDelegate(Logout) };
			PopUpTools.CreateYesNoBox(LocalizationManager.Get(localizationKeys.ConfirmLogout), onYes, null);
		}

		private void Logout()
		{
			EventDelegate.Execute(OnClickLogout);

			// Training and guest modes may have no server session to close.
			if (Singleton<AccountManager>.Instance.IsLoggedIn)
				Singleton<AccountManager>.Instance.Logout(OnLogoutSuccess, OnLogoutFail);
			else
				OnLogoutSuccess();
		}

		private void OnLogoutSuccess()
		{
			OfflineModeManager.SetTraining(false);
			OfflineModeManager.SetAnonymous(false);
			EventDelegate.Execute(OnSuccessLogout);

			// menu is hidden from the Inspector, so other code must assign it before a logout can
			// succeed here.
			menu.ShowLogin();
			Singleton<LoginFormManager>.Instance.ActivateLogin();
		}

		private void OnLogoutFail(string _errorMessage)
		{
			EventDelegate.Execute(OnFailLogout);
			ErrorHandler.DisplayMaskedMessage(LocalizationManager.Get(localizationKeys.LogoutFailTitle), _errorMessage);
		}
	}
}
