/*
 * Drives the main menu scene from login through to leaving for the game. Start wires the account,
 * profile and localization systems, shows the login or menu panel, and preloads the game scene
 * without activating it. The play path runs LaunchGameOrShowShop, then LaunchGame,
 * CheckGameVersion, CheckUserAccount and CheckTransaction. Each step is a callback of the previous
 * server request, and the last one plays a resource animation and hands the preloaded scene to a
 * transition object. Every failing step calls ShowLaunchGameButton, which closes the shared
 * loading box in m_popupCall and removes the click blocker. Back-key handlers are pushed and
 * removed in pairs (menu/logout, shop, discovery) through AndroidKeysManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using TELVOVIO.ClanOfTheCloud;
using TELVOVIO.Engine;
using UnityEngine;

namespace TELVOVIO.Engine
{
	public class MenuActions : BaseMonoBehaviour
	{
		/// <summary>
		/// Each field's default value is the localization key it looks up, so OpenDjinnhouse gets
		/// its popup title through LocalizationManager.Get on this value.
		/// </summary>
		[Serializable]
		public class LocalizationKeys
		{
			[LocalizationKey]
			public string PopupExitToDjinnHouse = "PopupExitToDjinnHouse";
		}

		public UILabel okLabel;
		public UILabel playLabel;
		public Tweener shopPanel;
		public Tweener playButton;
		public Tweener topArea;
		public Tweener bottomArea;
		public GameObject loaderPanel;
		/// <summary>
		/// Taken from loaderPanel in Awake; it stays null when loaderPanel is unset, and HideLoader
		/// relies on it.
		/// </summary>
		private Tweener loaderTween;
		public GameObject shopOverlay;

		public Tweener discoveryPanel;

		public Tweener loginPanel;
		public Tweener menuPanel;
		public ProfileAvatar avatarButton;

		public UISprite iconPing;
		public UILabel labelPing;
		public UITexture background;

		public Profile profil;
		public LoginFormManager loginFormManager;

		public bool isDjinnHouse;

		/// <summary>
		/// True while the shop panel is open, so ShowShopIfAlreadyShown can reopen it; set in
		/// ShowShop and cleared in CloseShop.
		/// </summary>
		private bool shopShown;

		// Actions menu latéral droit
		public GameObject menuSideButtons;
		public UISprite languetteMenuSideButtons;
		public GameObject buttonDiscovery;
		public GameObject buttonSettings;
		public GameObject buttonLeaderboard;
		public GameObject buttonDjinnHouse;

		public Movie movie;

		[HideInInspector]
		public List<EventDelegate> OnClickLogout;

		[HideInInspector]
		public List<EventDelegate> OnSuccessLogout;

		[HideInInspector]
		public List<EventDelegate> OnFailLogout;

		public GameObject prefabPopupInstallDjinnhouse;
		public GameObject prefabPopupChooseDream;
		public GameObject prefabPopupFinConcours;

		/// <summary>
		/// Game scene load started by PreloadGame with activation held back; it stays null when no
		/// game scene name is configured.
		/// </summary>
		private AsyncOperation m_async;
		public GameObject m_transitionPrefab;

		public ShopActions shopActions;

		public GameObject EnerdjinnsGoOut;
		public GameObject TokensGoOut;

		public ParticleSystem ParticuleGoOut;
		public SoundElement ParticuleGoOutSound;
		public SoundElement BoosterGoOutSound;
		public SoundElement BoosterGoOutEndSound;
		/// <summary>
		/// Time.time of the last booster token sound, used to keep those sounds at least 0.15 s
		/// apart.
		/// </summary>
		float BoosterGoOutTime = 0f;

		public Transform EnerdjinnsIcon;
		public Transform BoosterTokensIcon;

		public Transform GoOutMenuTargetTransform;
		public Transform GoOutShopTargetTransform;
		/// <summary>
		/// Where the launch animation flies resources to. ShowShop points it at the shop target and
		/// LaunchGameOrShowShop at the menu target, and LaunchGameAnimation needs one of them to
		/// have run first.
		/// </summary>
		Transform GoOutTargetTransform;

		public GameObject clickBlocker;
		/// <summary>
		/// Loading box opened by LaunchGame and closed by whichever later step ends the launch
		/// attempt.
		/// </summary>
		private PopUpToolsManager.CreateBoxCall m_popupCall;

		public LocalizationKeys localizationKeys = new LocalizationKeys();

		/// <summary>
		/// Gives the profile and login form a back-reference to this menu and hands the ping
		/// widgets to the offline manager. It then starts the self-rescheduling label refresh.
		/// </summary>
		private void Awake()
		{
			if (profil != null)
				profil.menu = this;
			if (loginFormManager != null)
				loginFormManager.menu = this;
			if (loaderPanel != null)
				loaderTween = loaderPanel.GetComponent<Tweener>();
			var offlineModeManager = Singleton<OfflineModeManager>.Instance;
			if (offlineModeManager != null)
			{
				offlineModeManager.ping_sprite = iconPing;
				offlineModeManager.ping_label = labelPing;
			}

			UpdateLabels();
		}

		void Start()
		{
			MenuParameters menuParameters = MenuParameters.Get();
			background.mainTexture = menuParameters.skinParams.menuBackground;

			if ( menuParameters.MapPrefab != null )
				NGUITools.AddChild(UIRoot.list[0].gameObject, menuParameters.MapPrefab);

			if (menuParameters.ifThereIsTutorialScene.tutorialCheckerPrefab != null)
				Instantiate(menuParameters.ifThereIsTutorialScene.tutorialCheckerPrefab);

			// The Contains check keeps the menu translation file from being added twice when the
			// scene is loaded again. UpdateCSVFiles then reloads the texts with the file included.
			if (menuParameters.localizationFile != null && !Singleton<LocalizationManager>.Instance.m_localizationFiles.Contains(menuParameters.localizationFile))
			{//Add menu translation file
				Singleton<LocalizationManager>.Instance.m_localizationFiles.Add(menuParameters.localizationFile);
				Singleton<LocalizationManager>.Instance.UpdateCSVFiles();
			}

			// CheckLogin removes itself from this callback when it runs, so it reacts to one setup
			// completion.
			Singleton<AccountManager>.Instance.AddCallbackOnSetupComplete = CheckLogin;

			// Forwards the logout listeners set on this component to the profile, which raises the
			// logout events.
			profil.OnClickLogout.AddRange(OnClickLogout);
			profil.OnSuccessLogout.AddRange(OnSuccessLogout);
			profil.OnFailLogout.AddRange(OnFailLogout);
			loginPanel.Show(true);

			shopPanel.Hide(true);

			// Refreshes the avatar and leaderboard button after each completed login; OnDestroy
			// removes this listener.
			EventDelegate.Add(Singleton<AccountManager>.Instance.OnLoginComplete, UpdateUserInfos);
			UpdateAvatarButton();


			//Check login
			if (Singleton<AccountManager>.Instance.IsLoggedIn == false
				&& OfflineModeManager.IsAnonymous() == false)
			{
				// A user who is neither logged in nor anonymous gets the login form. Otherwise the
				// menu is shown as soon as the account manager is ready, and CheckLogin covers the
				// case where setup finishes later.
				Singleton<LoginFormManager>.Instance.ActivateLogin();
			}
			else if (Singleton<AccountManager>.Instance.IsReadyToLogin())
			{
				ShowMenu();
			}

            if (EnerdjinnsGoOut != null)
                EnerdjinnsGoOut.SetActive(false);
            if (TokensGoOut != null)
                TokensGoOut.SetActive(false);

			// Input is unblocked at start; LaunchGame and LaunchGameAnimation block it and
			// ShowLaunchGameButton unblocks it again.
			clickBlocker.SetActive(false);

			StartCoroutine(PreloadGame());
		}

		public void UpdateLabels()
		{
			// Schedules the next call before anything else, so the refresh keeps repeating every
			// 0.9 s even while the object is inactive or no bonus data exists yet.
			Invoke("UpdateLabels", 0.9f);

            if (gameObject.activeInHierarchy
				&& Singleton<AccountManager>.Instance.userAccount.playerCrystalMultiplier != null)
			{
				string playLabelStr = LocalizationManager.Get("Play");
				okLabel.text = playLabelStr;
				playLabel.text = playLabelStr;

				DateTime dtEndBonus = CloudBuilderManager.IsoStringToDateTime(Singleton<AccountManager>.Instance.userAccount.playerCrystalMultiplier.endBonusMultiplierTime);
                // Adds the stored offset to the local UTC clock to estimate the server's current
                // time, which the bonus end time is compared against.
                DateTime dtCurrServ = DateTime.UtcNow.Add( Singleton<AccountManager>.Instance.userAccount.deltaTimeWithServer );
				
				TimeSpan diff = dtEndBonus - dtCurrServ;

				string text;
				// While a crystal multiplier bonus is running, both labels show "Play" followed by
				// the remaining minutes and seconds in NGUI bold/colour markup. TimeSpan.Minutes
				// is only the minutes component, so 1 h 05 min 03 s displays as 05:03.
				if (diff > new TimeSpan(0))
				{
					text = diff.Minutes.ToString().FillWithZeros(2) + ":" + diff.Seconds.ToString().FillWithZeros(2);
					okLabel.text = playLabelStr + " [b][c][fad500]" + text + "[-][/c][/b]";
					playLabel.text = playLabelStr + " [b][c][fad500]" + text + "[-][/c][/b]";
				}
				else
				{
					okLabel.text = playLabelStr;
					playLabel.text = playLabelStr;
				}
			}
		}

		/// <summary>
		/// Copies the absolute offsets of all four anchors from one sprite to another. Nothing
		/// changes unless both objects carry a UISprite.
		/// </summary>
		private void SetObjectAnchors(GameObject _anchorsToSet, GameObject _fromAnchors)
		{
			UISprite anchorToSet = _anchorsToSet.GetComponent<UISprite>();
			UISprite fromAnchors = _fromAnchors.GetComponent<UISprite>();

			if (anchorToSet != null && fromAnchors != null)
			{
				anchorToSet.bottomAnchor.absolute = fromAnchors.bottomAnchor.absolute;
				anchorToSet.topAnchor.absolute = fromAnchors.topAnchor.absolute;
				anchorToSet.leftAnchor.absolute = fromAnchors.leftAnchor.absolute;
				anchorToSet.rightAnchor.absolute = fromAnchors.rightAnchor.absolute;
			}
		}

        private IEnumerator PreloadGame()
        {
            MenuParameters menuParameters = MenuParameters.Get();

            if (!menuParameters.gameSceneName.IsNullOrEmpty())
            {
                m_async = SceneLoader.LoadSceneAsync(menuParameters.gameSceneName, null);
                // The scene loads in the background but is not switched to; the operation is
                // handed to the transition object in LaunchPreloadedGame.
                m_async.allowSceneActivation = false;
                yield return m_async;
            }
        }

		void OnEnable()
		{
			// Each handler is registered and then called once at once, so the buttons match the
			// current offline and training state; OnDisable removes both handlers.
			OfflineModeManager.AddOfflineDelegate(OnSetOffline, false);
			OnSetOffline();

			OfflineModeManager.AddTrainingDelegate(OnSetTraining, false);
			OnSetTraining();

            if (EnerdjinnsGoOut != null)
                EnerdjinnsGoOut.SetActive(false);
            if (TokensGoOut != null)
                TokensGoOut.SetActive(false);
		}

		void OnDisable()
		{
			OfflineModeManager.RemoveOfflineDelegate(OnSetOffline);
			OfflineModeManager.RemoveTrainingDelegate(OnSetTraining);
		}

        public void LaunchPreloadedGame()
        {
			if (Singleton<AnalyticsManager>.Instance != null)
				Singleton<AnalyticsManager>.Instance.GameStart(shopActions.m_nbClicks,shopActions.m_timeCount);
            
            // The transition receives m_async as it is, which is null when PreloadGame found no
            // game scene name.
            GameObject transitionObject = Instantiate(m_transitionPrefab);
            transitionObject.GetComponent<SceneTransition>().Operation = m_async;
        }

		void OnSetOffline()
		{
			UpdateLeaderboardButton();
			if (menuSideButtons)
			{
				// Finds the child by name. If the child is renamed, Find returns null and the
				// GetComponent call throws.
				menuSideButtons.transform.Find("DiscoveryButton").GetComponent<UIButton>().isEnabled = !OfflineModeManager.IsOffline();
			}
		}

		void OnSetTraining()
		{
			UpdateLeaderboardButton();
		}

		void UpdateLeaderboardButton()
		{
			if (menuSideButtons)
			{
				// The leaderboard button is enabled only when the user is logged in to the clan
				// service and the game is online.
				menuSideButtons.transform.Find("LeaderboardButton").GetComponent<UIButton>().isEnabled = CloudBuilderUnity.CClan.isUserLogged() && !OfflineModeManager.IsOffline();
			}
		}

		void CheckLogin()
		{
			Singleton<AccountManager>.Instance.RemoveCallbackOnSetupComplete = CheckLogin;

			// Only a logged-in user gets the menu here. The account is then refreshed with an
			// empty success handler and a masked error message on failure.
			if (Singleton<AccountManager>.Instance.IsLoggedIn)
			{
				ShowMenu();
				Singleton<AccountManager>.Instance.GetUserAccount(delegate { }, delegate(string _errorMessage) { ErrorHandler.DisplayMaskedMessage(LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.GetProfileFail), _errorMessage); });
			}
		}

		public void ShowMenu()
		{
			loginPanel.Hide(true);
			menuPanel.Show(false);
			movie.PlayMovie();

			// The one-time popups are skipped in training mode. Any chosen dream counts as having
			// seen the choose-dream prompt.
			if (!OfflineModeManager.IsTraining())
			{
				if ((int)Singleton<AccountManager>.Instance.userAccount.chosenDream > 0)
					Singleton<AccountManager>.Instance.bAlreadySeeChooseDream = true;

                if (!Singleton<AccountManager>.Instance.bAlreadySeeChooseDream)
                {
                    // The choose-dream popup appears once the player has at least 2 games counted
                    // and hasn't seen it yet. It is built with an empty title and description from
                    // its own prefab, and confirming opens the dream selection web page.
                    if ((int)Singleton<AccountManager>.Instance.userAccount.gamesPlayedToShowBoosters >= 2)
                    {
                        Singleton<AccountManager>.Instance.bAlreadySeeChooseDream = true;

                        string title = string.Empty;
                        string desc = string.Empty;

                        // The menu is set up once, by the _ShowMenu call right after this block,
                        // so the popup's buttons don't run it again.
                        List<EventDelegate> callbacksConfirm = new List<EventDelegate>() { new EventDelegate(GoChooseDreamOnWebsite) };
                        List<EventDelegate> callbacksCancel = new List<EventDelegate>();
                        PopUpTools.CreateDialogBox(title, desc, callbacksConfirm, callbacksCancel, null, string.Empty, true, prefabPopupChooseDream);
                    }
                }
                else if (!Singleton<AccountManager>.Instance.bAlreadySeeUseToken
                    && Singleton<DreamManager>.Instance.dream != null
                    && Singleton<DreamManager>.Instance.dream.IntDreamTickets > 0)
                {
                    // Reached only when the choose-dream prompt has already been seen. It opens
                    // the crystal info once if the current dream has at least one ticket.
                    Singleton<PlayerResources>.Instance.OpenCrystalInfos();
                    Singleton<AccountManager>.Instance.bAlreadySeeUseToken = true;
                }
			}

            _ShowMenu();
        }

		private void _ShowMenu()
		{
			// Makes the back key ask to confirm logout while the menu is shown; HideMenu removes
			// this handler.
			AndroidKeysManager.PushMethod(profil.ShowConfirmLogout, true);

			playButton.Show(true);
			topArea.Show(false);
			bottomArea.Show(false);

			menuSideButtons.transform.Find("DjinnhouseButton/Pastille").gameObject.SetActive(false);

			if (Singleton<GlobalGameSettingsManager>.Instance != null)
			{
				// When the settings ask to start on the shop and boosters are unlocked, the menu
				// goes straight into LaunchGameOrShowShop. Since the same condition holds there,
				// the shop opens.
				if (Singleton<GlobalGameSettingsManager>.Instance.m_startMenuWithShop
				    && (int)Singleton<AccountManager>.Instance.userAccount.gamesPlayedToShowBoosters >= (int)Singleton<AccountManager>.Instance.neededGamesPlayedToShowBoosters)
					LaunchGameOrShowShop();
			}

			// The rate-app popup shows after a game has been played, whenever the count modulo 21
			// equals 20, that is at 20, 41, 62 and so on.
			if (Singleton<GlobalGameSettingsManager>.Instance && Singleton<GlobalGameSettingsManager>.Instance.m_hasPlayed && Singleton<AccountManager>.Instance && (int)Singleton<AccountManager>.Instance.userAccount.gamesPlayedToShowBoosters % 21 == 20)
			{
				PopupRateApp.Show(false);
			}

		}

        public void GoChooseDreamOnWebsite()
        {
            Singleton<AccountManager>.Instance.OpenUrl(AccountManager.eRalverexUrls.RalverexWebsiteChooseDream);
        }

		public void InstallerDjinnHouse()
		{
			AppDetector.LaunchOrProposeInstallDjinnHouse();
		}

		public void HideMenu()
		{
			AndroidKeysManager.RemoveMethod(profil.ShowConfirmLogout);

			topArea.Hide(false);
			menuPanel.Hide(false);
		}

		public void CloseShop()
		{
			shopPanel.Hide(false);
			playButton.Show(false);
			shopShown = false;

			// onCloseShop listeners run after the shop has been hidden and the play button shown
			// again.
			EventDelegate.Execute(onCloseShop);

			AndroidKeysManager.RemoveMethod(CloseShop);
		}

        public void HideShopOverlay()
        {
            shopOverlay.SetActive(false);
        }

		public void ShowShopIfAlreadyShown()
		{
			if (shopShown)
				ShowShop();
		}

		public void ShowShop()
        {
            //Send log if Analytic Manager is present
            if ( Singleton<AnalyticsManager>.Instance != null )
            {
                Singleton<AnalyticsManager>.Instance.OpenPageEvents("Shop (MenuScene)");
            }
			// The back key closes the shop while it is open; CloseShop removes this handler.
			AndroidKeysManager.PushMethod(CloseShop, true);

			GoOutTargetTransform = GoOutShopTargetTransform;

			playButton.Hide(false);

			shopPanel.Show(false);

            shopOverlay.SetActive(true);
			shopShown = true;
		}

		public void LaunchGameOrShowShop()
		{
			// Boosters count as enabled when the played-game count reaches the required number, or
			// always in training. Enabled means the shop opens first and the game is launched from
			// there; otherwise the game launches directly.
			Singleton<AccountManager>.Instance.gameStartedWithBoostersEnabled = (int)Singleton<AccountManager>.Instance.userAccount.gamesPlayedToShowBoosters >= (int)Singleton<AccountManager>.Instance.neededGamesPlayedToShowBoosters || OfflineModeManager.IsTraining();

			if(Singleton<AccountManager>.Instance.gameStartedWithBoostersEnabled)
			{
				ShowShop();
			}
			else
			{
				GoOutTargetTransform = GoOutMenuTargetTransform;
				
				//Proposer l'achat de bonus quand l'utilisateur n'a plus d'enerdjinns s'il lance une partie en ligne
				if (!OfflineModeManager.IsTraining() && ((int)Singleton<AccountManager>.Instance.userAccount.enerdjinns <= 0 && (int)Singleton<AccountManager>.Instance.userAccount.enerdjinnsBonus <= 0))
				{
					// Offers an energy purchase only when both the regular and bonus counts are at
					// or below zero. The game launch is still attempted right after, and
					// CheckUserAccount stops it if the combined count is empty.
					Singleton<InAppPurchases>.Instance.AskForEnerdjinnsBonus(false);
				}
				LaunchGame();
			}
		}

		public void LaunchGame()
		{
			clickBlocker.SetActive( true );

			if (Singleton<GlobalGameSettingsManager>.Instance != null)
			{
				// Clears the start-with-shop flag so that returning to the menu later doesn't
				// reopen the shop automatically.
				if (Singleton<GlobalGameSettingsManager>.Instance.m_startMenuWithShop)
					Singleton<GlobalGameSettingsManager>.Instance.m_startMenuWithShop = false;
			}

			// The loading box is kept in m_popupCall so the callback that ends the attempt, on
			// success or failure, can close it.
			m_popupCall = Singleton<PopUpToolsManager>.Instance.CreateDelayedLoadingBox(LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.LoginLoaderDefault), 0f);

			if (OfflineModeManager.IsTraining())
			{
				Singleton<PopUpToolsManager>.Instance.CancelOrClosePopUp(m_popupCall);
				LaunchPreloadedGame();
			}
			else
			{
                CheckGameVersion();
			}
		}

		private void CheckTransaction()
		{
			Singleton<PopUpToolsManager>.Instance.CancelOrClosePopUp(m_popupCall);

			// Adds one to the played-game count on the server. On success the launch animation
			// starts after 1 s; on failure the play button is restored and an error is shown.
			Singleton<AccountManager>.Instance.SetGamesPlayedToShowBoosters((int)Singleton<AccountManager>.Instance.userAccount.gamesPlayedToShowBoosters + 1,
				delegate() { Invoke("WaitAndLaunchGameAnimation", 1f); },
				delegate(string _errorMessage) 
                {
                    ShowLaunchGameButton(m_popupCall);

                    ErrorHandler.DisplayMaskedMessage(LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.CantStartGameTitle), _errorMessage);
                }
			);
		}

		private void CheckUserAccount()
		{
			// Negative booster totals are clamped to 0, so the spend request and the token check
			// never see a negative price.
			ObscuredInt totalBoostersPrice = (ObscuredInt)shopActions.TotalTokens;
			totalBoostersPrice = (ObscuredInt)Mathf.Max(0, (int)totalBoostersPrice);

			// Uses the sum of regular and bonus energy. For example, 0 regular plus 1 bonus
			// passes, while 0 plus 0 stops the launch and opens the energy purchase offer.
			if ((int)Singleton<AccountManager>.Instance.userAccount.enerdjinns + (int)Singleton<AccountManager>.Instance.userAccount.enerdjinnsBonus <= 0)
			{
				ShowLaunchGameButton(m_popupCall);
				Singleton<InAppPurchases>.Instance.AskForEnerdjinnsBonus(true);
			}
			else if ((int)Singleton<AccountManager>.Instance.userAccount.boosterTokens < (int)totalBoostersPrice)
			{
				// With 3 tokens of boosters selected and 2 owned, 2 < 3 stops the launch and opens
				// the booster token purchase offer.
				ShowLaunchGameButton(m_popupCall);
				Singleton<InAppPurchases>.Instance.AskForBoosterTokens(true);
			}
			else
			{
				// The start time is written first, then energy and tokens are spent, and only
				// after both succeed does CheckTransaction count the game. A failure at either
				// server step restores the play button.
				Singleton<AccountManager>.Instance.WriteStartGameDateTime(
					delegate()
					{
						Singleton<AccountManager>.Instance.UserSpendsEnerdjinnAndBoosterTokens((int)totalBoostersPrice,
							delegate() { CheckTransaction(); },
							delegate(string _errorMessage)
							{
                                ShowLaunchGameButton(m_popupCall);
                                ErrorHandler.AddErrorData("errmsg", _errorMessage);
                                ErrorHandler.DisplayMaskedMessage(LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.CantStartGameTitle), LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.CantStartGame));
                            }
						);
					},
					delegate(string error)
					{
						ShowLaunchGameButton(m_popupCall);
                        ErrorHandler.AddErrorData("errmsg", error);
						ErrorHandler.DisplayMaskedMessage(LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.CantStartGameTitle), LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.CantStartGame));
					}
				);
			}
		}

        void CheckGameVersion()
        {
            // The three handlers cover the version being accepted, a newer version being required,
            // and the check failing.
            Singleton<AccountManager>.Instance.CheckVersionMin(CheckGameVersionSucess, CheckGameVersionNew, CheckGameVersionFail, string.Empty);
        }

		void CheckGameVersionSucess()
		{
			// Refreshes the account before checking resources, so CheckUserAccount works on the
			// server's current balances.
			Singleton<AccountManager>.Instance.GetUserAccount(CheckUserAccount, delegate(string _errorMessage)
			{
				ShowLaunchGameButton(m_popupCall);
                ErrorHandler.AddErrorData("errmsg", _errorMessage);
                ErrorHandler.DisplayMaskedMessage(LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.CantStartGameTitle), LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.GetProfileFail));
			});
		}

		void CheckGameVersionNew()
		{
			// Only restores the play button and input; the newer-version case shows nothing from
			// this method.
			ShowLaunchGameButton(m_popupCall);
		}

		void CheckGameVersionFail(string _errorMessage)
		{
			string title = LocalizationManager.Get(Singleton<CloudBuilderManager>.Instance.localizationKeys.CotcErrorTitle);
			// The localized network error text is used as a format string with the error message
			// as its argument.
			string desc = string.Format(LocalizationManager.Get(Singleton<CloudBuilderManager>.Instance.localizationKeys.CotcCheckErrorNetworkError), _errorMessage);
			// Retry runs the whole version check again. No restores the play button.
			List<EventDelegate> onYes = new List<EventDelegate>() { new EventDelegate(CheckGameVersion) };
			string labelYes = LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.Retry);
            List<EventDelegate> onNo = new List<EventDelegate>() { new EventDelegate(() => { ShowLaunchGameButton(m_popupCall); }) };
			string labelNo = LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.No);
			ErrorHandler.DisplayMessageWithChoices(title, desc, onYes, labelYes, onNo, labelNo);
		}

        protected void LaunchGameAnimation(SuccessDelegate onSuccess)
        {
			clickBlocker.SetActive( true );

            // Skips the animation and calls onSuccess at once when either fly-out object is
            // missing or in training mode.
            if (EnerdjinnsGoOut == null || TokensGoOut == null || OfflineModeManager.IsTraining())
            {
                onSuccess();
                return;
            }

            EnerdjinnsGoOut.transform.position = EnerdjinnsIcon.position;
            ParticuleGoOut.transform.position = GoOutTargetTransform.position;

            EnerdjinnsGoOut.SetActive(true);
            // The energy icon flies to the target in 1 s with ease-out; particles and sound fire
            // when it arrives.
            TweenPosition tween = TweenPosition.Begin(EnerdjinnsGoOut, 1f, GoOutTargetTransform.position, true);
            tween.method = UITweener.Method.EaseOut;
            tween.PlayForward();
            tween.SetOnFinished(() =>
            {
                EnerdjinnsGoOut.SetActive(false);
                ParticuleGoOut.Emit(100);
				if (ParticuleGoOutSound)
					ParticuleGoOutSound.Play();
                if (shopActions.TotalTokens > 0)
                {
                    // Starts one coroutine per token with delays of i/TotalTokens seconds. For 4
                    // tokens the delays are 0.25, 0.5, 0.75 and 1.0 s, and only the 4th is marked
                    // last, so onSuccess runs once.
                    for (int i = 1; i <= shopActions.TotalTokens; i++)
                        StartCoroutine(LaunchBoosterTokenAnimation(((float)i / (float)shopActions.TotalTokens), onSuccess, i == shopActions.TotalTokens));
                }
                else
                {
                    onSuccess();
                }
            });
            
        }

        protected IEnumerator LaunchBoosterTokenAnimation(float delay, SuccessDelegate onSuccess, bool isLast = false)
        {
            yield return new WaitForSeconds(delay);

            // Each token is a copy of the inactive TokensGoOut template, placed under the
            // template's parent and started from the booster token icon. It is destroyed when its
            // 0.8 s flight ends.
            GameObject token = Instantiate(TokensGoOut);
            NGUITools.AddChildNoPrefab(TokensGoOut.transform.parent.gameObject, token);
            token.transform.position = BoosterTokensIcon.transform.position;
            token.SetActive(true);
            TweenPosition tween = TweenPosition.Begin(token, 0.8f, GoOutTargetTransform.position, true);
            tween.method = UITweener.Method.EaseOut;
            tween.SetOnFinished(() =>
            {
                Destroy(token);
                // The last token started is also the last to land, so the end particles, end sound
                // and onSuccess come after all the others.
                if (isLast)
                {
                    ParticuleGoOut.Stop();
                    ParticuleGoOut.Emit(100);
                    if (BoosterGoOutEndSound)
						BoosterGoOutEndSound.Play();
                    onSuccess();

                }
                else
                {
                    // Keeps token sounds at least 0.15 s apart. With 10 tokens landing 0.1 s
                    // apart, the 1st plays, the 2nd is skipped and the 3rd plays.
                    if (Time.time - BoosterGoOutTime > 0.15f)
                    {
                        if (BoosterGoOutSound)
                            BoosterGoOutSound.Play();
                        BoosterGoOutTime = Time.time;
                    }
                }
            });
        }

        protected void WaitAndLaunchGameAnimation()
        {
            // Waits 1 s after the animation before handing the preloaded scene to the transition.
            LaunchGameAnimation(() => { Invoke("LaunchPreloadedGame", 1f); });
        }

		private void ShowLaunchGameButton(PopUpToolsManager.CreateBoxCall _popupCall = null)
		{
			// Shared end of every failed launch step: closes the loading box and unblocks input so
			// the player can press play again.
			Singleton<PopUpToolsManager>.Instance.CancelOrClosePopUp( _popupCall);
			clickBlocker.SetActive( false );
		}

		public void ShowLoader(string loaderMessage = "")
		{
		}

		public void UpdateUserInfos()
		{
			// Clears the seen flags on each completed login, so the install and choose-dream
			// prompts can appear again for the new session.
			Singleton<AccountManager>.Instance.bAlreadySeeInstallDjinnHouse = false;
            Singleton<AccountManager>.Instance.bAlreadySeeChooseDream = false;
			UpdateAvatarButton();
			UpdateLeaderboardButton();
		}

		public void UpdateAvatarButton()
		{
			avatarButton.SetAvatar(Singleton<AccountManager>.Instance.userAccount.avatar);
		}

		public void ToggleDiscovery()
		{
			// The page-open logs are sent only when the panel is about to open.
			if (discoveryPanel.InHiddenState)
			{
				if (Singleton<LogRequestManager>.Instance != null)
				{
					Singleton<LogRequestManager>.Instance.SendLogPanelOpen( "Discovery (MenuScene)" );
				}

				//Send log if Analytic Manager is present
				if ( Singleton<AnalyticsManager>.Instance != null )
				{
					Singleton<AnalyticsManager>.Instance.OpenPageEvents("Discovery (MenuScene)");
				}
			}
			
			// Toggle returns true when the panel is now shown, and then the back key closes it;
			// otherwise the handler is removed.
			if (discoveryPanel.Toggle(false))
				AndroidKeysManager.PushMethod(ToggleDiscovery, true);
			else
				AndroidKeysManager.RemoveMethod(ToggleDiscovery);
		}

		public void ToggleLeaderboard()
		{
			// Logs are sent only when the leaderboard is opening; OpenLeaderboard is called in
			// both states.
			if (GameLeaderboard.IsHidden)
			{
				if (Singleton<LogRequestManager>.Instance != null )
				{
					Singleton<LogRequestManager>.Instance.SendLogPanelOpen( "Leaderboard (MenuScene)" );
				}
				
				//Send log if Analytic Manager is present
				if ( Singleton<AnalyticsManager>.Instance != null )
				{
					Singleton<AnalyticsManager>.Instance.OpenPageEvents("Leaderboard (MenuScene)");
				}
			}

			GameLeaderboard.OpenLeaderboard();
		}

		public void ToggleSettings()
		{
			GlobalGameSettingsManager.Toggle();
		}

        public void OpenRalverexWebsite()
        {
            Singleton<AccountManager>.Instance.OpenUrl(AccountManager.eRalverexUrls.RalverexWebsiteDreamProgress);
        }

		public void OpenDjinnhouse()
		{
			string popupTitle = LocalizationManager.Get(localizationKeys.PopupExitToDjinnHouse);

			List<EventDelegate> onYes = new List<EventDelegate>();
			onYes.Add(new EventDelegate(() =>
			{
				if (Singleton<LogRequestManager>.Instance != null)
					Singleton<LogRequestManager>.Instance.SendLog("Launch djinnhouse from MenuScene");

				if (Singleton<AnalyticsManager>.Instance != null)
					Singleton<AnalyticsManager>.Instance.GameLaunched("Djinnhouse");
				
                AppDetector.LaunchOrProposeInstallDjinnHouse();
			}));

			// Only the Yes choice has an action: it logs and then launches or proposes installing
			// the companion app.
			PopUpTools.CreateYesNoBox(popupTitle, onYes, null);
		}

		public void HideLoader()
		{
			loaderTween.Hide(false);
		}

		public void LaunchGameFromShop()
		{
			// Hides the shop and restores the play button, and runs the onCloseShop listeners.
			CloseShop();
			ShowLoader();
		}

		public void ShowLogin()
		{
			HideMenu();
			loginPanel.Show(false);
		}

		void OnDestroy()
		{
			// Removes the login listener added in Start.
			EventDelegate.Remove(Singleton<AccountManager>.Instance.OnLoginComplete, UpdateUserInfos);
		}

		/// <summary>
		/// Listeners run by CloseShop each time the shop closes.
		/// </summary>
		public List<EventDelegate> onCloseShop = new List<EventDelegate>();
	}
}
