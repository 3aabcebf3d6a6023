/*
 * Runs one round of a card game on a Unity scene with the NGUI widgets: it builds a 54-card pile,
 * deals some cards onto the board sockets, picks a reference card and shuffles the rest into a
 * draw packet. Play is driven from outside by cards calling back into it. Cards move the reference
 * value, free the sockets that depend on them, record moves for undo and change the in-game count.
 * Start runs the setup steps in a fixed order, and Update polls flags each frame. Those flags
 * cover reference changes, end of game, the end panel countdown, the labels and the bonus socket.
 */
using TELVOVIO;
using TELVOVIO.Engine;
using UnityEngine;
using CasualUtilities;

public class Pattern : MonoBehaviour 
{
	/// <summary>
	/// Board slots cards are dealt onto; CardsAffectation walks them in array order, and that index
	/// also sets each card's tween delay.
	/// </summary>
	public CardSocket[] cardSockets;
	public CardSocket referenceCard;
	/// <summary>
	/// Card currently on top of the main reference pile; set when the reference is first chosen and
	/// replaced by the joker booster or callers.
	/// </summary>
	private Card actualReferenceCard;
	public GameObject cardPrefab;

	/// <summary>
	/// Treasure, tnt and parrot cards for the current level, or null when the stored level is not
	/// 1, 2 or 3.
	/// </summary>
	private Card[] specialCards;
	/// <summary>
	/// Fixed 54-entry pile built by PacketGeneration; indexes 0 to 51 are the suits and 52 and 53
	/// the jokers.
	/// </summary>
	private Card[] cardPile;
	private GameManager gameManagerAllowed;
	private int indexPattern;
	private bool readyToPlay = false;

	public CardSocket referenceCardBonus;
	private Card actualBonusReferenceCard;
	public UILabel numberBonusReferenceLabel;
	public bool bonusReferenceSocketActive = true;
	/// <summary>
	/// Bonus reference card created at setup; hidden once the bonus socket runs out of uses.
	/// </summary>
	private Card initRefBoosterCard;

	public UISprite flyingParrot;
	private EventDelegate killThatBird;
	public UISprite macheteSlash;
	private bool macheteSlashHasStarted = false;

	public GameObject blackContext;

	public CardSocket packet;
	/// <summary>
	/// Count shown on the packet label; DrawCard, ReduceDeckCardCounter and CardBackInDeck move it,
	/// and CardsAffectation uses it to size the deck arrays.
	/// </summary>
	private int m_cardsInPacket = 53;
	public UILabel numberCardsLabel;

	/// <summary>
	/// Cards still on the board; reaching zero in DecreaseCardsInGame ends the round.
	/// </summary>
	private int cardsInGame;

	/// <summary>
	/// Position of the face-up card in shuffledDeck; reused as a fill index while the deck is
	/// built, then reset to zero.
	/// </summary>
	private int deckCounter = 0;
	private Card[] cardsOfDeck;
	private Card[] shuffledDeck;

	public UILabel scoreLabel;
	private EventDelegate scoreBonus;

	/// <summary>
	/// Value every card compares against to decide if it can be played; 16 is the joker value.
	/// </summary>
	private int patternReferenceValue;
	/// <summary>
	/// Set by SetPatternReferenceValue and cleared by ReferenceCardWatcher after the new value is
	/// pushed to all 54 cards.
	/// </summary>
	private bool referenceCardModified = false;

	private bool doubleReferenceSocket = false;
	private int patternBonusReferenceValue;
	private bool referenceCardBonusModified = false;

	public GameObject endPanel; 
	private bool endOfDeck;
	private bool endOfGame;
	/// <summary>
	/// Makes the end countdown in SendNextPattern fire its score-screen call only once.
	/// </summary>
	private bool alreadyToBalance;

	public GameObject m_GetReadyPanel;
	private float m_GetReadyPanelCounter;

	/// <summary>
	/// Parallel undo buffers of length undoLimit: the card played, its depth, where it came from
	/// and the reference value before the move, all at the same index.
	/// </summary>
	private Card[] undoWatcher;
	private int undoCounter;
	private int undoLimit;
	private bool undoIsPossible = false;
	private int undoUsed = 0;
	private int[] referenceMemory;
	private int[] depthMemory;
	private string[] cardOrigin;

	private string spriteBack = "cardBack";
	/// <summary>
	/// False once no legal move is found or the board is empty; EndOfGame waits for this to drop
	/// before ending.
	/// </summary>
	public bool stillCanPlay = true;

	/// <summary>
	/// Seconds the end panel stays before SendNextPattern hands off to the score screen.
	/// </summary>
	float m_timeLeft = 5.0f;

	public void IncreaseCardsInGame()
	{
		cardsInGame++;
	}

	/// <summary>
	/// Called when a card leaves the board; the count is raised elsewhere through
	/// IncreaseCardsInGame.
	/// </summary>
	public void DecreaseCardsInGame()
	{
		cardsInGame--;

		if(cardsInGame == 0)
		{
			AllCardsCatched();
        }
	}

	/// <summary>
	/// Calls Remuer on each unlocked, unpadlocked card on the board that is one step from the
	/// reference, with ace (14) and 2 counted as neighbours. For reference 14, every free 13 and 2
	/// qualifies; jokers are not picked.
	/// </summary>
	public void CallingHelp()
	{
		for (int i = 0; i < 54; i++)
		{
			if (cardPile[i].GetInGame() && !cardPile[i].IsLocked() && !cardPile[i].IsPadlocked())
			{
				if(cardPile[i].GetValue() == patternReferenceValue - 1 || cardPile[i].GetValue() == patternReferenceValue + 1)
				{
					cardPile[i].Remuer();
				}
				else if(patternReferenceValue == 14 && cardPile[i].GetValue() == 2 || patternReferenceValue == 2 && cardPile[i].GetValue() == 14)
				{
					cardPile[i].Remuer();
				}
			}
		}
	}

	/// <summary>
	/// Plays a new joker straight onto the reference pile and makes 16 the reference value, so any
	/// free card becomes playable on the next check.
	/// </summary>
	public void BoosterCallJoker()
	{
		// Index 56 lies past the pile and the bonus card's 55, so this joker never collides with a
		// cardPile slot.
		Card card = CreateCard(cardPile.Length + 2, "Card__0060_joker");
		card.gameObject.GetComponent<UISprite>().spriteName = "Card__0060_joker";
		Vector3 cardPosition = new Vector3(0.0f, -1080.0f, 0.0f);

		// No pile index equals 80, so every visible card in either reference pile is hidden under
		// the new joker.
		ReferenceDepthManagement_ForJokerBooster(80);

		card.SetValue(16);
		card.transform.localPosition = cardPosition;
		CasualUtilities.Singleton<CasualUtilities.SoundManager>.Instance.Play("VideoGameSound", false);
		card.MemberOfPattern(this);
		card.SetInDeck(false);
		card.SetPositionReference(referenceCard.transform.localPosition);
		card.gameObject.GetComponent<UISprite>().depth = -1;
		card.BackMoveEffect();
		SetActualReferenceCard(card);
		// Sets the modified flag, so the next Update pushes 16 to every card through
		// ReferenceAffectation.
		SetPatternReferenceValue(16);
		card.GoInReferencePile();
		// The joker counts as drawn from the packet, so the packet label drops by one.
		ReduceDeckCardCounter();
	}

	public void PatternIsReadyToPlay()
	{
		readyToPlay = true;
		gameManagerAllowed.BoostersManager.UnlockAll();
		gameManagerAllowed.BoostersManager.ApplyPassiveBoosters();
	}

	/// <summary>
	/// Hides the get-ready panel once the two seconds set when the reference was chosen have run
	/// out.
	/// </summary>
	public void GetReadyPanelSurvey()
	{
		m_GetReadyPanelCounter -= Time.deltaTime;

		if (m_GetReadyPanelCounter < 0.0f)
		{
			m_GetReadyPanel.SetActive(false);
		}
	}

	public void InstantiateScoreZone()
	{
		TELVOVIO.Engine.Singleton<Score>.Instance.Reset();
	}

	public void SetReferenceSocketBonusActive()
	{
		referenceCardBonus.gameObject.SetActive(true);
		doubleReferenceSocket = true;
	}

	/// <summary>
	/// Builds a bonus reference card that copies the face and value of a random non-joker pile card
	/// and tells every pile card its value and position. Nothing happens unless the socket is open
	/// or force opens it.
	/// </summary>
	public void SetRandomValueToReferenceBonus(bool force = false)
	{
		if(force)
		{
			SetReferenceSocketBonusActive();
		}

        if (doubleReferenceSocket)
		{
			int randomCardIndex = Random.Range(0, cardPile.Length);

			// Redraws until the pick is not a joker; the pile holds 52 non-jokers, so this ends.
			while (cardPile[randomCardIndex].GetValue() == 16)
			{
				randomCardIndex = Random.Range(0, cardPile.Length);
			}

			actualBonusReferenceCard = CreateCard(cardPile.Length + 1, cardPile[randomCardIndex].gameObject.GetComponent<UISprite>().spriteName);
			cardPile[randomCardIndex].gameObject.GetComponent<UISprite>().spriteName = cardPile[randomCardIndex].gameObject.GetComponent<UISprite>().spriteName;

			actualBonusReferenceCard.SetValue(cardPile[randomCardIndex].GetValue());
			actualBonusReferenceCard.transform.localPosition = referenceCardBonus.transform.localPosition;
			actualBonusReferenceCard.MemberOfPattern(this);
			actualBonusReferenceCard.SetRefCard();
			actualBonusReferenceCard.SetInBonusReferencePile(true);
			// Depth -2 keeps this card under cards later played onto the bonus pile.
			actualBonusReferenceCard.gameObject.GetComponent<UISprite>().depth = -2;
			initRefBoosterCard = actualBonusReferenceCard;

			for (int i = 0; i < cardPile.Length; i++)
			{
				cardPile[i].SetBonusReferenceValue(actualBonusReferenceCard.GetValue());
				cardPile[i].SetBonusReferencePosition(referenceCardBonus.gameObject.transform.localPosition);
			}
		}
	}

	/// <summary>
	/// Runs every frame, so clearing the stored booster flag turns off double-reference mode on the
	/// next frame.
	/// </summary>
	public void BoosterGogglesManager()
	{
		// A bonus socket closed by ReduceReferenceBonusCounter stays closed.
		if (PlayerPrefs.GetInt("GooglesBooster") == 1 && bonusReferenceSocketActive)
		{
			referenceCardBonus.gameObject.SetActive(true);
			doubleReferenceSocket = true;
		}
		else
			doubleReferenceSocket = false;
	}

	public bool GetReadyToPlay()
	{
		return readyToPlay;
	}

	public bool GetDoubleReferenceSocket()
	{
		return doubleReferenceSocket;
	}

    /// <summary>
    /// Same effect as DrawCard; used by the joker booster path.
    /// </summary>
    public void ReduceDeckCardCounter()
    {
        m_cardsInPacket--;
    }

    public void SetActualReferenceCard(Card newRefCard)
    {
        actualReferenceCard = newRefCard;
    }

	public Card GetActualReferenceCard()
	{
		return actualReferenceCard;
	}

	public void SetActualBonusReferenceCard(Card newRefCard)
	{
		actualBonusReferenceCard = newRefCard;
	}

	public Card GetActualBonusReferenceCard()
	{
		return actualBonusReferenceCard;
	}

	public void SetUndoLimit()
	{
		undoLimit = gameManagerAllowed.GetUndoLimit();
	}

	public void DrawCard()
	{
		m_cardsInPacket--;
	}

	public void CardBackInDeck()
	{
		m_cardsInPacket++;
	}

	public void ShowCardsInPacket()
	{
		// Concatenating with the empty string turns the count into its text.
		numberCardsLabel.text = string.Empty + m_cardsInPacket;
	}

	public void SetGameManager(GameManager gM)
	{
		gameManagerAllowed = gM;
	}

	public Card[] GetCardPile()
	{
		return cardPile;
	}

	public int GetIndexPattern()
	{
		return indexPattern;
	}

	public void SetIndexPattern(int newIndex)
	{
		indexPattern = newIndex;
	}
	/// <summary>
	/// Makes a card as a child of the first NGUI root, sets its face and the loaded back sprite,
	/// and points its position tween from the packet. The tween stays disabled, so the card stays
	/// put until a caller sets a target and enables it.
	/// </summary>
	public Card CreateCard(int cardIndex, string spriteNameParameter)
	{
		GameObject newCard = NGUITools.AddChild(UIRoot.list[0].gameObject, cardPrefab); 
		Card card = newCard.GetComponent<Card>();
		card.cardIndex = cardIndex;
		card.gameObject.GetComponent<UISprite>().spriteName = spriteNameParameter;
		card.SetSpriteFace(spriteNameParameter);
		// spriteBack must be loaded by LevelDesignLoader before any card is created, or the
		// default back sprite is used.
		card.SetSpriteBack(spriteBack);
		TweenPosition tP = card.gameObject.GetComponent<TweenPosition>();
		tP.from = packet.transform.localPosition;
		tP.enabled = false;
		return card;
	}

	/// <summary>
	/// Creates the 54 cards in suit order, each suit from 2 up to ace, then two jokers with value
	/// 16.
	/// </summary>
	public void PacketGeneration()
	{
		cardPile = new Card[54];
		
		int cardValue = 2;
		int cardIndex = 0;


		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0011_diamond_02");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0010_diamond_03");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0009_diamond_04");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0008_diamond_05");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0007_diamond_06");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0006_diamond_07");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0005_diamond_08");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0004_diamond_09");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0003_diamond_10");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0002_diamond_J");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0001_diamond_Q");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0000_diamond_K");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0012_diamond_As");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0024_club_02");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0023_club_03");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0022_club_04");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0021_club_05");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0020_club_06");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0019_club_07");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0018_club_08");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0017_club_09");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0016_club_10");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0015_club_J");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0014_club_Q");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0013_club_K");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0025_club_As");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0037_spade_02");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0036_spade_03");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0035_spade_04");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0034_spade_05");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0033_spade_06");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0032_spade_07");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0031_spade_08");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0030_spade_09");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0029_spade_10");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0028_spade_J");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0027_spade_Q");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0026_spade_K");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0038_spade_As");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0050_heart_02");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0049_heart_03");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0048_heart_04");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0047_heart_05");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0046_heart_06");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0045_heart_07");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0044_heart_08");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0043_heart_09");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0042_heart_10");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0041_heart_J");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0040_heart_Q");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0039_heart_K");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0051_heart_As");
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0060_joker");
		cardPile[cardIndex].SetJoker();
		cardPile[cardIndex].SetValue(16);
		cardPile[cardIndex].MemberOfPattern(this);
		cardIndex += 1;
		cardPile[cardIndex] = CreateCard(cardIndex, "Card__0060_joker");
		cardPile[cardIndex].SetJoker();
		cardPile[cardIndex].SetValue(16);
		cardPile[cardIndex].MemberOfPattern(this);

		// Values cycle 2 to 14 across the 52 suit cards: index 0 gets 2, index 12 (the ace) gets
		// 14, and index 13 wraps to 2 for the next suit.
		for (int i = 0; i < 52; i++)
		{
			cardPile[i].SetValue(cardValue);
			cardPile[i].MemberOfPattern(this);
			cardValue++;
			if (cardValue == 15)
			{
				cardValue = 2;
			}
		}
	}

	/// <summary>
	/// The stored level sets how many special cards exist: 1 gives one, 2 gives two and 3 gives
	/// three.
	/// </summary>
	public void SpecialCardsGeneration()
	{
		int cardIndex = 0;
		specialCards = null;
		if(PlayerPrefs.GetInt("Level") == 1)
		{
			specialCards = new Card[1];

			specialCards[cardIndex] = CreateCard(cardIndex, "Card__0053_special_treasure");
			specialCards[cardIndex].SetGold();
			cardIndex++;
		}

		if (PlayerPrefs.GetInt("Level") == 2)
		{
			specialCards = new Card[2];

			specialCards[cardIndex] = CreateCard(cardIndex, "Card__0053_special_treasure");
			specialCards[cardIndex].SetGold();
			cardIndex++;

			specialCards[cardIndex] = CreateCard(cardIndex, "Card__0056_special_tnt");
			specialCards[cardIndex].SetBomb();
			cardIndex++;
		}

		if (PlayerPrefs.GetInt("Level") == 3)
		{
			specialCards = new Card[3];

			specialCards[cardIndex] = CreateCard(cardIndex, "Card__0053_special_treasure");
			specialCards[cardIndex].SetGold();
			cardIndex++;

			specialCards[cardIndex] = CreateCard(cardIndex, "Card__0056_special_tnt");
			specialCards[cardIndex].SetBomb();
			cardIndex++;

			specialCards[cardIndex] = CreateCard(cardIndex, "Card__0055_special_parrot");
			specialCards[cardIndex].SetParrot();
		}

		if (specialCards != null)
		{
			for (int i = 0; i < specialCards.Length; i++)
			{
				// Parks special cards far off-screen until one is dealt.
				Vector3 cardPosition = new Vector3(3000, 3000, 0.0f);
				specialCards[i].transform.localPosition = cardPosition;
				specialCards[i].MemberOfPattern(this);
			}
		}
	}

	/// <summary>
	/// Places one randomly chosen special card on a random socket and gives it that socket's depth,
	/// lock, twist and padlock state. The other special cards stay off-screen. Start calls this
	/// before CardsAffectation, so the pile dealer finds that socket taken.
	/// </summary>
	public void SpecialCardsAffectation()
	{
		if (cardSockets == null || specialCards == null)
			return;

		int randomSocketIndex = Random.Range(0, cardSockets.Length);
		int randomSpecialIndex = Random.Range(0, specialCards.Length);
		TweenPosition tp = specialCards[randomSpecialIndex].gameObject.GetComponent<TweenPosition>();

		specialCards[randomSpecialIndex].SetCardSocketAllowed(cardSockets[randomSocketIndex]);
		cardSockets[randomSocketIndex].SetCardOnTheSocket(specialCards[randomSpecialIndex]);
		specialCards[randomSpecialIndex].GoInGame();
		specialCards[randomSpecialIndex].SetDepth(cardSockets[randomSocketIndex].GetDepth());
		specialCards[randomSpecialIndex].SetLocked(cardSockets[randomSocketIndex].GetLocked());
		specialCards[randomSpecialIndex].SetTwisted(cardSockets[randomSocketIndex].GetTwisted());
		specialCards[randomSpecialIndex].SetPadlock(cardSockets[randomSocketIndex].IsPadlock());
		specialCards[randomSpecialIndex].SetPadlocked(cardSockets[randomSocketIndex].IsPadlocked());
		Padlocking(specialCards[randomSpecialIndex]);
		specialCards[randomSpecialIndex].gameObject.transform.rotation = cardSockets[randomSocketIndex].transform.rotation;
		if (specialCards[randomSpecialIndex].GetTwisted())
		{
			// A twisted socket gets its card flipped over by a 180 degree turn about X.
			specialCards[randomSpecialIndex].gameObject.transform.Rotate(180, 0, 0);
		}
		specialCards[randomSpecialIndex].SetInDeck(false);
		tp.from = packet.transform.localPosition;
		tp.to = cardSockets[randomSocketIndex].transform.localPosition;
		tp.duration = 0.6f;
		// Same stagger as pile cards, 0.03 s per socket index, so the special card lands in turn
		// with the deal.
		tp.delay = 0.03f * randomSocketIndex;
		tp.enabled = true;
	}

	/// <summary>
	/// Puts the padlock or padlocked sprite one depth above the card so it draws on top; a card
	/// with neither keeps its sprites as they are.
	/// </summary>
	public void Padlocking(Card cardToCheck)
	{
		if (cardToCheck.IsPadlock())
		{
			cardToCheck.SetPadlock(true);
			cardToCheck.padlockSprite.depth = cardToCheck.GetDepth() + 1;
		}
		else if (cardToCheck.IsPadlocked())
		{
			cardToCheck.SetPadlocked(true);
			cardToCheck.padlockedSprite.depth = cardToCheck.GetDepth() + 1;
		}
	}

	/// <summary>
	/// Deals the board and picks the reference card in repeated passes over the pile. Each pass, a
	/// card still in the deck has a 1 in 14 chance to go to the current socket. Once every socket
	/// has been handled, the next in-deck card becomes the reference and the loop ends. The rest
	/// are then put into a shuffled deck.
	/// </summary>
	public void CardsAffectation()
	{
		int sockCount = 0;
		bool referenceNotChosen = true;

		// Runs until sockCount passes the last socket plus one step for the reference; a pass that
		// picks nothing just repeats.
		while (sockCount < cardSockets.Length + 1)
		{
			for (int i = 0; i < 54; i++)
			{
				cardPile[i].SetPositionReference(referenceCard.transform.localPosition);
				cardPile[i].transform.localPosition = packet.transform.localPosition;
			}

			for (int c = 0; c < 54; c++)
			{
				int r = Random.Range(0, 14);
				TweenPosition tp = cardPile[c].gameObject.GetComponent<TweenPosition>();

				// Only one socket is filled per hit, in array order, and sockCount never goes
				// back.
				if (r == 0 && sockCount < cardSockets.Length && cardPile[c].IsInDeck())
				{
					if (cardSockets[sockCount].IsEmpty()) //If not the last card sent, check if socket is empty
					{
						cardPile[c].GoInGame();
						cardPile[c].SetDepth(cardSockets[sockCount].GetDepth());
						cardPile[c].SetLocked(cardSockets[sockCount].GetLocked());
						cardPile[c].SetTwisted(cardSockets[sockCount].GetTwisted()); // Twisted
						cardPile[c].SetPadlock(cardSockets[sockCount].IsPadlock());
						cardPile[c].SetPadlocked(cardSockets[sockCount].IsPadlocked());
						Padlocking(cardPile[c]);
						cardPile[c].gameObject.transform.rotation = cardSockets[sockCount].transform.rotation;
						if (cardPile[c].GetTwisted())
						{
							cardPile[c].gameObject.transform.Rotate(180, 0, 0);
						}
						cardPile[c].LeaveDeck();
						cardPile[c].SetCardSocketAllowed(cardSockets[sockCount]);
						cardSockets[sockCount].SetCardOnTheSocket(cardPile[c]);
						// One chance in cardSockets.Length of jailing the card, and only if it is
						// not a joker and has no padlock.
						int selfRandom = Random.Range(0, cardSockets.Length);
						if (selfRandom == sockCount && cardPile[c].GetValue() != 16 && cardPile[c].GetInGame() && !cardPile[c].IsPadlock() && !cardPile[c].IsPadlocked())
						{
							 cardPile[c].SetJailed(true);
						}
						tp.from = packet.transform.localPosition;
						tp.to = cardSockets[sockCount].transform.localPosition;
						tp.duration = 0.6f;
						tp.delay = 0.03f * sockCount;
						tp.enabled = true;


					}

					// Advances even when IsEmpty reports false, so a socket taken before the deal
					// gets no pile card.
					sockCount++;
				}
				else if (sockCount == cardSockets.Length) //If it is the last card, search a card nobody has (except jokers)
				{
					if(referenceNotChosen)
					{
						if (cardPile[c].IsInDeck())
						{
							m_GetReadyPanelCounter = 2.0f;
							m_GetReadyPanel.SetActive(true);
							cardPile[c].ReferenceCardAnimation();
							patternReferenceValue = cardPile[c].GetValue();
							cardPile[c].LeaveDeck();
							actualReferenceCard = cardPile[c];
							referenceNotChosen = false;
							// Bringing sockCount to the socket count plus one ends the outer loop
							// after this pass.
							sockCount++;
						}
					}
				}
			}
		}

		cardsOfDeck = new Card[m_cardsInPacket];

		for (int b = 0; b < 54; b++)
		{
			if (cardPile[b].IsInDeck())
			{
				// Deck cards are turned 180 degrees about Y.
				cardPile[b].transform.Rotate(0, 180, 0);
				cardsOfDeck[deckCounter] = cardPile[b];
				deckCounter++;
			}
		}

		deckCounter = 0;

		shuffledDeck = new Card[m_cardsInPacket];

		// Both names now refer to the same array, so the shuffle below reorders cardsOfDeck in
		// place.
		shuffledDeck = cardsOfDeck;

		for (int t = 0; t < cardsOfDeck.Length; t++)
		{
			Card tmp;
			// Fisher-Yates shuffle: position t swaps with a random position from t to the end,
			// giving each order equal odds.
			int r = Random.Range(t, shuffledDeck.Length);
			tmp = shuffledDeck[t];
			shuffledDeck[t] = shuffledDeck[r];
			shuffledDeck[r] = tmp;
		}

		// Shows the top shuffled card; ReferenceDepthManagement reveals the next ones as cards are
		// drawn.
		shuffledDeck[deckCounter].SetDepth(1);
		shuffledDeck[deckCounter].gameObject.SetActive(false);
		shuffledDeck[deckCounter].gameObject.SetActive(true);
		CasualUtilities.Singleton<CasualUtilities.SoundManager>.Instance.Play("Distribution", false);
	}

	public void ReferenceAffectation()
	{
		for (int i = 0; i < 54; i++)
		{
			cardPile[i].SetReferenceValue(patternReferenceValue);
		}
	}

	/// <summary>
	/// Polled each frame, so any number of reference changes in one frame are applied once. A bonus
	/// reference change also uses up one bonus socket use.
	/// </summary>
	public void ReferenceCardWatcher()
	{
		if (referenceCardModified)
		{
			ReferenceAffectation();
			referenceCardModified = false;
		}

		if (referenceCardBonusModified)
		{
			BonusReferenceAffectation();
			ReduceReferenceBonusCounter();
			referenceCardBonusModified = false;
		}
	}

	public void SetPatternReferenceValue(int value)
	{
		patternReferenceValue = value;
		referenceCardModified = true;
	}

	public void BonusReferenceAffectation()
	{
		for (int i = 0; i < 54; i++)
		{
			cardPile[i].SetBonusReferenceValue(patternBonusReferenceValue);
		}
	}

	public void SetPatternBonusReferenceValue(int value)
	{
		patternBonusReferenceValue = value;
		referenceCardBonusModified = true;
	}

	/// <summary>
	/// Uses the bonus-use limit kept on the game manager; when it drops below 1 the socket closes
	/// for the rest of the round.
	/// </summary>
	public void ReduceReferenceBonusCounter()
	{
		gameManagerAllowed.bonusRefLimit--;
		if(gameManagerAllowed.bonusRefLimit < 1)
		{
			referenceCardBonus.gameObject.SetActive(false);
			HideCardsInBonusReference();
		}
	}

	/// <summary>
	/// Fades out every card on the bonus pile. The destroy callback is first removed from each
	/// fade, so these cards are not destroyed when it ends.
	/// </summary>
	public void HideCardsInBonusReference()
	{
		for (int t = 0; t < cardPile.Length; t++)
		{		
			if (cardPile[t].IsInBonusReferencePile())
			{
				cardPile[t].gameObject.GetComponent<TweenAlpha>().RemoveOnFinished(cardPile[t].GetDestroyDelegate());
				cardPile[t].gameObject.GetComponent<TweenAlpha>().enabled = true;
			}
			// Runs on every pass of the loop; the repeated calls change nothing after the first.
			referenceCardBonus.SetTheLockerOn();
			initRefBoosterCard.gameObject.SetActive(false);
			bonusReferenceSocketActive = false;
		}
	}

	public void DisplayBonusRefManager()
	{
		if (PlayerPrefs.GetInt("GooglesBooster") == 1)
			referenceCardBonus.gameObject.SetActive(true);
		else
			referenceCardBonus.gameObject.SetActive(false);
	}

	public void ShowBonusRefRemaining()
	{
		numberBonusReferenceLabel.text = string.Empty + gameManagerAllowed.bonusRefLimit;
	}

	/// <summary>
	/// Raises each triggered socket's freedom counter once per socket that lists it, so a socket
	/// named by three others ends with a count of three.
	/// </summary>
	public void InitialisationOfFreedomCounters()
	{
		for (int socket = 0; socket < cardSockets.Length; socket++)
		{
			for (int trigger = 0; trigger < cardSockets[socket].triggerFor.Length; trigger++)
			{
				cardSockets[socket].triggerFor[trigger].IncreaseFreedomCounter();
			}
		}
	}

	/// <summary>
	/// When a pile card is played, adds one to the trigger count of each socket its own socket
	/// lists; UnfreeNextCard undoes this.
	/// </summary>
	public void FreeNextCard(int cardIndex)
	{
		if(cardPile[cardIndex] != null) // If the card still exists
		{
			int triggerLength = cardPile[cardIndex].GetCardSocketAllowed().GetTriggerLength();

			if (triggerLength > 0)
			{
				for (int trigger = 0; trigger < triggerLength; trigger++)
				{
					cardPile[cardIndex].GetCardSocketAllowed().triggerFor[trigger].IncreaseTriggerAccount();
				}
			}
		}
	}

	/// <summary>
	/// Same as FreeNextCard for a special card, with the index taken in specialCards.
	/// </summary>
	public void FreeNextCardSpecial(int specialCardIndex)
	{
		int triggerLength = specialCards[specialCardIndex].GetCardSocketAllowed().GetTriggerLength();

		if (triggerLength > 0)
		{
			for (int trigger = 0; trigger < triggerLength; trigger++)
			{
				specialCards[specialCardIndex].GetCardSocketAllowed().triggerFor[trigger].IncreaseTriggerAccount();
			}
		}
	}

	/// <summary>
	/// Starts the unlock animation on each padlocked card, in both the pile and the special cards.
	/// </summary>
	public void FreePadlockedCards()
	{
		if(cardPile != null)
		{
			for (int i = 0; i < cardPile.Length; i++) //normal cards
			{
				if (cardPile[i].IsPadlocked())
				{
					cardPile[i].LaunchUnlockAnimation();
				}
			}
		}

		if (specialCards != null)
		{
			for (int j = 0; j < specialCards.Length; j++) //special cards
			{
				if (specialCards[j].IsPadlocked())
				{
					specialCards[j].LaunchUnlockAnimation();
				}
			}
		}


	}

	/// <summary>
	/// Once the deck is empty, decides whether any move remains and, if not, offers the failure
	/// booster popup or lets the round end. An unused Broom booster or a usable Undo booster holds
	/// this check back.
	/// </summary>
	public void SurveillerFinDePartie()
	{
		bool breakAllowed = true;

		// Game-over detection is held back while a selected Broom booster is unused or a selected
		// Undo booster has uses left and an undo is possible (the booster is not locked).
		foreach (Booster b in TELVOVIO.Engine.Singleton<GameManager>.Instance.BoostersManager.Boosters)
		{
			if (b.m_type == "Broom" && TELVOVIO.Engine.Singleton<TELVOVIO.Engine.BoosterManager>.Instance.IsSelected("Broom"))
			{
				if (!b.Used)
				{
					breakAllowed = false;
				}
			}
			else if (b.m_type == "Undo" && TELVOVIO.Engine.Singleton<TELVOVIO.Engine.BoosterManager>.Instance.IsSelected("Undo"))
			{
				UndoBooster undoBooster = (UndoBooster)b;
				if (undoBooster.RemainingUses > 0 && PlayerPrefs.GetInt("UndoIsPossible") == 1)
				{
					breakAllowed = false;
				}
			}
		}

		if (breakAllowed && endOfDeck)
		{
			stillCanPlay = false;
			// Assume no move, then look for a free card that is adjacent to the reference (with
			// ace and 2 joined), a joker, or any free card when the reference is a joker.
			for (int candidate = 0; candidate < 54; candidate++)
			{
				if (cardPile[candidate].GetInGame() && !cardPile[candidate].IsLocked() && !cardPile[candidate].IsPadlocked())
				{
					if (cardPile[candidate].GetValue() == patternReferenceValue - 1 || cardPile[candidate].GetValue() == patternReferenceValue + 1)
					{
						stillCanPlay = true;
					}
					else if (patternReferenceValue == 14 && cardPile[candidate].GetValue() == 2 || patternReferenceValue == 2 && cardPile[candidate].GetValue() == 14)
					{
						stillCanPlay = true;
					}
					else if (cardPile[candidate].GetValue() == 16)
					{
						stillCanPlay = true;
					}
					else if (patternReferenceValue == 16)
					{
						stillCanPlay = true;
					}
				}
			}

			// The popup is offered only while it is unused and cards remain. stillCanPlay stays
			// true until OnApply or OnCancel answers.
			if (!PopupBoosterFailure.used && !stillCanPlay && CheckIfThereIsNoCardInGame() == false)
			{
				PopupBoosterFailure.Toggle(OnApply,OnCancel);
				stillCanPlay = true;
			}
		}
		else if (CheckIfThereIsNoCardInGame())
		{
				stillCanPlay = false;
		}
	}

	public bool CheckIfThereIsNoCardInGame()
	{
		for (int t = 0; t < cardPile.Length; t++)
		{
			// Entries may be null after cards are destroyed, so those count as not in game.
			if (cardPile[t] != null && cardPile[t].GetInGame())
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Clears stillCanPlay first, since EndOfGame acts only when it is false.
	/// </summary>
	public void AllCardsCatched()
	{
		stillCanPlay = false;
		scoreLabel.text = string.Format(LocalizationManager.Get("EndGameScore"), TELVOVIO.Engine.Singleton<Score>.Instance.score);
		EndOfGame();
	}

	/// <summary>
	/// Called every frame; endOfGame makes the win sound, animation and experience award happen
	/// once.
	/// </summary>
	public void EndOfGame()
	{
		if (!endOfGame && !stillCanPlay)
		{
            CasualUtilities.Singleton<CasualUtilities.SoundManager>.Instance.Play("Win", false);
            endOfGame = true;
			EndAnimation();
			// Score is added as experience only in online, non-training play.
			if(!OfflineModeManager.IsTraining() && !OfflineModeManager.IsOffline())
				TELVOVIO.Engine.Singleton<Experience>.Instance.AddXP(TELVOVIO.Engine.Singleton<Score>.Instance.score);
		}
	}

	public void OnApply()
	{
		BoosterCallJoker();
		stillCanPlay = true;
	}

	/// <summary>
	/// Clears endOfGame before calling EndOfGame so the end sequence runs even if the round was
	/// flagged as ended before.
	/// </summary>
	public void OnCancel()
    {
		endOfGame = false;
		stillCanPlay = false;
		EndOfGame();
    }

	/// <summary>
	/// Sets endOfDeck only when no pile card is still in the deck; undo can set it back to false.
	/// </summary>
	public void RetirerUneCarte()
	{
		endOfDeck = true;
		for (int i = 0; i < 54; i++)
		{
			if (cardPile[i].IsInDeck())
			{
				endOfDeck = false;
			}
		}
	}

	/// <summary>
	/// Gathers every card onto the reference pile with a 0.02 s stagger per index, so card 53
	/// starts after 1.06 s. Cards still in the deck get a bonus-score callback when their tween
	/// ends.
	/// </summary>
	public void EndAnimation()
	{
		for (int a = 0; a < 54; a++)
		{
			if (cardPile[a] != null)
			{
				TweenPosition tp = cardPile[a].gameObject.GetComponent<TweenPosition>();
				if (cardPile[a].IsInDeck())
				{
					scoreBonus = new EventDelegate(cardPile[a], "CardMakesBonusScore");
					tp.AddOnFinished(scoreBonus);
				}
				tp.delay = a * 0.02f;
				// The tween is disabled and reset before being enabled again, so it restarts from
				// the card's current position.
				tp.enabled = false;
				tp.from = cardPile[a].transform.localPosition;
				tp.to = referenceCard.gameObject.transform.localPosition;
				tp.duration = 0.37f;
				tp.ResetToBeginning();
				tp.enabled = true;
			}
		}

		if(specialCards != null)
		{
			for (int a = 0; a < specialCards.Length; a++)
			{
				if (specialCards[a] != null)
				{
					specialCards[a].transform.localPosition = referenceCard.transform.localPosition;
				}
			}
		}
	}

	/// <summary>
	/// Each frame after the round ends, shows the end panel and counts down m_timeLeft. After five
	/// seconds it sends the score to the score screen, once.
	/// </summary>
	public void SendNextPattern()
	{
		if (endOfGame && !alreadyToBalance)
		{
			scoreLabel.text = string.Format(LocalizationManager.Get("EndGameScore"), TELVOVIO.Engine.Singleton<Score>.Instance.score);
			DisplayEndPanel();

			m_timeLeft -= Time.deltaTime;

			if (m_timeLeft < 0.0f && !alreadyToBalance)
			{
				m_timeLeft = 5.0f;
				alreadyToBalance = true;

				ScoreScreenActions.EndGame(TELVOVIO.Engine.Singleton<Score>.Instance.score);
				TutorialScreenActions.DisableTutorial();
			}
		}
	}

	public void DisplayEndPanel()
	{
		if (endOfGame)
		{
			endPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Must run after SetUndoLimit, since all four buffers are sized by undoLimit.
	/// </summary>
	public void InitializeUndoArray()
	{
		undoWatcher = new Card[undoLimit];
		referenceMemory = new int[undoLimit];
		depthMemory = new int[undoLimit];
		cardOrigin = new string[undoLimit];
	}

	/// <summary>
	/// Reverses FreeNextCard for an undone move by lowering the same sockets' trigger counts.
	/// </summary>
	public void UnfreeNextCard(int cardIndex)
	{
		int triggerLength = cardPile[cardIndex].GetCardSocketAllowed().GetTriggerLength();

		if (triggerLength > 0)
		{
			for (int trigger = 0; trigger < triggerLength; trigger++)
			{
				cardPile[cardIndex].GetCardSocketAllowed().triggerFor[trigger].DecreaseTriggerAccount();
			}
		}
	}

	/// <summary>
	/// Clears the buffers and the stored undo flag that the Undo booster check in
	/// SurveillerFinDePartie reads.
	/// </summary>
	public void LockUndoButton()
	{
		for (int i = 0; i < undoWatcher.Length; i++)
		{
			undoWatcher[i] = null;
			referenceMemory[i] = 0;
			depthMemory[i] = 0;
		}

		PlayerPrefs.SetInt("UndoIsPossible", 0);

		undoCounter = 0;
	}

	public void UnlockUndoButton()
	{
		PlayerPrefs.SetInt("UndoIsPossible", 1);
	}

	/// <summary>
	/// Undo is spent once undoUsed reaches undoLimit.
	/// </summary>
	public bool AreAllUndoUsed()
	{
		if(undoUsed < undoLimit)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Saves the move at the next free buffer slot, together with the reference value in force
	/// before it.
	/// </summary>
	public void RegisterLastMove(Card cardPlayed)
	{
		referenceMemory[undoCounter] = patternReferenceValue;
		undoWatcher[undoCounter] = cardPlayed;
		depthMemory[undoCounter] = cardPlayed.GetDepth();
		cardOrigin[undoCounter] = cardPlayed.GetOrigin();
		undoCounter++;
		UnlockUndoButton();

		// When the buffer fills, the oldest entry is dropped by shifting left, so at most
		// undoLimit - 1 moves can be undone; with a limit of one none is kept, and undo stays
		// locked.
		if (undoCounter == undoLimit)
		{
			for (int i = 0; i < undoLimit - 1; i++)
			{
				undoWatcher[i] = undoWatcher[i + 1];
				depthMemory[i] = depthMemory[i + 1];
				cardOrigin[i] = cardOrigin[i + 1];
				referenceMemory[i] = referenceMemory[i + 1];
			}
			undoCounter--;
			if (undoCounter == 0)
				LockUndoButton();
		}
	}

	/// <summary>
	/// Pops the last move and sends its card back to the board or the packet, by the stored origin.
	/// It restores the card's depth and puts the previous reference back. The end-of-round check
	/// runs again after every call.
	/// </summary>
	public void UndoLastMove()
	{
		if(PlayerPrefs.GetInt("UndoIsPossible") == 1 && undoUsed < undoLimit)
		{
			undoCounter--;
			if (undoWatcher[undoCounter] != null)
			{
				undoWatcher[undoCounter].LeaveReferencePile();

				// Origin strings must match those returned by Card.GetOrigin; any other value
				// skips both branches and leaves the card where it is.
				if (cardOrigin[undoCounter] == "InGame")
				{
					undoWatcher[undoCounter].TweenFromReferenceToGame();
					undoWatcher[undoCounter].LeaveReferencePile();
					undoWatcher[undoCounter].GoInGame();
					UnfreeNextCard(undoWatcher[undoCounter].cardIndex);
				}
				else if (cardOrigin[undoCounter] == "InDeck")
				{
					undoWatcher[undoCounter].TweenFromReferenceToPacket();
					undoWatcher[undoCounter].SetInDeck(true);
					// A card going back to the packet means the deck is no longer empty.
					endOfDeck = false;
					undoWatcher[undoCounter].LeaveReferencePile();
				}
				undoWatcher[undoCounter].SetDepth(depthMemory[undoCounter]);
				undoWatcher[undoCounter].SetHide(false);
				// Goes through the modified flag, so every card gets the restored value on the
				// next Update.
				SetPatternReferenceValue(referenceMemory[undoCounter]);

				CasualUtilities.Singleton<CasualUtilities.SoundManager>.Instance.Play("Undo", false);
				undoUsed++;
			}
			if (undoCounter == 0)
			{
				LockUndoButton();
			}
		}
		SurveillerFinDePartie();
	}

	public void LevelDesignLoader()
	{
		spriteBack = gameManagerAllowed.GetCardBack();
	}

	/// <summary>
	/// Hides older cards on both reference piles, except the card at cardIndex. If that card came
	/// from the deck, the next shuffled card is shown on the packet.
	/// </summary>
	public void ReferenceDepthManagement(int cardIndex)
	{
		for (int t = 0; t < cardPile.Length; t++)
		{
			if (t != cardIndex && cardPile[t].IsInReferencePile() && !cardPile[t].AlreadyHide())
			{
				cardPile[t].HideIfHasBeen();
			}
			else if(t != cardIndex && cardPile[t].IsInBonusReferencePile() && !cardPile[t].AlreadyHide())
			{
				cardPile[t].HideIfHasBeen();
			}
		}

		if(cardPile[cardIndex].IsInDeck())
		{
			deckCounter++;

			// The bound check keeps the last draw from reading past the shuffled deck.
			if (deckCounter < shuffledDeck.Length)
			{
				shuffledDeck[deckCounter].SetDepth(1);
				shuffledDeck[deckCounter].gameObject.SetActive(false);
				shuffledDeck[deckCounter].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Same hiding as ReferenceDepthManagement without the deck step, since the booster joker does
	/// not come from the shuffled deck.
	/// </summary>
	public void ReferenceDepthManagement_ForJokerBooster(int cardIndex)
	{
		for (int t = 0; t < cardPile.Length; t++)
		{
			if (t != cardIndex && cardPile[t].IsInReferencePile() && !cardPile[t].AlreadyHide())
			{
				cardPile[t].HideIfHasBeen();
			}
			else if (t != cardIndex && cardPile[t].IsInBonusReferencePile() && !cardPile[t].AlreadyHide())
			{
				cardPile[t].HideIfHasBeen();
			}
		}
	}

	/// <summary>
	/// Hides and then destroys every remaining pile and special card, skipping null entries.
	/// </summary>
	public void HideCards()
	{
		for (int i = 0; i < cardPile.Length; i++)
		{
			if(cardPile[i] != null)
			{
				cardPile[i].GetComponent<UISprite>().enabled = false;
				cardPile[i].DestroyThisCard();
			}
		}

		if (specialCards != null)
		{
			for (int z = 0; z < specialCards.Length; z++)
			{
				if (specialCards[z] != null)
				{
					specialCards[z].GetComponent<UISprite>().enabled = false;
					specialCards[z].DestroyThisCard();
				}
			}
		}
	}

	/// <summary>
	/// Sweeps the parrot sprite across the screen at height y, from x -2500 to 2500; when the tween
	/// ends, killThatBird destroys it.
	/// </summary>
	public void FlyingParrotAnimation(float y)
	{
		Vector3 from = new Vector3(-2500, y, flyingParrot.transform.localPosition.z);
		Vector3 to = new Vector3(2500, y, flyingParrot.transform.localPosition.z);
		flyingParrot.gameObject.GetComponent<TweenPosition>().from = from;
		flyingParrot.gameObject.GetComponent<TweenPosition>().to = to;
		flyingParrot.gameObject.GetComponent<TweenPosition>().enabled = true;
		flyingParrot.gameObject.GetComponent<TweenPosition>().AddOnFinished(killThatBird);
	}

	public void KillTheParrot()
	{
		Destroy(flyingParrot.gameObject);
	}

	/// <summary>
	/// Lets callers read the parrot's current horizontal position during its sweep.
	/// </summary>
	public float GetTheParrotPosition()
	{
		return flyingParrot.gameObject.transform.localPosition.x;
	}

	/// <summary>
	/// Plays the slash once and runs the end-of-round check two seconds later;
	/// CheckMacheteAnimation hides the sprite when it stops.
	/// </summary>
	public void MacheteAnimation()
	{
		macheteSlash.enabled = true;
		macheteSlash.gameObject.GetComponent<UISpriteAnimation>().enabled = true;
		macheteSlash.gameObject.GetComponent<UISpriteAnimation>().Play();
		macheteSlashHasStarted = true;
		Invoke("SurveillerFinDePartie", 2.0f);
	}

	public void CheckMacheteAnimation()
	{
		if(macheteSlashHasStarted && !macheteSlash.gameObject.GetComponent<UISpriteAnimation>().isPlaying)
		{
			macheteSlash.enabled = false;
		}
	}

	/// <summary>
	/// Order matters here. The card back and undo limit must be set before cards and buffers are
	/// built. Special cards must be placed before the deal, the reference must exist before its
	/// value is spread, and the goggles check must open the bonus socket before a bonus card is
	/// made.
	/// </summary>
	void Start()
	{
		// Clears stored booster and undo flags so nothing carries over from an earlier round.
		PlayerPrefs.SetInt("UndoIsPossible", 0);
		PlayerPrefs.SetInt("Booster", 0);
		PlayerPrefs.SetInt("BoosterHelp", 0);
		killThatBird = new EventDelegate(this, "KillTheParrot");
		gameManagerAllowed.BoostersManager.ApplyPassiveBoosters();
		InstantiateScoreZone();
		LevelDesignLoader();
		SetUndoLimit();
		InitializeUndoArray();
		PacketGeneration();
		SpecialCardsGeneration();
		SpecialCardsAffectation();
		CardsAffectation();
		ReferenceAffectation();
		InitialisationOfFreedomCounters();
		BoosterGogglesManager();
		SetRandomValueToReferenceBonus();
	}

	/// <summary>
	/// Reference changes are applied before EndOfGame so the end check sees this frame's state; the
	/// label calls keep the shown counts in step.
	/// </summary>
	void Update()
	{
		GetReadyPanelSurvey();
		ReferenceCardWatcher();
		EndOfGame();
		SendNextPattern();
		ShowCardsInPacket();
		ShowBonusRefRemaining();
		BoosterGogglesManager();
		CheckMacheteAnimation();
	}
}
