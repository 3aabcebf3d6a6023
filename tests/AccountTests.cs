using System.Linq;
using CloudBuilderUnity;
using LitJson;
using TELVOVIO.ClanOfTheCloud.CloudBuilder_BatchObjects;
using TELVOVIO.ClanOfTheCloud.CloudBuilder_Models;
using TELVOVIO.Engine;
using UnityEngine;
using Xunit;

public class AccountTests
{
	public AccountTests() { World.Start(); }

	static AccountManager Acc { get { return AccountManager.Instance; } }
	static JsonData Props { get { return GameServer.Gamers[0].properties; } }

	static void Login()
	{
		World.Click("LoginButton");
		Assert.True(Acc.UserAccountLoaded);
	}

	// A login from the form (server account or guest) loads the server's account and opens the menu.
	[Theory]
	[InlineData("LoginButton", false)]
	[InlineData("GuestButton", true)]
	public void LoginFromTheFormReachesTheAccountOnTheServer(string button, bool guest)
	{
		GameServer.StartEnerdjinns = 4;
		World.Click(button);
		Gamer g = Assert.Single(GameServer.Gamers);
		Assert.Equal(guest, g.anonymous);
		Assert.Equal(guest ? null : "player@example.com", g.email);
		Assert.Equal(g.id, CClan.CurrentGamerId);
		Assert.Equal(guest, Acc.IsGuest);
		Assert.Equal(guest, OfflineModeManager.IsAnonymous());
		Assert.Equal(4, (int)Acc.userAccount.enerdjinns);
		Assert.Equal(g.id, PlayerPrefs.GetString("AccountManager.GamerId", ""));
		Assert.NotNull(World.Find("PlayButton"));
		Assert.Null(World.Find("LoginButton"));
		Assert.Empty(Host.Errors);
	}

	// The server spends one enerdjinn (regular first, then bonus) and the tokens, or refuses when short.
	[Theory]
	[InlineData(2, 1, 10, 3, true, 1, 1, 7)]
	[InlineData(0, 1, 3, 3, true, 0, 0, 0)]
	[InlineData(0, 0, 10, 0, false, 0, 0, 10)]
	[InlineData(1, 0, 2, 3, false, 1, 0, 2)]
	public void SpendingNeedsAnEnerdjinnAndEnoughTokens(int e, int b, int t, int spend, bool ok, int e2, int b2, int t2)
	{
		Login();
		Props["enerdjinns"] = e; Props["enerdjinnsBonus"] = b; Props["boosterTokens"] = t;
		Acc.GetUserAccount(null, null);
		string outcome = null;
		Acc.UserSpendsEnerdjinnAndBoosterTokens(spend, () => outcome = "ok", m => outcome = m);
		Assert.Equal(ok ? "ok" : "Not enough enerdjinns or booster tokens", outcome);
		Assert.Equal(new[] { e2, b2, t2 }, new[] { (int)Props["enerdjinns"], (int)Props["enerdjinnsBonus"], (int)Props["boosterTokens"] });
		Assert.Equal(new[] { e2, b2, t2 }, new[] { (int)Acc.userAccount.enerdjinns, (int)Acc.userAccount.enerdjinnsBonus, (int)Acc.userAccount.boosterTokens });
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
		Acc.CheckVersionMin(() => outcome = "ok", () => outcome = "newer", m => outcome = "error:" + m, version);
		Assert.Equal(expected, outcome);
		Assert.Equal(expected == "newer", World.Find("ConfirmButton") != null);
		Assert.Equal(!reachable, OfflineModeManager.IsOffline());
	}

	// End of game: crystals = score/100 times the running multiplier; only a higher score replaces the best.
	[Fact]
	public void EndGameKeepsTheBestScoreAndCreditsCrystalsWithTheMultiplier()
	{
		Login();
		int[][] games = { new[] { 250, 2, 1, 2, 250 }, new[] { 1000, 10, 2, 22, 1000 }, new[] { 300, 3, 3, 31, 1000 } };
		foreach (int[] g in games)
		{
			EndGameMultiplierJson r = null;
			Acc.EndGameBatch(g[0], x => r = x);
			Assert.Equal(new[] { g[1], g[1] * g[2], g[2] }, new[] { r.crystalsWonBase, r.crystalsWonTotal, r.multiplier });
			Assert.Equal(g[3], (int)Acc.userAccount.jadCrystals);
			Assert.Equal(g[2] + 1, Acc.userAccount.playerCrystalMultiplier.multiplier);
			Assert.Equal(g[4], (int)Props["bestScore"]);
		}
		Acc.GetUserAccount(null, null);
		Assert.Equal(1000, Acc.userAccount.bestScore);

		OfflineModeManager.SetTraining(true);
		EndGameMultiplierJson t = null;
		Acc.EndGameBatch(5000, x => t = x);
		Assert.Equal(new[] { 0, 0, 1 }, new[] { t.crystalsWonBase, t.crystalsWonTotal, t.multiplier });
		Assert.Equal(1000, (int)Props["bestScore"]);
		Assert.Equal(31, (int)Props["jadCrystals"]);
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
		Props["jadCrystals"] = crystals;
		Acc.GetUserAccount(null, null);
		Assert.Equal(price > 0, DreamManager.Instance.HasDream());
		JadCrystalProgressByDream p = AccountManager.JadCrystalsBarProgress(crystals);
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
		Props["gameXP"] = 9500;
		x.AddXP(120);
		Assert.Equal(9620, (int)Props["gameXP"]);
		Assert.Equal((9620, 9500, 9620), (x.xpCount, x.baseXPCount, Acc.userAccount.gameXP));
		GameServer.Reachable = false;
		x.AddXP(50);
		Assert.Equal(9620, x.xpCount);
		Assert.Equal("Could not load your experience", World.Find("Title").GetComponent<UILabel>().text);
		Assert.Empty(Host.Errors);
	}
}
