using System.Collections.Generic;
using TELVOVIO.Engine;
using UnityEngine;
using static SceneTools;

/// <summary>
/// "Menu Principal": the menu (MenuActions on "Menu") with its login form, panels, profile, side
/// buttons, shop and launch animation objects; the level map; the XP bar; and MapID and Experience,
/// which the game scene reads and so are kept across scene loads.
/// </summary>
public static class MenuScene
{
	/// <summary>
	/// The level each map level needs, by level number (index 0 is unused: map ids start at 1).
	/// </summary>
	public static readonly int[] RequiredLevels = { 0, 1, 2, 3 };

	public static void Build()
	{
		GameObject uiRoot = UIRootWithCamera("UI Root", true);
		GameObject menuGo = Child(uiRoot, "Menu");
		MenuActions menu = menuGo.AddComponent<MenuActions>();
		// Lists Unity serializes; Start appends them to the profile's. BuildMap adds the map's
		// CloseMap to the logout ones, so a logout closes the map.
		menu.OnClickLogout = new List<EventDelegate>();
		menu.OnSuccessLogout = new List<EventDelegate>();
		menu.OnFailLogout = new List<EventDelegate>();

		menu.background = Child<UITexture>(menuGo, "Background");
		menu.movie = Child<Movie>(menuGo, "Movie");

		BuildLogin(menuGo, menu);
		BuildMenuPanel(menuGo, menu);
		BuildShop(menuGo, menu);

		menu.discoveryPanel = Panel(menuGo, "DiscoveryPanel");
		Label(menu.discoveryPanel.gameObject, "DiscoveryText", "Discover the other Ralverex games");
		Clickable(menu.discoveryPanel.gameObject, "DiscoveryCloseButton", "Close", menu, "ToggleDiscovery");

		menu.loaderPanel = Panel(menuGo, "LoaderPanel").gameObject;
		Label(menu.loaderPanel, "LoaderText", "Loading...");
		menu.clickBlocker = Pic(menuGo, "ClickBlocker", "ClickBlocker").gameObject;

		// The launch animation: an enerdjinn, then one token per booster token, fly to the target.
		menu.EnerdjinnsGoOut = Pic(menuGo, "EnerdjinnsGoOut", "Enerdjinn").gameObject;
		menu.TokensGoOut = Pic(menuGo, "TokensGoOut", "BoosterToken").gameObject;
		menu.ParticuleGoOut = Child<ParticleSystem>(menuGo, "ParticuleGoOut");
		menu.ParticuleGoOutSound = Sound(menuGo, "ParticuleGoOutSound");
		menu.BoosterGoOutSound = Sound(menuGo, "BoosterGoOutSound");
		menu.BoosterGoOutEndSound = Sound(menuGo, "BoosterGoOutEndSound");
		menu.GoOutMenuTargetTransform = menu.playButton.transform;

		menu.prefabPopupInstallDjinnhouse = PopupPrefab("PopupInstallDjinnhouse", "Djinn House", "Install Djinn House, the Ralverex companion app?", "Install", true);
		menu.prefabPopupChooseDream = PopupPrefab("PopupChooseDream", "Choose your dream", "Choose on the website the dream your crystals will win tickets for.", "Choose", true);
		menu.prefabPopupFinConcours = PopupPrefab("PopupFinConcours", "The contest is over", "See the results on the website.", "OK", false);
		menu.m_transitionPrefab = Host.CreatePrefab("SceneTransition");
		menu.m_transitionPrefab.AddComponent<SceneTransition>();

		BuildMap(uiRoot, menu);

		GameObject mapId = Root("MapID");
		MapID mapIdComponent = mapId.AddComponent<MapID>();
		mapIdComponent.m_dontDestroyOnLoad = true;
		mapIdComponent.requiredLevels = new List<int>(RequiredLevels);

		GameObject experience = Root("Experience");
		experience.AddComponent<Experience>().m_dontDestroyOnLoad = true;

		GameObject sceneManager = Root("SceneManager");
		sceneManager.AddComponent<SceneManager>().xpBar = BuildXPBar(menu.menuPanel.gameObject).gameObject;

		Show(mapId, experience, sceneManager, uiRoot);
	}

	/// <summary>
	/// The login panel and its form: e-mail and password (filled in), and one button per way in.
	/// </summary>
	static void BuildLogin(GameObject menuGo, MenuActions menu)
	{
		menu.loginPanel = Panel(menuGo, "LoginPanel");
		LoginFormManager login = Child<LoginFormManager>(menu.loginPanel.gameObject, "LoginForm");
		menu.loginFormManager = login;
		login.form = Child(login.gameObject, "Form", false);
		Label(login.form, "LoginTitle", "Log in");
		login.emailLabel = Label(login.form, "Email", "player@example.com");
		login.passwordLabel = Label(login.form, "Password", "password");
		Clickable(login.form, "LoginButton", "Log in", login, "OnClickLogin");
		Clickable(login.form, "GuestButton", "Play as guest", login, "OnClickGuest");
		Clickable(login.form, "TrainingButton", "Training (offline)", login, "OnClickTraining");
	}

	/// <summary>
	/// The menu panel: the top area (profile, resources, connection, website), the bottom area
	/// (the side buttons), the play button.
	/// </summary>
	static void BuildMenuPanel(GameObject menuGo, MenuActions menu)
	{
		menu.menuPanel = Panel(menuGo, "MenuPanel");
		GameObject menuPanel = menu.menuPanel.gameObject;

		menu.topArea = Panel(menuPanel, "TopArea");
		GameObject top = menu.topArea.gameObject;
		Profile profile = Child<Profile>(top, "Profile");
		menu.profil = profile;
		menu.avatarButton = Child<ProfileAvatar>(profile.gameObject, "AvatarButton");
		menu.avatarButton.avatarSprite = menu.avatarButton.gameObject.AddComponent<UISprite>();
		Clickable(profile.gameObject, "LogoutButton", "Log out", profile, "ShowConfirmLogout");

		GameObject resources = Child(top, "PlayerResources");
		PlayerResources playerResources = resources.AddComponent<PlayerResources>();
		menu.EnerdjinnsIcon = Pic(resources, "EnerdjinnsIcon", "Enerdjinn").transform;
		menu.BoosterTokensIcon = Pic(resources, "BoosterTokensIcon", "BoosterToken").transform;
		Clickable(resources, "CrystalsButton", "Crystals", playerResources, "OpenCrystalInfos");

		menu.iconPing = Pic(top, "Ping", "PingOnline");
		menu.labelPing = Label(top, "PingLabel", "Online");
		Clickable(top, "WebsiteButton", "Website", menu, "OpenRalverexWebsite");

		menu.bottomArea = Panel(menuPanel, "BottomArea");
		GameObject side = Child(menu.bottomArea.gameObject, "MenuSideButtons");
		menu.menuSideButtons = side;
		// The tab opens and closes the side buttons.
		Tweener sideButtons = side.AddComponent<Tweener>();
		sideButtons.type = Tweener.TweenerType.POSITION;
		sideButtons.hiddenOffset = new Vector3(200f, 0f, 0f);
		sideButtons.startHidden = false;
		sideButtons.deactivateWhenHidden = false;
		UIButton tab = Clickable(menu.bottomArea.gameObject, "MenuSideTab", null, sideButtons, "Toggle");
		menu.languetteMenuSideButtons = tab.GetComponent<UISprite>();
		menu.buttonDiscovery = Clickable(side, "DiscoveryButton", "Discovery", menu, "ToggleDiscovery").gameObject;
		menu.buttonLeaderboard = Clickable(side, "LeaderboardButton", "Leaderboard", menu, "ToggleLeaderboard").gameObject;
		menu.buttonSettings = Clickable(side, "SettingsButton", "Settings", menu, "ToggleSettings").gameObject;
		menu.buttonDjinnHouse = Clickable(side, "DjinnhouseButton", "Djinnhouse", menu, "OpenDjinnhouse").gameObject;
		Pic(menu.buttonDjinnHouse, "Pastille", "Pastille");
		UIButton help = Clickable(side, "HelpButton", "Help", null, null);
		help.onClick.Add(new EventDelegate(TutorialScreenActions.ShowTutorial));
		GlobalGameSettingsMainMenu settingsMenu = side.AddComponent<GlobalGameSettingsMainMenu>();
		settingsMenu.menuGrid = side.AddComponent<UIGrid>();
		settingsMenu.helpOption = help.gameObject;

		// Its first click handler is the map's to replace (Map.Start).
		menu.playButton = Panel(menuPanel, "PlayButton");
		UIButton play = menu.playButton.gameObject.AddComponent<UIButton>();
		play.onClick.Add(new EventDelegate(menu, "LaunchGameOrShowShop"));
		menu.playLabel = Label(menu.playButton.gameObject, "PlayLabel", LocalizationManager.Get("Play"));
	}

	/// <summary>
	/// The pre-game shop: one slot per booster MenuParameters prices, the total, launch and close.
	/// </summary>
	static void BuildShop(GameObject menuGo, MenuActions menu)
	{
		menu.shopPanel = Panel(menuGo, "ShopPanel");
		GameObject shopGo = menu.shopPanel.gameObject;
		ShopActions shop = shopGo.AddComponent<ShopActions>();
		menu.shopActions = shop;

		BoosterParameters boosters = MenuParameters.Get().boosterParams;
		if (boosters != null && boosters.prices != null)
		{
			foreach (BoosterParameters.BoosterPrice price in boosters.prices)
			{
				ShopActions.BoosterSlot slot = new ShopActions.BoosterSlot();
				slot.type = price.type;
				slot.button = Clickable(shopGo, "Booster" + price.type, price.type, null, null);
				slot.priceLabel = Label(slot.button.gameObject, "Price", "0");
				slot.selectedMark = Pic(slot.button.gameObject, "Selected", "BoosterSelected", false).gameObject;
				shop.m_boosterSlots.Add(slot);
			}
		}
		shop.m_totalLabel = Label(shopGo, "TotalTokens", "0");
		UIButton ok = Clickable(shopGo, "ShopOkButton", null, menu, "LaunchGame");
		menu.okLabel = Label(ok.gameObject, "OkLabel", LocalizationManager.Get("Play"));
		shop.m_closeButton = Clickable(shopGo, "ShopCloseButton", "Close", menu, "CloseShop");
		menu.GoOutShopTargetTransform = ok.transform;

		menu.shopOverlay = Pic(menuGo, "ShopOverlay", "ShopOverlay", false).gameObject;
		menu.shopPanel.callbackOnHidden.Add(new EventDelegate(menu, "HideShopOverlay"));
	}

	/// <summary>
	/// The level map: one button per level (locked below its required level) and a close button.
	/// </summary>
	static void BuildMap(GameObject uiRoot, MenuActions menu)
	{
		GameObject mapGo = Child(uiRoot, "Map");
		Map map = mapGo.AddComponent<Map>();
		map.mapObject = Panel(mapGo, "MapObject");
		GameObject levels = Child(map.mapObject.gameObject, "Levels");
		for (int level = 1; level < RequiredLevels.Length; level++)
		{
			GameObject go = Child(levels, "Level" + level);
			global::Button button = go.AddComponent<global::Button>();
			button.levelOfButton = level;
			button.container = levels;
			button.level = go;
			button.buttonLabel = Label(go, "LevelLabel", "Level " + level);
			button.lockLabel = Label(go, "LockLabel", "Locked: XP level " + RequiredLevels[level]);
			button.buttonLabel.enabled = false;
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(button, "GoToLvlX"));
			map.MapButtons.Add(button);
		}
		Clickable(map.mapObject.gameObject, "CloseMapButton", "Close", map, "CloseMap");
		menu.OnClickLogout.Add(new EventDelegate(map, "CloseMap"));
	}

	/// <summary>
	/// The XP bar: level, next level, percentage, the flash and scale tweens of a level-up, and the
	/// next level to unlock.
	/// </summary>
	static XPBar BuildXPBar(GameObject parent)
	{
		GameObject go = Child(parent, "XPBar");
		go.AddComponent<UISprite>().spriteName = "XPBarBackground";
		go.AddComponent<UIProgressBar>();
		Pic(go, "XPBarFill", "XPBarFill");
		XPBar bar = go.AddComponent<XPBar>();
		bar.scaleCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
		bar.percentLevel = Label(go, "Percent", "0%");
		bar.currentLevel = Label(go, "CurrentLevel", "1");
		bar.nextLevel = Label(go, "NextLevel", "2");
		bar.currentTween = Tween<TweenScale>(bar.currentLevel.gameObject);
		bar.nextTween = Tween<TweenScale>(bar.nextLevel.gameObject);
		UISprite flash = Pic(go, "Flash", "XPBarFlash");
		flash.alpha = 0f;
		bar.flashTween = Tween<TweenAlpha>(flash.gameObject);
		bar.flashTween.from = 1f;
		bar.flashTween.to = 0f;
		bar.flashTween.onFinished.Add(new EventDelegate(bar, "flashTweenEnd"));
		bar.unlockLevelText = Child<UITexture>(go, "UnlockLevel");
		Tween<TweenScale>(bar.unlockLevelText.gameObject);
		bar.unlockLevelLabel = Label(go, "UnlockLevelLabel", string.Empty);
		bar.unlockedLevels = new List<Texture2D>();
		for (int level = 0; level < RequiredLevels.Length; level++)
		{
			Texture2D texture = new Texture2D(2, 2);
			texture.name = "UnlockLevel" + level;
			bar.unlockedLevels.Add(texture);
		}
		return bar;
	}

	/// <summary>
	/// A panel shown and hidden by scale, hidden at start.
	/// </summary>
	static Tweener Panel(GameObject parent, string name)
	{
		return Child<Tweener>(parent, name);
	}

	/// <summary>
	/// A tween as a scene holds one: switched off until the code plays it.
	/// </summary>
	static T Tween<T>(GameObject go) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		tween.enabled = false;
		return tween;
	}

	static SoundElement Sound(GameObject parent, string name)
	{
		SoundElement sound = Child<SoundElement>(parent, name);
		sound.m_clips.Add(AudioClip.Create(name, 44100, 1, 44100, false));
		return sound;
	}

	/// <summary>
	/// A popup template for PopUpTools: background, title, description (its own texts, kept when the
	/// caller passes none), confirm and (with cancel) cancel buttons.
	/// </summary>
	static GameObject PopupPrefab(string name, string title, string description, string confirm, bool cancel)
	{
		GameObject prefab = Host.CreatePrefab(name);
		prefab.AddComponent<UISprite>().spriteName = name;
		prefab.AddComponent<PopUp>();
		Label(prefab, "Title", title);
		Label(prefab, "Description", description);
		Clickable(prefab, "ConfirmButton", confirm, null, null);
		if (cancel)
			Clickable(prefab, "CancelButton", "Cancel", null, null);
		return prefab;
	}
}
