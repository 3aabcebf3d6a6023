using System;
using UnityEngine;

namespace TELVOVIO.Engine
{
	/// <summary>
	/// The login form: one button per way in (game server account, guest, offline training); the
	/// menu goes on once the chosen login completes.
	/// </summary>
	public class LoginFormManager : Singleton<LoginFormManager>
	{
		[Serializable]
		public class LocalizationKeys
		{
			[LocalizationKey]
			public string LoginFailTitle = "LoginFailTitle";
		}

		[HideInInspector]
		public MenuActions menu;

		/// <summary>
		/// The form itself, a child kept inactive until ActivateLogin.
		/// </summary>
		public GameObject form;
		public UILabel emailLabel;
		public UILabel passwordLabel;

		public LocalizationKeys localizationKeys = new LocalizationKeys();

		private PopUpToolsManager.CreateBoxCall m_popupCall;

		public void ActivateLogin()
		{
			// Training chosen earlier in this session stands until logout: the menu goes on.
			if (OfflineModeManager.IsTraining())
			{
				GoOn();
				return;
			}
			form.SetActive(true);
		}

		public void OnClickLogin()
		{
			OfflineModeManager.SetTraining(false);
			ShowLoader();
			Singleton<AccountManager>.Instance.Login(emailLabel.text, passwordLabel.text, OnLoginSuccess, OnLoginFail);
		}

		public void OnClickGuest()
		{
			OfflineModeManager.SetTraining(false);
			ShowLoader();
			Singleton<AccountManager>.Instance.LoginAsGuest(OnLoginSuccess, OnLoginFail);
		}

		public void OnClickTraining()
		{
			OfflineModeManager.SetAnonymous(false);
			OfflineModeManager.SetTraining(true);
			GoOn();
		}

		private void ShowLoader()
		{
			m_popupCall = Singleton<PopUpToolsManager>.Instance.CreateDelayedLoadingBox(LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.LoginLoaderDefault), 0f);
		}

		/// <summary>
		/// AccountManager's login has read the account by now.
		/// </summary>
		private void OnLoginSuccess()
		{
			Singleton<PopUpToolsManager>.Instance.CancelOrClosePopUp(m_popupCall);
			GoOn();
		}

		private void OnLoginFail(string _errorMessage)
		{
			Singleton<PopUpToolsManager>.Instance.CancelOrClosePopUp(m_popupCall);
			ErrorHandler.DisplayMaskedMessage(LocalizationManager.Get(localizationKeys.LoginFailTitle), _errorMessage);
		}

		private void GoOn()
		{
			form.SetActive(false);
			menu.ShowMenu();
		}
	}
}
