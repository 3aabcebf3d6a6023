/*
 * Drives the main menu through the test host against GameServer: the three ways in, login
 * failures, the dream and crystal popups, the connection status, the map, the level launch with
 * its server checks and shop, the leaderboard, settings, outside links, logout and the XP bar.
 * Accounts are GameServer gamers whose properties the menu reads at login, so any property a test
 * needs is set before the login click. Popup is read from the Title label, so null means no popup
 * is open. A launch the server turns down is checked with Refused, which asserts that nothing was
 * charged.
 */
using CasualUtilities;
using CloudBuilderUnity;
using Device;
using TELVOVIO.Engine;
using UnityEngine;
using Xunit;

public class MenuTests
{
	const string Game = "Creation_Patterns", Site = "http://localhost/ralverex/";

	public MenuTests() { World.Start(); }

	/// <summary>Logs in from the form with an account seeded with these properties.</summary>
	static Gamer Login(params (string k, int v)[] props)
	{
		Gamer g = GameServer.AddGamer("player@example.com", "password");
		// Each pair overwrites the account property of that key; values are ints, matching the
		// cast in P.
		foreach (var p in props) g.properties[p.k] = p.v;
		World.Click("LoginButton");
		return g;
	}

	static int P(Gamer g, string k) { return (int)g.properties[k]; }
	/// <summary>
	/// Null when the object is absent, which lets tests assert that a label or popup is gone.
	/// </summary>
	static string Text(string name) { GameObject go = World.Find(name); return go == null ? null : go.GetComponent<UILabel>().text; }
	/// <summary>
	/// Fills the localized text for key k with the arguments, the way the menu is expected to.
	/// </summary>
	static string L(string k, params object[] a) { return string.Format(LocalizationManager.Get(k), a); }
	static string Popup { get { return Text("Title"); } }
	static MenuActions Menu { get { return GameObject.Find("Menu").GetComponent<MenuActions>(); } }
	static bool Enabled(string name) { return GameObject.Find(name).GetComponent<UIButton>().isEnabled; }

	static void ToLevel1(params string[] boosters)
	{
		World.Click("PlayButton");
		World.Click("Level1");
		foreach (string b in boosters) World.Click("Booster" + b);
	}

	/// <summary>The launch gave its button back: no blocker, no loading box, still on the menu, nothing charged.</summary>
	static void Refused(Gamer g, int games, int enerdjinns)
	{
		Assert.Equal("Menu Principal", Host.CurrentScene);
		Assert.False(Menu.clickBlocker.activeSelf);
		Assert.Null(World.Find("LoadingBox"));
		// The games counter and enerdjinns keep their values from before the launch, and no game
		// start time was written.
		Assert.Equal(games, P(g, "gamesPlayedToShowBoosters"));
		Assert.Equal(enerdjinns, P(g, "enerdjinns"));
		Assert.False(g.properties.Keys.Contains("startGameDateTime"));
	}

	[Theory]
	[InlineData("LoginButton", true, false, false)]
	[InlineData("GuestButton", true, true, false)]
	[InlineData("TrainingButton", false, false, true)]
	public void EachWayInLeavesTheLoginFormForTheMenu(string button, bool logged, bool guest, bool training)
	{
		// The logged and guest rows expect the account to start with these 4 enerdjinns.
		GameServer.StartEnerdjinns = 4;
		int changes = 0;
		EventDelegate.Callback count = () => changes++;
		OfflineModeManager.AddTrainingDelegate(count, false);
		Assert.NotNull(World.Find("GuestButton"));
		Assert.Null(World.Find("PlayButton"));
		World.Click(button);
		Assert.Null(World.Find("GuestButton"));
		Assert.NotNull(World.Find("PlayButton"));
		Assert.Equal(logged, CClan.isUserLogged());
		// A guest login also creates an anonymous account on the server; training creates none.
		Assert.Equal(logged ? 1 : 0, GameServer.Gamers.Count);
		Assert.Equal(guest, OfflineModeManager.IsAnonymous());
		Assert.Equal(training, OfflineModeManager.IsTraining());
		// The training delegate runs once, when training starts; the other ways never call it.
		Assert.Equal(training ? 1 : 0, changes);
		Assert.Equal(logged, Enabled("LeaderboardButton"));
		if (logged)
		{
			Gamer g = GameServer.Gamers[0];
			Assert.Equal((guest, guest ? null : "player@example.com"), (g.anonymous, g.email));
			Assert.Equal((g.id, g.id), (CClan.CurrentGamerId, PlayerPrefs.GetString("AccountManager.GamerId", "")));
			Assert.Equal(4, (int)AccountManager.Instance.userAccount.enerdjinns);
		}
		if (training)
		{
			// A guest login after training ends it; a removed delegate no longer runs.
			OfflineModeManager.RemoveTrainingDelegate(count);
			World.Click("LogoutButton");
			World.Click("ConfirmButton");
			World.Click("GuestButton");
			Assert.True(OfflineModeManager.IsAnonymous() && !OfflineModeManager.IsTraining());
			Assert.Equal(1, changes);
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AWrongPasswordKeepsTheFormAndSaysWhy()
	{
		GameServer.AddGamer("player@example.com", "other");
		World.Click("LoginButton");
		// Login fails against an account whose password differs, and the form stays with no
		// loading box left.
		Assert.Equal(L("LoginFailTitle"), Popup);
		Assert.Equal("Wrong email or password", Text("Description"));
		Assert.Null(World.Find("LoadingBox"));
		Assert.NotNull(World.Find("LoginButton"));
		Assert.False(CClan.isUserLogged());
	}

	[Fact]
	public void FromTheThirdGameTheChooseDreamPopupShowsOnceAndLeadsToTheWebsite()
	{
		// A count of 2 games played means this is the third; the popup shows, its confirm opens
		// the choose-dream page, and a reload of the menu does not show it again.
		Login(("gamesPlayedToShowBoosters", 2));
		Assert.Equal("Choose your dream", Popup);
		World.Click("ConfirmButton");
		Assert.Null(Popup);
		Assert.Equal(new[] { Site + "choose-dream" }, Host.OpenedUrls);
		Host.LoadScene("Menu Principal");
		Host.Run(1f);
		Assert.Null(Popup);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(1, 0)]
	[InlineData(2, 1)]
	public void NoChooseDreamPopupBeforeTheThirdGameOrWithADream(int games, int dream)
	{
		// Neither one game played nor a chosen dream brings the popup.
		Login(("gamesPlayedToShowBoosters", games), ("chosenDream", dream));
		Assert.Null(Popup);
	}

	[Fact]
	public void WaitingTicketsOpenTheCrystalInfosOnceWithTheJackpotLink()
	{
		GameServer.AddDream(1, "Trip", "A trip", "trip.png", 100);
		// 150 crystals against a dream worth 100 give 1 token and 50 left, shown as 50 / 100.
		Login(("chosenDream", 1), ("jadCrystals", 150));
		Assert.Equal(L("PlayerResourcesInfosTokenWonTitle"), Popup);
		Assert.Equal("1", Text("DreamTokensLabel"));
		Assert.Equal("50 / 100", Text("CrystalLabel"));
		Assert.NotNull(World.Find("DreamToken"));
		World.Click("ValidButton");
		Assert.Null(Popup);
		// The valid button opens the jackpot page, and the popup is not shown again after the menu
		// reloads.
		Assert.Equal(new[] { Site + "jackpot" }, Host.OpenedUrls);
		Host.LoadScene("Menu Principal");
		Host.Run(1f);
		Assert.Null(World.Find("ValidButton"));
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(0, 70, "70", "Choose", "choose-dream")]
	[InlineData(1, 50, "50 / 100", "SocialDreamProgress", "dream-progress")]
	public void TheCrystalInfosShowTheDreamProgressAndLinkToTheWebsite(int dream, int crystals, string progress, string button, string page)
	{
		// Without a dream the plain count shows with a choose button; with dream 1 the count is
		// shown against its 100 and the bar scale is 50 / 100 = 0.5.
		GameServer.AddDream(1, "Trip", "A trip", "trip.png", 100);
		Login(("chosenDream", dream), ("jadCrystals", crystals));
		World.Click("CrystalsButton");
		Assert.Equal(progress, Text("CrystalLabel"));
		Assert.Equal(L(button), Text("ValidButton"));
		Assert.Equal(dream == 0, World.Find("BgNoDream") != null);
		Assert.Equal(dream == 0 ? null : L("PlayerResourcesInfosTitle"), Popup);
		Assert.Equal(dream == 0 ? L("PopupChooseDreamWeb") : null, Text("DreamLabelNoDream"));
		if (dream > 0)
			Assert.Equal(0.5f, World.Find("JaugeCrystals").transform.localScale.x);
		World.Click("ValidButton");
		Assert.Equal(new[] { Site + page }, Host.OpenedUrls);
		Assert.Null(World.Find("ValidButton"));
	}

	[Fact]
	public void WithoutADreamManagerTheCrystalInfosShowThePlainCount()
	{
		Login(("jadCrystals", 70));
		// Destroying the DreamManager singleton, then a step, leaves the crystal popup to show the
		// plain count with no error.
		CasualUtilities.Singleton<DreamManager>.Destroy();
		Host.Step();
		World.Click("CrystalsButton");
		Assert.Equal("70", Text("CrystalLabel"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HideLoaderHidesTheLoaderPanel()
	{
		World.Click("GuestButton");
		// Shown instantly so the loader text exists before HideLoader; 0.5 s lets its hide finish.
		Menu.loaderPanel.GetComponent<Tweener>().Show(true);
		Assert.NotNull(World.Find("LoaderText"));
		Menu.HideLoader();
		Host.Run(0.5f);
		Assert.Null(World.Find("LoaderText"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void InTrainingTheCrystalsButtonOpensNoPopup()
	{
		World.Click("TrainingButton");
		World.Click("CrystalsButton");
		Assert.Null(World.Find("ValidButton"));
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(3810.9, " [b][c][fad500]03:30[-][/c][/b]")]
	[InlineData(-5, "")]
	public void ThePlayLabelsCountTheBonusDownOnTheServerClock(double secondsLeft, string countdown)
	{
		// 3810.9 s is 1 h 3 min 30.9 s and the expected countdown is 03:30 in NGUI markup; an end
		// already past shows no countdown.
		string label = L("Play") + countdown;
		// The server clock is set 10 minutes off and the end time is taken from GameServer.Now, so
		// only a countdown on the server clock gives the expected text.
		GameServer.ClockOffset = System.TimeSpan.FromMinutes(10);
		Gamer g = GameServer.AddGamer("player@example.com", "password");
		g.properties["endBonusMultiplierTime"] = GameServer.Iso(GameServer.Now.AddSeconds(secondsLeft));
		World.Click("LoginButton", 1f);
		Assert.Equal(label, Menu.playLabel.text);
		Assert.Equal(label, Menu.okLabel.text);
	}

	[Fact]
	public void ThePingTheOnlineButtonsAndTheOfflineDelegatesFollowTheServerConnection()
	{
		Login();
		int each = 0, once = 0;
		// The delegate added with false is expected to run on both changes, two calls; the one
		// added with true runs once.
		OfflineModeManager.AddOfflineDelegate(() => each++, false);
		OfflineModeManager.AddOfflineDelegate(() => once++, true);
		GameServer.Reachable = false;
		Host.Run(0.1f);
		Assert.Equal("PingOffline", World.Find("Ping").GetComponent<UISprite>().spriteName);
		Assert.Equal(L("Offline"), Text("PingLabel"));
		// Offline, the discovery and leaderboard buttons are disabled; they come back when the
		// server is reachable.
		Assert.False(Enabled("DiscoveryButton") || Enabled("LeaderboardButton"));
		GameServer.Reachable = true;
		Host.Run(0.1f);
		Assert.Equal("PingOnline", World.Find("Ping").GetComponent<UISprite>().spriteName);
		Assert.Equal(L("Online"), Text("PingLabel"));
		Assert.True(Enabled("DiscoveryButton") && Enabled("LeaderboardButton"));
		Assert.Equal((2, 1), (each, once));
	}

	[Fact]
	public void PlayOpensTheMapAndTheBackKeyClosesItThenAsksToLogOut()
	{
		Login();
		World.Click("PlayButton");
		Assert.NotNull(World.Find("Level1"));
		Assert.Null(World.Find("WebsiteButton"));
		// The first back key closes the map, the second asks to confirm the logout.
		Host.PressKey(KeyCode.Escape);
		Host.Run(0.5f);
		Assert.Null(World.Find("Level1"));
		Assert.NotNull(World.Find("WebsiteButton"));
		Assert.Null(Popup);
		Host.PressKey(KeyCode.Escape);
		Host.Run(0.5f);
		Assert.Equal(L("ConfirmLogout"), Popup);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ALogoutClosesTheMapTheMenuCameBackWith()
	{
		Login();
		// With this setting the reloaded menu opens with the map, which the logout must close.
		GlobalGameSettingsManager.Instance.m_startMenuWithShop = true;
		Host.LoadScene("Menu Principal");
		Host.Run(1f);
		Assert.NotNull(World.Find("Level1"));
		World.Click("LogoutButton");
		World.Click("ConfirmButton");
		Assert.NotNull(World.Find("LoginButton"));
		Assert.Null(World.Find("Level1"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LevelButtonsUnlockFromTheirRequiredXPLevelAndLockedOnesDoNothing()
	{
		// 9000 XP unlocks the first two level buttons; a click on the locked third sets no map id,
		// opens no shop and leaves no click blocker.
		Login(("gameXP", 9000));
		World.Click("PlayButton");
		for (int i = 1; i <= 3; i++)
		{
			global::Button b = GameObject.Find("Level" + i).GetComponent<global::Button>();
			Assert.Equal(i <= 2, b.buttonLabel.enabled);
			Assert.Equal(i > 2, b.lockLabel.enabled);
		}
		World.Click("Level3");
		Assert.Equal(0, MapID.Instance.id);
		Assert.Null(World.Find("ShopOkButton"));
		Assert.False(Menu.clickBlocker.activeSelf);
	}

	[Fact]
	public void ChoosingALevelRunsTheServerStepsThenLoadsTheGame()
	{
		Gamer g = Login();
		ToLevel1();
		// The launch records map id and level, counts the game, writes a start time and blocks
		// clicks while still on the menu; the game scene loads within 4 s.
		Assert.Equal(1, MapID.Instance.id);
		Assert.Equal(1, PlayerPrefs.GetInt("Level"));
		Assert.Equal(4, P(g, "enerdjinns"));
		Assert.Equal(10, P(g, "boosterTokens"));
		Assert.Equal(1, P(g, "gamesPlayedToShowBoosters"));
		Assert.True(g.properties.Keys.Contains("startGameDateTime"));
		Assert.True(Menu.clickBlocker.activeSelf);
		Assert.Equal("Menu Principal", Host.CurrentScene);
		Host.Run(4f);
		Assert.Equal(Game, Host.CurrentScene);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AfterEnoughGamesTheShopPicksBoostersAndTheLaunchSpendsTheirTokens()
	{
		Gamer g = Login(("gamesPlayedToShowBoosters", 3));
		// With 3 games played the shop opens; Broom and Googles together cost 3 tokens, Googles
		// alone 1, so after it is deselected the launch spends Broom's 2 of 10, leaving 8.
		ToLevel1("Broom", "Googles");
		Assert.Equal("3", Text("TotalTokens"));
		World.Click("BoosterGoogles");
		Assert.Equal("2", Text("TotalTokens"));
		Assert.True(BoosterManager.Instance.IsSelected("Broom"));
		Assert.False(BoosterManager.Instance.IsSelected("Googles"));
		World.Click("ShopOkButton", 6f);
		Assert.Equal(Game, Host.CurrentScene);
		Assert.Equal(8, P(g, "boosterTokens"));
		Assert.Equal(4, P(g, "enerdjinns"));
		Assert.Equal(4, P(g, "gamesPlayedToShowBoosters"));
		Assert.True(BoosterManager.Instance.IsSelected("Broom"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ClosingTheShopGivesThePlayButtonBack()
	{
		Login(("gamesPlayedToShowBoosters", 3));
		// With 3 games played the shop opens in place of the play button.
		ToLevel1();
		Assert.Null(World.Find("PlayButton"));
		World.Click("ShopCloseButton");
		Assert.Null(World.Find("ShopOkButton"));
		Assert.NotNull(World.Find("PlayButton"));
	}

	[Fact]
	public void TrainingOpensTheShopAndLaunchesAtOnce()
	{
		World.Click("TrainingButton");
		ToLevel1("Undo");
		// Training launches from the shop without creating any server account.
		World.Click("ShopOkButton", 1f);
		Assert.Equal(Game, Host.CurrentScene);
		Assert.Empty(GameServer.Gamers);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AShortPlayerIsOfferedEnerdjinnsAndOnlyAPaidPurchaseLetsHimPlay(bool paid)
	{
		Gamer g = Login(("enerdjinns", 0));
		ToLevel1();
		// With no enerdjinns the launch offers the bonus pack and is refused until a purchase.
		Assert.Equal(L("PopupBuyEnerdjinnsBonus"), Popup);
		Refused(g, 0, 0);
		StoreStandIn.NextPurchasePaid = paid;
		World.Click("ConfirmButton");
		Assert.Equal(new[] { "enerdjinns_bonus" }, StoreStandIn.Requested);
		// A paid purchase adds 5 bonus enerdjinns and the next launch spends one of them, 5 to 4;
		// an unpaid one adds nothing and the launch is refused again.
		Assert.Equal(paid ? 5 : 0, P(g, "enerdjinnsBonus"));
		Assert.Equal(paid ? L("PurchaseDoneTitle") : null, Popup);
		World.Click("Level1", 5f);
		Assert.Equal(paid ? Game : "Menu Principal", Host.CurrentScene);
		Assert.Equal(paid ? 4 : 0, P(g, "enerdjinnsBonus"));
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData("2.0.0", 5, 10, "NewVersionTitle")]
	[InlineData("1.0.0", 0, 10, "PopupNotEnoughEnerdjinns")]
	[InlineData("1.0.0", 5, 1, "PopupNotEnoughBoosterTokens")]
	public void ARefusedLaunchStepGivesTheButtonBackWithItsMessage(string minVersion, int enerdjinns, int tokens, string message)
	{
		Gamer g = Login(("gamesPlayedToShowBoosters", 3));
		// Each row breaks one launch check: a newer minimum version, no enerdjinns, or 1 token
		// against Broom's 2.
		GameServer.MinVersion = minVersion;
		g.properties["enerdjinns"] = enerdjinns;
		g.properties["boosterTokens"] = tokens;
		ToLevel1("Broom");
		World.Click("ShopOkButton", 3f);
		Assert.Equal(L(message), Popup);
		Refused(g, 3, enerdjinns);
		Assert.Equal(tokens, P(g, "boosterTokens"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AnUnreachableServerAtLaunchOffersARetry()
	{
		Gamer g = Login();
		World.Click("PlayButton");
		GameServer.Reachable = false;
		World.Click("Level1");
		// The unreachable server gives an error popup whose confirm button retries; the retried
		// launch counts the game only once.
		Assert.Equal(L("CotcErrorTitle"), Popup);
		Assert.Equal(L("CotcCheckErrorNetworkError", "The game server cannot be reached"), Text("Description"));
		Assert.Equal(L("Retry"), Text("ConfirmButton"));
		GameServer.Reachable = true;
		World.Click("ConfirmButton", 5f);
		Assert.Equal(Game, Host.CurrentScene);
		Assert.Equal(1, P(g, "gamesPlayedToShowBoosters"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DiscoveryOpensUntilTheBackKeyAndTheLeaderboardListsTheBestScores()
	{
		GameServer.AddGamer("ann@example.com", "pw").properties["bestScore"] = 12500;
		Login();
		World.Click("DiscoveryButton");
		Assert.NotNull(World.Find("DiscoveryText"));
		Host.PressKey(KeyCode.Escape);
		Host.Run(0.5f);
		Assert.Null(World.Find("DiscoveryText"));
		Assert.Null(Popup);
		World.Click("LeaderboardButton");
		Assert.Equal(L("LeaderboardTitle"), Popup);
		// Ranks start at 1, and the score groups thousands with a space.
		Assert.Equal("1. ann  12 500", Text("Description"));
		Assert.False(GameLeaderboard.IsHidden);
		World.Click("ConfirmButton");
		Assert.True(GameLeaderboard.IsHidden);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ASecondLeaderboardClickClosesTheBox()
	{
		Login();
		World.Click("LeaderboardButton");
		World.Click("LeaderboardButton");
		Assert.Null(Popup);
		Assert.True(GameLeaderboard.IsHidden);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SettingsSwitchTheMusicAndTheSoundsAndKeepThem()
	{
		System.Func<string, string, string> S = (k, v) => L(k) + ": " + L(v);
		Login();
		World.Click("SettingsButton");
		Assert.Equal(L("Settings"), Popup);
		Assert.Equal(S("Music", "On"), Text("MusicSwitch"));
		World.Click("MusicSwitch");
		// The switch label shows key and state, and the muted state is kept when the popup is
		// reopened.
		Assert.Equal(S("Music", "Off"), Text("MusicSwitch"));
		Assert.True(SoundManager.Instance.MusicMuted);
		Assert.False(SoundManager.Instance.SoundsOnlyMuted);
		World.Click("SoundSwitch");
		Assert.Equal(S("Sound", "Off"), Text("SoundSwitch"));
		Assert.True(SoundManager.Instance.SoundsOnlyMuted);
		World.Click("ConfirmButton");
		Assert.Null(Popup);
		World.Click("SettingsButton");
		Assert.Equal(S("Music", "Off"), Text("MusicSwitch"));
		Assert.Equal(S("Sound", "Off"), Text("SoundSwitch"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheWebsiteButtonOpensTheDreamProgressAndHelpIsHiddenWithoutItsWidget()
	{
		Login();
		// No help widget in this menu, so the help button is absent.
		Assert.Null(World.Find("HelpButton"));
		World.Click("WebsiteButton");
		Assert.Equal(new[] { Site + "dream-progress" }, Host.OpenedUrls);
	}

	[Fact]
	public void TheCompanionAppOpensWhenInstalledElseItsStorePage()
	{
		Login();
		World.Click("DjinnhouseButton");
		Assert.Equal(L("PopupExitToDjinnHouse"), Popup);
		// The first confirm asks to leave; while the app is not installed, the second confirm
		// opens the store page for the bundle ID.
		World.Click("ConfirmButton");
		Assert.Equal(L("PopupInstallDjinnHouse"), Popup);
		World.Click("ConfirmButton");
		Assert.Equal(new[] { "market://details?id=" + RalverexConst.bundleID }, Host.OpenedUrls);
		// Once the bundle ID is listed as installed, confirming launches the app instead.
		InstalledApps.Installed.Add(RalverexConst.bundleID);
		World.Click("DjinnhouseButton");
		World.Click("ConfirmButton");
		Assert.Null(Popup);
		Assert.Equal(new[] { RalverexConst.bundleID }, InstalledApps.Launched);
	}

	[Theory]
	[InlineData("LoginButton", true, 1, 0)]
	[InlineData("LoginButton", false, 0, 1)]
	[InlineData("TrainingButton", false, 1, 0)]
	public void LogoutAsksThenRunsItsCallbacksAndBringsTheFormBack(string way, bool reachable, int ok, int fail)
	{
		if (way == "LoginButton") Login(); else World.Click(way);
		Profile profile = GameObject.Find("Profile").GetComponent<Profile>();
		int clicks = 0, oks = 0, fails = 0;
		profile.OnClickLogout.Add(new EventDelegate(() => clicks++));
		profile.OnSuccessLogout.Add(new EventDelegate(() => oks++));
		profile.OnFailLogout.Add(new EventDelegate(() => fails++));
		// A logout confirmed while unreachable fails: the fail callback runs, the fail popup shows
		// and the player stays logged in; from training it succeeds even when unreachable.
		GameServer.Reachable = reachable;
		World.Click("LogoutButton");
		Assert.Equal(L("ConfirmLogout"), Popup);
		World.Click("ConfirmButton");
		Assert.Equal((1, ok, fail), (clicks, oks, fails));
		Assert.Equal(ok == 1, World.Find("LoginButton") != null);
		Assert.Equal(ok == 0, World.Find("PlayButton") != null);
		Assert.Equal(ok == 0 ? L("LogoutFailTitle") : null, Popup);
		Assert.Equal(ok == 0, CClan.isUserLogged());
		Assert.False(OfflineModeManager.IsTraining());
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(13500, "2", "3", "50%", 3)]
	[InlineData(18000, "3", "4", "0%", 0)]
	public void TheXPBarShowsLevelNextLevelPercentAndTheNextUnlock(int xp, string level, string next, string percent, int unlockAt)
	{
		// 13500 XP is level 2 half way to 3, with an unlock at level 3 shown; 18000 XP is level 3
		// at 0% with nothing left to unlock.
		string unlock = unlockAt > 0 ? L("SushiUnlockAtLevel", unlockAt) : null;
		Login(("gameXP", xp));
		Assert.Equal(level, Text("CurrentLevel"));
		Assert.Equal(next, Text("NextLevel"));
		Assert.Equal(percent, Text("Percent"));
		Assert.Equal(unlock, Text("UnlockLevelLabel"));
		Assert.Equal(unlock != null, World.Find("UnlockLevel") != null);
	}

	[Fact]
	public void AfterAGameTheBarSweepsToTheNewXPWithItsLevelUpAndUnlock()
	{
		Gamer g = Login(("gameXP", 4500));
		// AddXP stores the new total on the server at once: 4500 + 9000 = 13500.
		Experience.Instance.AddXP(9000);
		Assert.Equal(13500, P(g, "gameXP"));
		Host.LoadScene("Menu Principal");
		Host.Run(0.5f);
		Assert.Null(World.Find("LoginButton"));
		// The bar starts from the old total, level 1 at 50%, and sweeps within 4 s to level 2 at
		// 50% with the unlock label switched.
		Assert.Equal("1", Text("CurrentLevel"));
		Assert.Equal("50%", Text("Percent"));
		Assert.Equal(L("SushiUnlockAtLevel", 2), Text("UnlockLevelLabel"));
		Host.Run(4f);
		Assert.Equal("2", Text("CurrentLevel"));
		Assert.Equal("3", Text("NextLevel"));
		Assert.Equal("50%", Text("Percent"));
		Assert.Equal(L("SushiUnlockedLevel"), Text("UnlockLevelLabel"));
		XPBar bar = GameObject.Find("XPBar").GetComponent<XPBar>();
		// When the sweep is over the flash is hidden and the next-level tween is either done or
		// still running.
		Assert.False(bar.flashTween.gameObject.activeSelf);
		Assert.True(bar.nextTween.enabled || bar.nextTween.transform.localScale == bar.nextTween.to);
		Assert.False(Experience.Instance.xpAnim);
		Assert.Empty(Host.Errors);
	}
}
