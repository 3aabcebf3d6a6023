/*
 * Plays the Creation_Patterns scene as a guest. Game seeds Unity's random generator and stores the
 * level in PlayerPrefs before loading, so each expected card, value and score below belongs to its
 * level and seed pair. After the deal, dealt fixes which card sits on which socket, and the
 * helpers play, draw and read the reference through it. Dispose asserts that no test logged an
 * error.
 */
using System;
using System.Linq;
using TELVOVIO.Engine;
using UnityEngine;
using Xunit;

/// <summary>The "Creation_Patterns" game scene played as a guest: deal, plays, special cards, boosters, end, pause, navigation.</summary>
public class GameTests : IDisposable
{
	Pattern pattern;
	/// <summary>
	/// Cards in the order of pattern.cardSockets, dealt[i] being the one allowed on socket i; an
	/// entry compares equal to null once its card is destroyed.
	/// </summary>
	Card[] dealt;

	public GameTests() { World.Start(); World.Click("GuestButton", 1f); }
	public void Dispose() { Assert.Empty(Host.Errors); }

	void Game(int level, int seed, float run = 4f, string booster = null)
	{
		if (booster != null) BoosterManager.Instance.Select(booster);
		UnityEngine.Random.InitState(seed);
		PlayerPrefs.SetInt("Level", level);
		Host.LoadScene("Creation_Patterns");
		// 4 s by default; ALevelShows runs 3 s so the reference card has not yet arrived.
		Host.Run(run);
		pattern = GameManager.Instance.GetActivePattern();
		// First throws if a socket has no live card.
		dealt = pattern.cardSockets.Select(k => Host.Objects.Select(g => g.GetComponent<Card>()).First(c => c != null && c.GetCardSocketAllowed() == k)).ToArray();
	}

	/// <summary>Level 1 with the booster picked in the shop, or bought in game through its popup.</summary>
	void GameWith(string booster, bool bought, int seed)
	{
		AccountManager.Instance.gameStartedWithBoostersEnabled = true;
		// When bought, the booster is not preselected but paid for in game through its shop button
		// and Yes.
		Game(1, seed, booster: bought ? null : booster);
		if (bought)
		{
			Host.Click(World.Find("Booster_" + booster).transform.Find("ShopButton").gameObject);
			World.Click("Yes", 1f);
		}
	}

	static void Click(Card c, float t = 0.6f) { Host.Click(c.gameObject); Host.Run(t); }
	/// <summary>
	/// A negative entry draws the top packet card instead, so Play(2, -1) plays socket 2 and then
	/// draws.
	/// </summary>
	void Play(params int[] sockets) { foreach (int i in sockets) Click(i < 0 ? Top() : dealt[i]); }
	Card Top() { return pattern.GetCardPile().First(c => c.IsInDeck() && c.GetDepth() == 1); }
	void DrawAll() { while (pattern.GetCardPile().Any(c => c.IsInDeck())) Click(Top(), 0.1f); Host.Run(0.5f); }
	/// <summary>
	/// A joker reference reads 16.
	/// </summary>
	int Ref { get { return pattern.GetActualReferenceCard().GetValue(); } }
	static int Pts { get { return Score.Instance.score; } }
	static string Sprite(string name) { return World.Find(name).GetComponent<UISprite>().spriteName; }
	static bool On(string name) { return World.Find(name) != null; }
	static void Back() { Host.PressKey(KeyCode.Escape); Host.Step(); }

	[Theory]
	[InlineData(1, "Card__0058_back_boat", "48", 3)]
	[InlineData(2, "Card__0059_back_statue", "47", 2)]
	[InlineData(3, "Card__0057_back_snake", "46", 1)]
	public void ALevelShowsItsBackgroundAndCardBackDealsAndWaitsForTheReferenceCard(int level, string back, string packet, int match)
	{
		Game(level, 1, 3f);
		GameManager gm = GameManager.Instance;
		Assert.Equal(new[] { level == 1, level == 2, level == 3 }, new[] { gm.bg_Level1, gm.bg_Level2, gm.bg_Level3 }.Select(b => b.gameObject.activeSelf));
		Assert.Equal(back, Top().GetComponent<UISprite>().spriteName);
		Assert.All(dealt, c => Assert.Equal(c.GetCardSocketAllowed().transform.localPosition, c.transform.localPosition));
		// 48, 47 and 46 cards in the packet for levels 1 to 3.
		Assert.Equal(packet, pattern.numberCardsLabel.text);
		Card r = pattern.GetActualReferenceCard();
		Assert.False(r.IsInDeck() || r.GetInGame() || pattern.GetReadyToPlay());
		// Before play is allowed the click leaves the card where it is; only the same click after
		// 1 s more plays it.
		Host.Click(dealt[match].gameObject);
		Assert.True(dealt[match].GetInGame());
		Host.Run(1f);
		Assert.True(pattern.GetReadyToPlay());
		Assert.Equal(pattern.referenceCard.transform.localPosition, r.transform.localPosition);
		Click(dealt[match]);
		Assert.Equal(dealt[match], pattern.GetActualReferenceCard());
	}

	[Fact]
	public void PlayingNeighboursScoresFreesAndTurnsTheCoveredCardThenADrawBreaksTheCombo()
	{
		Game(1, 8);
		// Socket 5 starts face down; playing 2 and 3 frees it and turns it face up, while 4 stays
		// locked.
		Assert.Equal("Card__0058_back_boat", dealt[5].GetComponent<UISprite>().spriteName);
		Play(2, 3);
		Assert.Equal(dealt[3], pattern.GetActualReferenceCard());
		Assert.True(dealt[2].IsInReferencePile() && !dealt[2].GetInGame());
		Assert.Equal(pattern.referenceCard.transform.localPosition, dealt[3].transform.localPosition);
		Assert.Equal((50, 2), (Pts, Score.Instance.combo));
		Assert.False(dealt[5].IsLocked() || dealt[5].GetTwisted());
		Assert.Equal("Card__0018_club_08", dealt[5].GetComponent<UISprite>().spriteName);
		Assert.True(dealt[4].IsLocked());
		Click(dealt[1]);
		Assert.True(dealt[1].GetInGame());
		Card top = Top();
		// A draw takes the reference, scores nothing, resets the combo and leaves 47 in the
		// packet.
		Click(top);
		Assert.Equal(top, pattern.GetActualReferenceCard());
		Assert.Equal((50, 0), (Pts, Score.Instance.combo));
		Assert.Equal("47", pattern.numberCardsLabel.text);
	}

	[Theory]
	[InlineData(1, 1, 3, 25)]
	[InlineData(2, 22, 2, 31)]
	[InlineData(3, 1, 1, 37)]
	public void AHitScores25RaisedByTheLevelFactor(int level, int seed, int socket, int score)
	{
		// One hit scores 25, 31 or 37 for levels 1, 2 and 3.
		Game(level, seed);
		Click(dealt[socket]);
		Assert.Equal((score, 1), (Pts, Score.Instance.combo));
	}

	[Fact]
	public void AceAndTwoWrapBothWays()
	{
		Game(1, 32);
		Play(0, 2);
		Assert.False(dealt[0].GetInGame() || dealt[2].GetInGame());
		Assert.Equal((2, 50), (Ref, Pts));
	}

	[Theory]
	[InlineData(1, 1, 1)]
	[InlineData(1, 1, 4)]
	[InlineData(2, 1, 6)]
	[InlineData(1, 3, 0)]
	public void AWrongLockedPadlockedOrJailedCardWigglesAndStays(int level, int seed, int socket)
	{
		Game(level, seed);
		Card r = pattern.GetActualReferenceCard();
		Vector3 at = dealt[socket].transform.localPosition;
		// The rows cover a wrong, a locked, a padlocked and a jailed card; 0.1 s in, the wiggle
		// has switched off the collider so clicks do not reach it, and 1 s later all is as before.
		Click(dealt[socket], 0.1f);
		Assert.False(dealt[socket].GetComponent<BoxCollider>().enabled);
		Host.Run(1f);
		Assert.True(dealt[socket].GetComponent<BoxCollider>().enabled && dealt[socket].GetInGame());
		Assert.Equal(at, dealt[socket].transform.localPosition);
		Assert.Equal((r, 0), (pattern.GetActualReferenceCard(), Pts));
	}

	[Fact]
	public void GoldScoresAThousandMoreKeepsTheReferenceAndGoes()
	{
		Game(1, 8);
		// 25 + 25 + 50 + 1000 = 1100: the gold card is the third hit and adds a thousand, yet the
		// reference stays dealt[3].
		Play(2, 3, 0);
		Assert.Equal((1100, 3, dealt[3]), (Pts, Score.Instance.combo, pattern.GetActualReferenceCard()));
		Assert.False(dealt[0].GetInGame());
		Assert.True(dealt[4].IsLocked());
		// The gold card leaves play at once and is destroyed within 2 s.
		Host.Run(2f);
		Assert.True(dealt[0] == null);
	}

	[Fact]
	public void ABombTakesTheFreeCardsNearbyAndOpensThePadlock()
	{
		Game(3, 1);
		// The bomb and three free neighbours are four hits at level 3, 37 + 37 + 75 + 112; socket
		// 7 loses its padlock but stays locked.
		Click(dealt[0], 1.5f);
		Assert.Equal(37 + 37 + 75 + 112, Pts);
		Assert.All(new[] { 0, 1, 2, 3 }, i => Assert.True(dealt[i] == null));
		Assert.All(new[] { 4, 5, 6 }, i => Assert.False(dealt[i].IsLocked() || !dealt[i].GetInGame()));
		Assert.True(dealt[7].IsLocked() && !dealt[7].IsPadlocked());
		Assert.Equal(7, Ref);
	}

	[Fact]
	public void AParrotFliesAlongItsRowTakingTheFreeCardsAsItPasses()
	{
		Game(3, 26);
		// 0.1 s in the parrot's card is gone but the cards on its row remain; it takes them as it
		// flies over the next 2 s, for the same four-hit score as the bomb.
		Click(dealt[3], 0.1f);
		Assert.True(dealt[3] == null && dealt[0].GetInGame() && dealt[2].GetInGame());
		Host.Run(2f);
		Assert.Equal(37 + 37 + 75 + 112, Pts);
		Assert.All(new[] { 0, 1, 2 }, i => Assert.False(dealt[i].GetInGame()));
		Assert.All(new[] { 4, 5, 6 }, i => Assert.False(dealt[i].IsLocked()));
		Assert.False(dealt[7].IsPadlocked());
		Assert.True(pattern.flyingParrot == null);
	}

	[Fact]
	public void AJokerTakesAnyCardAndCombosGrow()
	{
		Game(1, 10);
		Play(1, 3);
		// Two hits leave a joker as reference; playing 0 and 2 on it ends at 14 with four hits, 25
		// + 25 + 50 + 75.
		Assert.Equal(16, Ref);
		Play(0, 2);
		Assert.Equal((14, 25 + 25 + 50 + 75), (Ref, Pts));
	}

	[Fact]
	public void PlayingThePadlockFreesThePadlockedCard()
	{
		Game(2, 2);
		Assert.True(dealt[3].padlockSprite.enabled && dealt[6].padlockedSprite.enabled);
		Click(dealt[3], 1f);
		Assert.False(dealt[6].IsPadlocked() || dealt[6].padlockedSprite.enabled);
		Assert.Equal(11, Ref);
	}

	[Fact]
	public void AMatchingJailedCardBreaksItsJailAndGivesItsValueToTheReference()
	{
		Game(1, 9);
		Click(dealt[0]);
		Assert.True(dealt[0].GetInGame() && !dealt[0].IsJailed() && !dealt[0].jailSprite.enabled);
		Assert.Equal(dealt[0].GetComponent<UISprite>().spriteName, pattern.GetActualReferenceCard().GetComponent<UISprite>().spriteName);
		Assert.Equal(0, Pts);
		Click(dealt[3], 1f);
		Assert.True(dealt[3].GetInGame());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void GooglesPickedOrBoughtShowTheBonusReferenceCardThatTakesItsNeighbours(bool bought)
	{
		GameWith("Googles", bought, 7);
		Host.Step();
		Assert.True(On("BonusReferenceLeft"));
		Assert.Equal(7, pattern.GetActualBonusReferenceCard().GetValue());
		// The card goes to the bonus pile: the main reference keeps 4 while the hit still scores
		// 25.
		Click(dealt[3]);
		Assert.Equal((dealt[3], 4, 25), (pattern.GetActualBonusReferenceCard(), Ref, Pts));
		Assert.Equal(pattern.referenceCardBonus.transform.localPosition, dealt[3].transform.localPosition);
		Assert.Equal("4", pattern.numberBonusReferenceLabel.text);
	}

	[Fact]
	public void AClosedBonusPileTakesNoJailedCard()
	{
		GameWith("Googles", false, 34);
		// With a limit of 1 the first bonus card uses it up and closes the socket, so the jailed
		// match on socket 0 is refused.
		GameManager.Instance.bonusRefLimit = 1;
		Click(dealt[3]);
		Assert.Equal(11, pattern.GetActualBonusReferenceCard().GetValue());
		Assert.False(pattern.bonusReferenceSocketActive);
		Click(dealt[0], 1f);
		Assert.True(dealt[0].IsJailed());
		Assert.Equal(0, GameManager.Instance.bonusRefLimit);
	}

	[Fact]
	public void TheScoreAndComboShowAsDigits()
	{
		Game(1, 1);
		Click(dealt[0]);
		string[] digits = { "Font_score__0004_5", "Font_score__0007_2", "Font_score__0009_0", "Font_score__0008_1", "Font_score__0009_0" };
		Assert.Equal(digits, Enumerable.Range(0, 5).Select(i => Sprite("ScoreDigit" + i)));
		Assert.Equal(new[] { "Font_combo__0008_1", "Font_combo__0009_0", "Font_combo__0010_x" }, Enumerable.Range(0, 3).Select(i => Sprite("ComboDigit" + i)));
		// A draw breaks the combo, so ComboDigit0 turns to 0 while ScoreDigit0 keeps its sprite.
		Click(Top());
		Assert.Equal("Font_combo__0009_0", Sprite("ComboDigit0"));
		Assert.Equal(digits[0], Sprite("ScoreDigit0"));
	}

	/// <summary>
	/// The first booster slot read as a MultipleUseBooster; the tests use it as the Undo booster.
	/// </summary>
	MultipleUseBooster Undo { get { return (MultipleUseBooster)GameManager.Instance.BoostersManager.Boosters[0]; } }

	[Fact]
	public void UndoPutsTheLastCardBackAndCountsTheUse()
	{
		Game(1, 32, booster: "Undo");
		Play(0);
		World.Click("Booster_Undo");
		Assert.True(dealt[0].GetInGame() && !dealt[0].IsInReferencePile());
		Assert.Equal(dealt[0].GetCardSocketAllowed().transform.localPosition, dealt[0].transform.localPosition);
		// Three uses to start, so the counter reads 2 after one undo.
		Assert.Equal("2", World.Find("Booster_Undo").GetComponentInChildren<UILabel>().text);
		Play(0);
		Assert.Equal(50, Pts);
	}

	[Fact]
	public void UndoIsLockedBeforeAMoveAndAfterItsThreeUses()
	{
		Game(1, 32, booster: "Undo");
		World.Click("Booster_Undo");
		Assert.Equal(3, Undo.RemainingUses);
		// Three play and undo cycles spend the uses, locking Undo and hiding its counter; the
		// fourth undo does nothing.
		for (int i = 0; i < 3; i++) { Play(0); World.Click("Booster_Undo"); }
		Assert.True(Undo.Locked && Undo.RemainingUses == 0 && !On("UseCounter"));
		Play(0);
		World.Click("Booster_Undo");
		Assert.False(dealt[0].GetInGame());
	}

	[Fact]
	public void AnUndoLimitOfOneKeepsNoMoveToUndo()
	{
		Game(1, 32, booster: "Undo");
		GameManager.Instance.undoLimit = 1;
		// The limit goes in before the undo array is rebuilt; with room for a single entry no move
		// can be undone, so Undo locks with all three uses left.
		pattern.SetUndoLimit();
		pattern.InitializeUndoArray();
		Play(0);
		World.Click("Booster_Undo");
		Assert.True(Undo.Locked && Undo.RemainingUses == 3);
		Assert.False(dealt[0].GetInGame());
	}

	[Fact]
	public void UndoingADrawPutsTheCardBackInThePacket()
	{
		Game(1, 32, booster: "Undo");
		Card top = Top();
		Click(top);
		World.Click("Booster_Undo");
		Assert.True(top.IsInDeck());
		Assert.Equal("48", pattern.numberCardsLabel.text);
		Play(0);
		Assert.False(dealt[0].GetInGame());
	}

	[Fact]
	public void UndoneDrawsRefillThePacketSoTheEndWaitsUntilItIsDrawnAgain()
	{
		Game(1, 2, booster: "Undo");
		DrawAll();
		// Three undos return three drawn cards, so the packet reads 3 and the end waits until it
		// is empty again.
		for (int i = 0; i < 3; i++) World.Click("Booster_Undo");
		Host.Run(3f);
		Assert.Equal("3", pattern.numberCardsLabel.text);
		Assert.False(On("PopupBoosterFailureApply") || pattern.endPanel.activeSelf);
		DrawAll();
		Assert.True(On("PopupBoosterFailureApply"));
	}

	[Fact]
	public void WhenStuckTheFailurePopupGivesAJokerReference()
	{
		Game(1, 8);
		DrawAll();
		// Accepting gives a joker reference; it takes socket 2, leaves 10 and scores 25, and play
		// goes on.
		World.Click("PopupBoosterFailureApply");
		Assert.Equal(16, Ref);
		Assert.Equal("Card__0060_joker", pattern.GetActualReferenceCard().GetComponent<UISprite>().spriteName);
		Click(dealt[2]);
		Assert.Equal((10, 25), (Ref, Pts));
		Assert.False(pattern.endPanel.activeSelf);
	}

	[Fact]
	public void ABoosterIsNotOfferedWhenTokensAreShort()
	{
		AccountManager.Instance.gameStartedWithBoostersEnabled = true;
		Game(1, 32);
		// Tokens go to 0 after the load, so the shop button asks nothing and Undo shows inactive.
		AccountManager.Instance.userAccount.boosterTokens = 0;
		World.Click("ShopButton");
		Assert.False(On("Yes"));
		Assert.True(Undo.Inactive);
	}

	[Fact]
	public void CatchingEveryCardEndsWithDeckBonusXpTheEndPanelThenTheScoreScreen()
	{
		Game(1, 8);
		// Hits on 2, 3, 0, 5 and 1 among four draws; the click on socket 4 takes the last card,
		// and 44 of the 48 cards remain in the packet.
		Play(2, 3, 0, -1, -1, 5, -1, -1, 1);
		Click(dealt[4], 0.1f);
		Assert.True(pattern.endPanel.activeSelf);
		Assert.Equal("Score: 1175", World.Find("EndScore").GetComponent<UILabel>().text);
		// After 2 s the deck bonus adds 200 per card left, 1175 + 44 × 200 = 9975, while the XP
		// stored is the 1175 from before it; pause is then refused.
		Host.Run(2f);
		Assert.Equal(1175 + 44 * 200, Pts);
		Assert.Equal("Score: 9975", World.Find("EndScore").GetComponent<UILabel>().text);
		Assert.Equal(1175, AccountManager.Instance.userAccount.gameXP);
		World.Click("PauseButton");
		Assert.False(On("PopupPauseResume"));
		Host.Run(3f);
		Assert.Equal("9 975", World.Find("FinalScoreLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void RefusingTheFailurePopupEndsTheGame()
	{
		Game(1, 8);
		DrawAll();
		World.Click("PopupBoosterFailureCancel");
		Assert.True(pattern.endPanel.activeSelf && !pattern.stillCanPlay);
		Assert.Equal("Score: 0", World.Find("EndScore").GetComponent<UILabel>().text);
	}

	[Fact]
	public void UndoUsesLeftHoldBackTheFailurePopup()
	{
		Game(1, 8, booster: "Undo");
		DrawAll();
		// Undo uses left keep the game open once the packet is empty.
		Assert.False(On("PopupBoosterFailureApply") || pattern.endPanel.activeSelf);
	}

	[Fact]
	public void ALockedUndoNoLongerHoldsBackTheEnd()
	{
		Game(1, 8, booster: "Undo");
		DrawAll();
		// Playing socket 0 after the packet is empty leaves Undo locked with uses left, and the
		// end comes within 3 s.
		Play(0);
		Host.Run(3f);
		Assert.True(Undo.Locked && Undo.RemainingUses > 0);
		Assert.True(On("PopupBoosterFailureApply") || pattern.endPanel.activeSelf);
	}

	[Fact]
	public void APadlockedMatchIsNoMoveSoTheFailurePopupIsOffered()
	{
		Game(2, 20);
		DrawAll();
		// At level 2, seed 20 leaves only a padlocked match after the packet, which is not a move.
		Assert.True(On("PopupBoosterFailureApply"));
	}

	[Fact]
	public void HelpWigglesNoPadlockedCard()
	{
		Game(2, 1);
		// Help tweens the playable card on socket 2 and not the padlocked one on socket 6.
		pattern.CallingHelp();
		Assert.True(dealt[2].GetComponent<TweenPosition>().enabled);
		Assert.False(dealt[6].GetComponent<TweenPosition>().enabled);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheBroomCutsOneFreeCardFreesWhatItCoveredAndNoLongerHoldsBackTheEnd(bool bought)
	{
		GameWith("Broom", bought, 8);
		// Picked in the shop, the 10 tokens stay; bought in game, it costs 2.
		Assert.Equal(bought ? 8 : 10, (int)AccountManager.Instance.userAccount.boosterTokens);
		Play(2);
		World.Click("Booster_Broom");
		// Armed, the Broom is stored as Booster 2 in PlayerPrefs; cutting a card sets it back to 0
		// and plays the Machette clip.
		Assert.Equal(2, PlayerPrefs.GetInt("Booster"));
		Click(dealt[3]);
		Assert.True(dealt[3] == null && !dealt[5].IsLocked());
		Assert.Equal(0, PlayerPrefs.GetInt("Booster"));
		Assert.Equal("Machette", CasualUtilities.SoundManager.Instance.GetAudioSource("Machette").clip.name);
		Host.Step();
		Assert.True(GameManager.Instance.BoostersManager.Boosters[2].Used);
		DrawAll();
		// A used Broom no longer keeps the end back, so an empty packet brings the failure popup.
		Assert.True(On("PopupBoosterFailureApply"));
	}

	[Fact]
	public void PauseStopsTimeUntilResumedByButtonOrBackKey()
	{
		Game(1, 1);
		World.Click("PauseButton");
		Assert.Equal(0f, Time.timeScale);
		World.Click("PopupPauseResume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(On("PopupPauseResume"));
		Back();
		Assert.True(On("PopupPauseResume") && Time.timeScale == 0f);
		Back();
		Assert.False(On("PopupPauseResume") || Time.timeScale == 0f);
	}

	[Theory]
	[InlineData("PopupPauseBackToMap", 1f, "Menu Principal")]
	[InlineData("PopupPauseExit", 0f, "EcranStart")]
	public void ThePausePopupLeavesTheGame(string button, float wait, string scene)
	{
		Game(1, 1);
		World.Click("PauseButton");
		Host.Click(World.Find(button));
		Host.Step();
		// The map takes 1 s to load, the exit happens within the step; both restore the time
		// scale.
		if (wait > 0) Host.Run(wait);
		Assert.Equal((scene, 1f), (Host.CurrentScene, Time.timeScale));
	}

	[Fact]
	public void LeavingTheAppPausesOnce()
	{
		Game(1, 1);
		PauseButton pause = World.Find("PauseButton").GetComponent<PauseButton>();
		pause.OnApplicationPause(true);
		pause.OnApplicationPause(true);
		Host.Step();
		Assert.True(On("PopupPauseResume") && Time.timeScale == 0f);
	}

	[Theory]
	[InlineData(1, 2)]
	[InlineData(3, 1)]
	public void NextLevelCyclesAndReloadsTheGame(int from, int to)
	{
		Game(from, 1);
		PlayerPrefs.SetInt("Score", 5);
		// Level 3 wraps to 1; the stored score is reset and the background follows the new level.
		SceneManager.Instance.NextLevel();
		Host.Run(0.1f);
		Assert.Equal((to, 0), (PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("Score")));
		Assert.True(new[] { GameManager.Instance.bg_Level1, GameManager.Instance.bg_Level2, GameManager.Instance.bg_Level3 }[to - 1].gameObject.activeSelf);
	}

	[Fact]
	public void SceneManagerGoesBackToMapToMenuAndQuits()
	{
		Game(1, 1);
		GameManager first = GameManager.Instance;
		// BackToMap reloads Creation_Patterns with a new GameManager; RetourAuMenu below also
		// resets the stored score.
		SceneManager.Instance.BackToMap();
		Host.Run(0.1f);
		Assert.True(Host.CurrentScene == "Creation_Patterns" && GameManager.Instance != first);
		PlayerPrefs.SetInt("Score", 5);
		SceneManager.Instance.RetourAuMenu();
		Host.Run(0.1f);
		Assert.Equal(("Menu Principal", 0), (Host.CurrentScene, PlayerPrefs.GetInt("Score")));
		Game(1, 1, 0.1f);
		SceneManager.Instance.QuitTheGame();
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void FadeScreenGoesToTheMapAfterBlack()
	{
		Game(1, 1);
		FadeScreen.Instance.CallBlackScreen_ToMap();
		// Still fading at 0.3 s; the map loads by 0.8 s.
		Host.Run(0.3f);
		Assert.Equal("Creation_Patterns", Host.CurrentScene);
		Host.Run(0.5f);
		Assert.Equal("Menu Principal", Host.CurrentScene);
	}

	[Fact]
	public void FadeScreenSwapsContainerForLevelInTheBlackThenClears()
	{
		Game(1, 1);
		GameObject level = new GameObject("Level"), container = new GameObject("Container");
		level.SetActive(false);
		FadeScreen.Instance.CallBlackScreen_ToPattern(level, container);
		Host.Run(0.3f);
		// 0.3 s in nothing has swapped; by 0.7 s the level shows and the container is hidden, and
		// by 1.3 s the fade is clear.
		Assert.True(container.activeSelf && !level.activeSelf);
		Host.Run(0.4f);
		Assert.True(level.activeSelf && !container.activeSelf);
		Host.Run(0.6f);
		Assert.Equal(0f, FadeScreen.Instance.GetComponent<UISprite>().color.a);
	}
}
