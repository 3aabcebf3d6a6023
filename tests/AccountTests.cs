using CloudBuilderUnity;
using LitJson;
using TELVOVIO.ClanOfTheCloud.CloudBuilder_BatchObjects;
using TELVOVIO.ClanOfTheCloud.CloudBuilder_Models;
using TELVOVIO.Engine;
using UnityEngine;
using Xunit;

public class AccountTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so World.Start runs before every test.
	/// </summary>
	public AccountTests() { World.Start(); }

	static AccountManager Acc { get { return AccountManager.Instance; } }
	/// <summary>
	/// These are the first gamer's server-side properties, the account that Login signs in to.
	/// </summary>
	static JsonData Props { get { return GameServer.Gamers[0].properties; } }

	static void Login()
	{
		World.Click("LoginButton");
		Assert.True(Acc.UserAccountLoaded);
	}

	// Version check: recent enough, a newer one needed (the player is told), or no answer.
	[Theory]
	[InlineData("1.2.0", "1.2.0", true, "ok")]
	[InlineData("1.0.1", "", true, "newer")]
	[InlineData("1.0.0", "1.0.0", false, "error:The game server cannot be reached")]
	public void CheckVersionMinHasThreeOutcomes(string min, string version, bool reachable, string expected)
	{
		GameServer.MinVersion = min;
		GameServer.Reachable = reachable;
		string outcome = null;
		// Each callback writes its own outcome. With a minimum of "1.0.1" and an empty version,
		// the "newer" callback fires.
		Acc.CheckVersionMin(() => outcome = "ok", () => outcome = "newer", m => outcome = "error:" + m, version);
		Assert.Equal(expected, outcome);
		// The confirm popup appears only in the "newer" case.
		Assert.Equal(expected == "newer", World.Find("ConfirmButton") != null);
		Assert.Equal(!reachable, OfflineModeManager.IsOffline());
	}

	// In training the end of game sends nothing and gets an all-zero result.
	[Fact]
	public void EndGameInTrainingSendsNothing()
	{
		Login();
		OfflineModeManager.SetTraining(true);
		string account = Props.ToJson();
		EndGameMultiplierJson t = null;
		Acc.EndGameBatch(5000, x => t = x);
		Assert.Equal(new[] { 0, 0, 1 }, new[] { t.crystalsWonBase, t.crystalsWonTotal, t.multiplier });
		// The JSON is the same before and after, so the account was not written.
		Assert.Equal(account, Props.ToJson());
	}

	// Crystal bar and dream gauge: progress toward the chosen dream's ticket price, plain count without a dream.
	[Theory]
	[InlineData(0, 37, "37", 0, 0, 0f)]
	[InlineData(8, 37, "5 / 8", 4, 8, 0.625f)]
	[InlineData(8, -4, "0 / 8", 0, 8, 0f)]
	public void CrystalBarAndDreamGaugeFollowTheChosenDream(int price, int crystals, string text, int tickets, int shownPrice, float gauge)
	{
		Login();
		if (price > 0)
		{
			GameServer.AddDream(3, "Trip", "A trip", "http://x/trip.png", price);
			GameServer.SetProperty(GameServer.Gamers[0].id, "chosenDream", 3);
		}
		// The value is set on the server, so GetUserAccount has to read it again.
		Props["jadCrystals"] = crystals;
		Acc.GetUserAccount(null, null);
		Assert.Equal(price > 0, DreamManager.Instance.HasDream());
		JadCrystalProgressByDream p = AccountManager.JadCrystalsBarProgress(crystals);
		// 37 crystals at a price of 8 gives 4 tickets and 37 - 32 = 5 toward the next one. That
		// makes "5 / 8" and a gauge of 0.625.
		Assert.Equal((text, tickets, shownPrice), (p.crystalProgressText, p.dreamTokens, p.price));
		if (price > 0)
		{
			Assert.Equal(new Vector3(gauge, 1f, 1f), DreamManager.Instance.dream.GetPourcentNextTicket(crystals));
			Assert.Equal(tickets, DreamManager.Instance.dream.IntDreamTickets);
		}
		else
			Assert.Equal(Vector3.zero, new Dream().GetPourcentNextTicket(crystals));
	}

	// XP: read from the account at login, then AddXP reads the server's value and stores it plus the gain.
	[Fact]
	public void ExperienceGetsAndAddsXPThroughTheAccount()
	{
		GameServer.AddGamer("player@example.com", "password").properties["gameXP"] = 9100;
		Login();
		Experience x = Experience.Instance;
		Assert.Equal((9100, 2), (x.xpCount, x.Level));
		// AddXP must read this server value: 9500 + 120 = 9620.
		Props["gameXP"] = 9500;
		x.AddXP(120);
		Assert.Equal(9620, (int)Props["gameXP"]);
		Assert.Equal((9620, 9500, 9620), (x.xpCount, x.baseXPCount, Acc.userAccount.gameXP));
		GameServer.Reachable = false;
		x.AddXP(50);
		// With the server unreachable, the XP is unchanged and the player sees a message rather
		// than a logged error.
		Assert.Equal(9620, x.xpCount);
		Assert.Equal("Could not load your experience", World.Find("Title").GetComponent<UILabel>().text);
		Assert.Empty(Host.Errors);
	}
}
