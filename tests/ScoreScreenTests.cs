using System;
using System.Linq;
using CloudBuilderUnity;
using TELVOVIO.Engine;
using UnityEngine;
using Xunit;

/// <summary>The score screen at the end of a game: ScoreScreenActions.EndGame as Pattern calls it.</summary>
public class ScoreScreenTests
{
	public ScoreScreenTests() { World.Start(); }

	/// <summary>The account the login form's e-mail logs in to; price > 0 gives it a chosen dream at that ticket price.</summary>
	static Gamer Player(int price = 0, int games = 0, int best = -1)
	{
		Gamer g = GameServer.AddGamer("player@example.com", "password");
		if (price > 0)
		{
			GameServer.AddDream(7, "Trip", "A trip", "", price);
			GameServer.SetProperty(g.id, "chosenDream", 7);
		}
		GameServer.SetProperty(g.id, "gamesPlayedToShowBoosters", games);
		GameServer.SetProperty(g.id, "bestScore", best);
		return g;
	}

	/// <summary>Logs in through the form, launches level 1 and ends the game with that score as Pattern does.</summary>
	static void PlayAndEnd(string login, int score, bool offline = false)
	{
		World.Click(login, 1f);
		World.Click("PlayButton");
		World.Click("Level1", 5f);
		if (World.Find("ShopOkButton") != null)
			World.Click("ShopOkButton", 5f);
		Assert.Equal("Creation_Patterns", Host.CurrentScene);
		if (offline)
		{
			GameServer.Reachable = false;
			Host.Run(0.2f);
		}
		ScoreScreenActions.EndGame(score);
	}

	static string Text(string name) { return World.Find(name).GetComponent<UILabel>().text; }

	static string Stacks() { return string.Join(" ", ScreenListing.Entries().Where(g => g.name.StartsWith("CrystalStack")).Select(g => g.name.Substring(12))); }

	static string EndPopup()
	{
		return string.Join(" ", ScreenListing.Entries().Where(g => g.transform.parent != null && g.transform.parent.name == "EndPopup").Select(g => g.name));
	}

	/// <summary>Score, new best, crystals counted into the balance, doubling and multiplier popups, dream progress, replay to the menu's shop.</summary>
	[Fact]
	public void AGameEndsOnTheScoreScreenThenBackToTheMenu()
	{
		Gamer g = Player(50, 4);
		GameServer.SetProperty(g.id, "multiplier", 2);
		GameServer.SetProperty(g.id, "endBonusMultiplierTime", GameServer.Iso(DateTime.UtcNow.AddMinutes(3)));
		GameServer.CurrentContest = new ServerDream { title = "Contest", description = "Win it", mediaURL = "contest.png" };
		PlayAndEnd("LoginButton", 1234);
		Host.Run(3f);
		Assert.Equal("Contest", Host.Objects.First(o => o.name == "SocialDream").GetComponent<ModelView>().m_title.text);
		Assert.Equal("1 234", Text("FinalScoreLabel"));
		Assert.Equal("1 234", Text("HighScoreLabel"));
		Assert.NotNull(World.Find("NewBestScore"));
		Assert.Equal("12", Text("CrystalCountLabel"));
		Assert.Equal("01 02 03 04 05 06 07 08", Stacks());
		Assert.Equal("Double your 24 crystals?", Text("Title"));
		World.Click("PopupDoubleCrystalsWatch", 1f);
		Assert.Equal(48, (int)g.properties["jadCrystals"]);
		Assert.Equal("Bonus: 24 more crystals (x2)!", Text("Title"));
		Assert.Equal("24", Text("CrystalCountLabel"));
		World.Click("OK", 1f);
		Assert.Equal("48", Text("CrystalCountLabel"));
		Assert.Equal("48 / 50", Text("CrystalLabel"));
		Assert.Equal(0.96f, World.Find("Gauge").transform.localScale.x, 3);
		Assert.Equal("BgProgress StarFX TitleLabel PlayerDream DreamLabel TransparentButton ButtonValid ButtonFacebook ButtonClose", EndPopup());
		Assert.Equal("Game over", Text("TitleLabel"));
		Assert.StartsWith("Replay [b][c][fad500]0", Text("ReplayLabel"));
		Assert.Equal(1234, (int)g.properties["bestScore"]);
		World.Click("ButtonValid", 2f);
		Assert.Equal("Menu Principal", Host.CurrentScene);
		Assert.Null(World.Find("FinalScoreLabel"));
		Assert.NotNull(World.Find("ShopOkButton"));
		Assert.Empty(Host.Errors);
	}

	/// <summary>The fourth game in the bonus window (x4, 95 crystals): the bar starts at the 380 held before it and only rises.</summary>
	[Fact]
	public void TheCrystalBarStartsFromTheCrystalsHeldBeforeTheGame()
	{
		Gamer g = Player(0, 3);
		GameServer.SetProperty(g.id, "jadCrystals", 380);
		GameServer.SetProperty(g.id, "multiplier", 4);
		GameServer.SetProperty(g.id, "endBonusMultiplierTime", GameServer.Iso(DateTime.UtcNow.AddMinutes(3)));
		PlayAndEnd("LoginButton", 9500);
		Assert.Equal("380", Text("CrystalLabel"));
		Host.Run(6f);
		Assert.Equal("475", Text("CrystalLabel"));
		World.Click("PopupDoubleCrystalsWatch", 1f);
		Assert.Equal("570", Text("CrystalLabel"));
		World.Click("OK", 1f);
		Assert.Equal("1140", Text("CrystalLabel"));
		Assert.Empty(Host.Errors);
	}

	/// <summary>The score screen's account refresh leaves the XP gained for the menu's bar to sweep through its level-up.</summary>
	[Fact]
	public void BackOnTheMenuTheXPBarRisesFromTheXPBeforeTheGame()
	{
		GameServer.SetProperty(Player().id, "gameXP", 4500);
		PlayAndEnd("LoginButton", 9000);
		Experience.Instance.AddXP(9000);
		Host.Run(6f);
		World.Click("ButtonClose", 1f);
		Assert.Equal("Menu Principal", Host.CurrentScene);
		Assert.Equal("1", Text("CurrentLevel"));
		Host.Run(4f);
		Assert.Equal("2", Text("CurrentLevel"));
		Assert.Equal("50%", Text("Percent"));
		Assert.Empty(Host.Errors);
	}

	/// <summary>Back on the menu after the 20th game, on an iPhone, the rate popup opens the game's App Store page.</summary>
	[Fact]
	public void OnAnIPhoneTheRatePopupOpensTheAppStore()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		Player(50, 19);
		PlayAndEnd("LoginButton", 0);
		Host.Run(2f);
		World.Click("ButtonClose", 2f);
		World.Click("ConfirmButton");
		Assert.Equal(new[] { "itms-apps://itunes.apple.com/app/id" + PopupRateApp.itunesStoreID }, Host.OpenedUrls);
		Assert.Empty(Host.Errors);
	}

	/// <summary>Stacks 1-5 come one per crystal, 6-10 at 15/30/50/75/75 % of the crystals won plus 5.</summary>
	[Theory]
	[InlineData(0, "0", "")]
	[InlineData(300, "3", "01 02 03")]
	[InlineData(600, "6", "01 02 03 04 05 06")]
	[InlineData(1000, "10", "01 02 03 04 05 06 07 08")]
	[InlineData(2000, "20", "01 02 03 04 05 06 07 08 09 10")]
	public void CrystalStacksFollowTheCount(int score, string crystals, string stacks)
	{
		PlayAndEnd("GuestButton", score);
		Host.Run(4f);
		Assert.Equal(crystals, Text("CrystalCountLabel"));
		Assert.Equal(stacks, Stacks());
		Assert.Equal(score > 0, World.Find("LeftBalanceContent") != null);
		Assert.Equal(crystals != "0", World.Find("RightBalanceContent") != null);
		Assert.Contains("ButtonClose", EndPopup());
		Assert.Empty(Host.Errors);
	}

	/// <summary>The end screen's layout, message and website link by mode: training, offline, no dream, dream progress, ticket won.</summary>
	[Theory]
	[InlineData("TrainingButton", false, 0, "BgIOS TitleLabelIOS DreamLabelIOS ButtonValidIOS ButtonCloseIOS", "DreamLabelIOS", "Training game: no crystals are won.", null)]
	[InlineData("LoginButton", true, 12, "BgIOS TitleLabelIOS DreamLabelIOS ButtonValidIOS ButtonCloseIOS", "DreamLabelIOS", "You are offline: this game was not saved.", null)]
	[InlineData("LoginButton", false, 0, "BgNoDream DreamLabelNoDream TransparentButton ButtonValid ButtonFacebook ButtonClose", "DreamLabelNoDream", "Choose your dream on the website to win tickets with your crystals.", "http://localhost/ralverex/choose-dream")]
	[InlineData("LoginButton", false, 13, "BgProgress StarFX TitleLabel PlayerDream DreamLabel TransparentButton ButtonValid ButtonFacebook ButtonClose", "DreamLabel", "Keep collecting crystals to win tickets for your dream!", "http://localhost/ralverex/dream-progress")]
	[InlineData("LoginButton", false, 12, "BgProgress StarFX TitleLabel PlayerDream DreamLabel DreamToken TransparentButton ButtonValid ButtonFacebook ButtonClose", "DreamLabel", "You have won a ticket for your dream!", "http://localhost/ralverex/jackpot")]
	public void EndScreenModeFollowsTheGame(string login, bool offline, int price, string layout, string label, string message, string url)
	{
		Player(price);
		PlayAndEnd(login, 1234, offline);
		Host.Run(4f);
		Assert.Equal(layout, EndPopup());
		Assert.Equal(message, Text(label));
		if (url != null)
			World.Click("TransparentButton");
		Assert.Equal(url == null ? new string[0] : new[] { url }, Host.OpenedUrls);
		Assert.Empty(Host.Errors);
	}

	/// <summary>The badge and the score as best only when higher than the account's best and not training; a best of -1 shows 0.</summary>
	[Theory]
	[InlineData("LoginButton", 500, 500, false, "500")]
	[InlineData("LoginButton", 500, 501, true, "501")]
	[InlineData("TrainingButton", -1, 900, false, "0")]
	public void NewBestScoreOnlyWhenHigherAndNotTraining(string login, int best, int score, bool badge, string high)
	{
		Player(0, 0, best);
		PlayAndEnd(login, score);
		Host.Run(1f);
		Assert.Equal(badge, World.Find("NewBestScore") != null);
		Assert.Equal(high, Text("HighScoreLabel"));
		Assert.Empty(Host.Errors);
	}

	/// <summary>A key press during the count jumps to the crystals won; with 3 games no doubling is offered; Restart goes to the menu without the shop.</summary>
	[Fact]
	public void AKeySkipsTheCount()
	{
		Player(0, 2);
		PlayAndEnd("LoginButton", 10000);
		Host.Run(1.5f);
		int shown = int.Parse(Text("CrystalCountLabel"));
		Assert.InRange(shown, 1, 99);
		Assert.Equal("", EndPopup());
		Host.PressKey(KeyCode.Space);
		Host.Step();
		Assert.Equal("100", Text("CrystalCountLabel"));
		Assert.Equal("01 02 03 04 05 06 07 08 09 10", Stacks());
		Host.Run(1f);
		Assert.Contains("ButtonClose", EndPopup());
		World.Click("ButtonClose", 2f);
		Assert.Equal("Menu Principal", Host.CurrentScene);
		Assert.Null(World.Find("ShopOkButton"));
		Assert.Empty(Host.Errors);
	}
}
