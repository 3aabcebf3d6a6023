/*
 * Drives one playing card. It holds the card's value, its pile and status flags, and its special
 * kinds (joker, bomb, gold, parrot, padlock, jail), and it animates the card by reconfiguring the
 * TweenPosition and TweenRotation components on its own object. Multi-step animations are chained
 * by adding and removing EventDelegates, built once in Awake, on each tween's finished list, and
 * most steps remove their own delegate so they fire once. A click runs ClickOnTheCard, which
 * compares the value with the reference values and reports the result to the owning Pattern, Score
 * and SoundManager, and then runs ExplosionOfCard. Every frame Update polls the one-shot
 * animations, picks the face or back sprite from the Y rotation and drives the hint for playable
 * cards. MemberOfPattern must be called before any method that reaches the Pattern, since those
 * calls have no null check.
 */
using UnityEngine;
using TELVOVIO.Engine;
using CasualUtilities;

/// <summary>
/// Needs UISprite, TweenPosition, TweenRotation, TweenAlpha and BoxCollider on the same GameObject,
/// because methods fetch each with GetComponent and use it straight away; jailSprite,
/// padlockedSprite and dynamiteSprite must also carry a UISpriteAnimation for InitializeAnimations.
/// </summary>
public class Card : MonoBehaviour {
	//Index Number
	public int cardIndex;

	//Valeur de la carte entre 2 et 14
	private int value;

	//Socket à laquelle la carte est associée
	private CardSocket cardSocketAllowed;

	//Patternocket à laquelle la carte est associée
	private Pattern patternOfThisCard;

	//Position de Référence
	private Vector3 positionReference;
	/// <summary>
	/// Target of the bonus reference pile, used by TweenFromGameToBonusReference and
	/// BonusBackMoveEffect the way positionReference is used for the main pile; set from outside
	/// through SetBonusReferencePosition.
	/// </summary>
	private Vector3 positionBonusReference;

	//Valeur de la Carte de Référence
	private int referenceValue;
	/// <summary>
	/// Matched in ClickOnTheCard with the same rule as referenceValue: a difference of one, with 2
	/// and 14 counted as neighbours.
	/// </summary>
	private int bonusReferenceValue;
	private bool inBonusReferencePile = false;

	//Carte Bloquée ou pas
	private bool locked;

	//Carte fait bien partie du jeu
	private bool inGame;

	//Carte fait partie de la carte de référence
	private bool inReferencePile;

	//Carte fait partie du deck au début
	private bool inDeck = true;

	//Case pour les sprites
	private string spriteFace;
	/// <summary>
	/// SpriteControl copies one of these two names onto the UISprite every frame, so changing only
	/// the UISprite's spriteName is overwritten on the next frame; spriteFace can also be replaced
	/// through SetFrontSprite.
	/// </summary>
	private string spriteBack;

	//Delegates
	private EventDelegate comeBack;
	/// <summary>
	/// Each EventDelegate here names a method of this card by string in Awake, so renaming one of
	/// those methods breaks its chain without a compile error.
	/// </summary>
	private EventDelegate upWaveCount;
	private EventDelegate goRight;
	private EventDelegate goLeft;

	//Variables pour l'anim en vague
	private int waveCount;
	/// <summary>
	/// movesCount counts the left and right steps inside one wave and is reset at 3; waveCount
	/// counts whole waves for UpWaveCount.
	/// </summary>
	private int movesCount;
	/// <summary>
	/// UpWaveCount keeps waving while waveCount stays below quantityOfWaves + 1, so 3 gives three
	/// waves before the collider is enabled again.
	/// </summary>
	private int quantityOfWaves = 3;

	//Chérifier que l'on a bien retourner la carte
	private bool twisted;
	
	//Delegates pour l'Anim de Shake
	private EventDelegate fromGameToRef;
	/// <summary>
	/// Steps of the reference-card shake chain: ReferenceCardAnimation, then ShakeLeft and
	/// ShakeRight in turn, then ShakeCenter, then TwistToRefPosition, each one queued on the
	/// TweenRotation's finished list.
	/// </summary>
	private EventDelegate shakeRight;
	private EventDelegate shakeLeft;
	private EventDelegate shakeCenter;
	/// <summary>
	/// Only ShakeRight increments this and nothing here resets it, so a second
	/// ReferenceCardAnimation on the same card goes from its first left swing straight to
	/// ShakeCenter.
	/// </summary>
	private int shakeCounter;
	private EventDelegate twistToRefPosition;
	private EventDelegate setDepthToNegative;
	private EventDelegate fromGameToBonusRef;
	private EventDelegate rotateToCardSocketRotation;
	private EventDelegate destroyThisCard;
	private EventDelegate launchTreasureAnimation;
	private EventDelegate fromGameToDrop;
	/// <summary>
	/// Queued by TwistToRefPosition so ReadyToPlay tells the Pattern that play may start;
	/// ClickOnTheCard ignores clicks until Pattern.GetReadyToPlay returns true.
	/// </summary>
	private EventDelegate gameIsReadyToPlay;

	//Peut être montré comme Shakable
	private bool shakable;

	//Peut être montré comme caché
	private bool hide;

	//Enfin c'est une joker (maintenant on est deux)
	private bool isJoker;

	//Bombe !!!
	private bool isBomb;
	/// <summary>
	/// Set on neighbours by a bomb's click and cleared again as each neighbour is taken out of play
	/// in the same click.
	/// </summary>
	private bool bombable;

	//Monnaie
	private bool isGold;

	//Perroquet
	private bool isParrot;
	/// <summary>
	/// Set on unlocked in-game cards in the parrot's row and read in the same click to start their
	/// fly-off.
	/// </summary>
	private bool parrotable;

	//Padlock
	private bool isPadlock;
	/// <summary>
	/// isPadlock marks the card carrying the padlock; playing or destroying it calls
	/// Pattern.FreePadlockedCards. isPadlocked marks a card held by it, which only shakes on click
	/// until CheckUnlockAnimation clears the flag after the unlock animation.
	/// </summary>
	private bool isPadlocked;

	//Jail
	private bool isJailed;
	/// <summary>
	/// SpriteControl shows or hides jailSprite, padlockSprite and padlockedSprite from the matching
	/// flags each frame; dynamiteSprite's object is switched active instead, around the dynamite
	/// animation.
	/// </summary>
	public UISprite jailSprite;
	public UISprite padlockSprite;
	public UISprite padlockedSprite;
	public UISprite dynamiteSprite;

	//Animations
	private UISpriteAnimation unlockAnimation;
	/// <summary>
	/// Each HasStarted flag lets the per-frame Check methods tell "not started yet" apart from
	/// "finished", because isPlaying is false in both cases.
	/// </summary>
	private bool unlockAnimationHasStarted;
	private UISpriteAnimation lianaAnimation;
	private bool lianaAnimationHasStarted;
	private UISpriteAnimation dynamiteAnimation;
	private bool dynamiteAnimationHasStarted;
	public ParticleSystem treasureAnimation;
	private bool treasureAnimationHasStarted;
	private bool parrotHasStartedToFly;
	/// <summary>
	/// Keeps CheckParrotAnimation from starting the drop more than once after the parrot has passed
	/// this card.
	/// </summary>
	private bool backMoveAlreadyCalled;

	//#################################################################################################

	//CARD SET AS HIDE
	public void SetHide(bool trueOrFalse)
	{
		hide = trueOrFalse;
	}

	//GetDestroyDelegate
	public EventDelegate GetDestroyDelegate()
	{
		// Gives other code the Awake-built delegate so it can queue this card's destruction on its
		// own tween; it is null until Awake has run.
		return destroyThisCard;
	}

	//Initialize Animations
	public void InitializeAnimations()
	{
		// Called from Start; until then the Launch and Check animation methods have no
		// UISpriteAnimation references to work with.
		unlockAnimation = padlockedSprite.GetComponent<UISpriteAnimation>();
		lianaAnimation = jailSprite.GetComponent<UISpriteAnimation>();
		dynamiteAnimation = dynamiteSprite.GetComponent<UISpriteAnimation>();
	}

	//CHECK IF CARD IS IN REFERENCE PILE
	public bool IsInReferencePile()
	{
		return inReferencePile;
	}
	public bool IsInBonusReferencePile()
	{
		return inBonusReferencePile;
	}

	//CHECK IF A CARD IS ALREADY HIDE
	public bool AlreadyHide()
	{
		return hide;
	}

	//CARD GO IN REFERENCE PILE
	public void GoInReferencePile()
	{
		inReferencePile = true;
	}

	//CARD GO IN DECK
	public void SetInDeck(bool trueOrFalse)
	{
		// Clears the reference-pile flag and calls Pattern.CardBackInDeck whatever the argument
		// is, so passing false still reports a return to the deck.
		inDeck = trueOrFalse;
		inReferencePile = false;
		patternOfThisCard.CardBackInDeck ();
	}

	//GET THE ORIGIN "InDeck" OR "InGame"
	public string GetOrigin()
	{
		// Reads only inGame, so any card whose inGame is false reports "InDeck", including a card
		// sitting in a reference pile.
		if (inGame) {
			return "InGame";
		} else {
			return "InDeck";
		}
	}

	//INITIALIZE REFERENCE
	public void SetBonusReferenceValue(int value)
	{
		bonusReferenceValue = value;
	}
	public void SetBonusReferencePosition(Vector3 position)
	{
		positionBonusReference = position;
	}

	//IS JAILED
	public bool IsJailed()
	{
		return isJailed;
	}
	public void SetJailed(bool trueOrFalse)
	{
		isJailed = trueOrFalse;
		// Places the liana overlay one depth above the card so it draws over the face; the depth
		// is read now, so a later SetDepth on the card leaves the overlay at its old depth.
		jailSprite.depth = gameObject.GetComponent<UISprite> ().depth + 1;
	}

	//IS PADLOCK
	public bool IsPadlock()
	{
		return isPadlock;
	}
	public void SetPadlock(bool trueOrFalse)
	{
		isPadlock = trueOrFalse;
	}


	//IS PADLOCKED
	public bool IsPadlocked()
	{
		return isPadlocked;
	}
	public void SetPadlocked(bool trueOrFalse)
	{
		isPadlocked = trueOrFalse;
	}

	//IS JOKER
	public bool IsJoker()
	{
		return isJoker;
	}

	//IS BOMB
	public bool IsBomb()
	{
		return isBomb;
	}

	//IS PARROTABLE
	public bool IsParrotable()
	{
		return parrotable;
	}
	public void SetParrotable(bool trueOrFalse)
	{
		parrotable = trueOrFalse;
	}

	//IS PARROT
	public bool IsParrot()
	{
		return isParrot;
	}

	//IS BOMBABLE
	public void SetBombable(bool trueOrFalse)
	{
		bombable = trueOrFalse;
	}
	public bool IsBombable()
	{
		return bombable;
	}

	//IS GOLD
	public bool IsGold()
	{
		return isGold;
	}

	//SET JOKER
	public void SetJoker()
	{
		// SetJoker, SetBomb, SetGold and SetParrot only set their flags to true; nothing in this
		// class clears them again.
		isJoker = true;
	}

	//SET BOMB
	public void SetBomb()
	{
		isBomb = true;
	}

	//SET GOLD
	public void SetGold()
	{
		isGold = true;
	}

	//SET PARROT
	public void SetParrot()
	{
		isParrot = true;
	}

	//SET TWISTED
	public void SetTwisted(bool setting)
	{
		twisted = setting;
	}
	public bool GetTwisted()
	{
		return twisted;
	}

	//TURN OVER THE CARD
	public void TurnOverTheCard()
	{

		// Flips the card about X between 0 and 180 degrees in 0.1 s. twisted is toggled before the
		// tween starts, so it already names the side being turned to.
		TweenRotation theTweenRotation = gameObject.GetComponent<TweenRotation>();
		if (!twisted) {
			twisted = true;
			// SetOnFinished replaces whatever else was queued on the rotation tween; when the flip
			// ends, RotateToCardSocketRotation copies the socket's rotation onto the card, so
			// cardSocketAllowed must be set.
			theTweenRotation.SetOnFinished(rotateToCardSocketRotation);
			Vector3 currentRotation = new Vector3 (0f,0f,0f);
			Vector3 wantedRotation = new Vector3 (180f,0f,0f);
			theTweenRotation.from = currentRotation;
			theTweenRotation.to = wantedRotation;
			theTweenRotation.duration = 0.1f;
			theTweenRotation.enabled = true;
			// ResetToBeginning restarts from "from" even if the tween was still running or had
			// already finished, which is why every animation here ends with it.
			theTweenRotation.ResetToBeginning();
		} else {
			twisted = false;
			theTweenRotation.SetOnFinished(rotateToCardSocketRotation);
			Vector3 currentRotation = new Vector3 (180f,0f,0f);
			Vector3 wantedRotation = new Vector3 (0f,0f,0f);
			theTweenRotation.from = currentRotation;
			theTweenRotation.to = wantedRotation;
			theTweenRotation.duration = 0.1f;
			theTweenRotation.enabled = true;
			theTweenRotation.ResetToBeginning();
		}

	}

	//SET THE CARD'S FRONT SPRITE
	public void SetSpriteFace(string newSpriteName)
	{
		spriteFace = newSpriteName;
	}
	public void SetSpriteBack(string newSpriteName)
	{
		spriteBack = newSpriteName;
	}

	//GET THE CARD SOCKET ASSOCIED
	public CardSocket GetCardSocketAllowed()
	{
		return cardSocketAllowed;
	}

	//SET CARD SOCKET ALLOWED
	public void SetCardSocketAllowed(CardSocket newCS)
	{
		cardSocketAllowed = newCS;
	}

	//DETERMINE IN WICH PATTERN IS THIS CARD
	public void MemberOfPattern(Pattern patternDesignated)
	{
		patternOfThisCard = patternDesignated;
	}

	//CARD LEAVE DECK CAUSE CHOSEN AS REF CARD
	public void LeaveDeck()
	{
		inDeck = false;
		// Reports the draw to the Pattern; ClickOnTheCard calls this when a deck card is clicked.
		patternOfThisCard.DrawCard ();
	}

	/// <summary>
	/// Unlike LeaveDeck and LeaveGame, this clears both flags without telling the Pattern, so the
	/// Pattern's draw and in-game counts are left unchanged.
	/// </summary>
	public void SetRefCard()
	{
		inDeck = false;
		inGame = false;
	}
	
	//IF IT BELONGS TO DECK
	public bool IsInDeck()
	{
		return inDeck;
	}
	
	//LOCK A CARD
	public void SetLocked(bool boolean)
	{
		locked = boolean;
	}
	
	//GET LOCKED STATUS
	public bool IsLocked()
	{
		return locked;
	}
	
	//SET DEPTH
	public void SetDepth(int newDepth)
	{
		// Changes only this card's UISprite depth; the overlay sprites keep their own depths.
		gameObject.GetComponent<UISprite>().depth = newDepth;
	}

	//GET DEPTH
	public int GetDepth()
	{
		return gameObject.GetComponent<UISprite>().depth;
	}
	
	//GET INGAME
	public bool GetInGame()
	{
		return inGame;
	}
	
	//GO IN PLAY
	public void GoInGame()
	{
		// Each call adds to the Pattern's in-game count and each LeaveGame subtracts from it.
		// Neither checks the current flag, so calling either one twice counts twice.
		inGame = true;
		patternOfThisCard.IncreaseCardsInGame ();
	}
	
	//LEAVE THE GAME
	public void LeaveGame()
	{
		inGame = false;
		patternOfThisCard.DecreaseCardsInGame ();
	}
	
	//DEFINE VALUE
	public void SetValue(int newValue)
	{
		value = newValue;
	}
	
	//GET VALUE
	public int GetValue()
	{
		return value;
	}
	
	//GO FROM DECK TO REFPOSITION
	public void SetPositionReference(Vector3 coordonnees)
	{
		// Only stored here. TweenFromPacketToReference, TweenFromGameToReference and
		// TwistToRefPosition move the card to it, and BackMoveEffect measures its recoil against
		// it.
		positionReference = coordonnees;	
	}
	
	//INITIALIZE ACTUAL REFERENCE VALUE
	public void SetReferenceValue(int refValue)
	{
		// ClickOnTheCard and ShowAvailableCards compare against this copy, so it has to be
		// refreshed from outside after each play for the neighbour rule to see the new reference.
		referenceValue = refValue;
	}
	
	//LEAVING REFERENCE MODE
	public void LeaveReferencePile()
	{
		inReferencePile = false;
	}

	//DESTROY THIS CARD
	public void DestroyThisCard()
	{
		// The padlock card frees the padlocked cards before its object goes; Unity's Destroy takes
		// effect at the end of the frame, so code after this call in the same method still runs.
		if (IsPadlock ()) {
			patternOfThisCard.FreePadlockedCards();	
		}
		Destroy (gameObject);
	}

	//TWEEN GO TO REF
	public void TweenFromPacketToReference()
	{
		// Over 0.5 s the card slides from where it sits to positionReference while a 0.37 s tween
		// turns it from 180 to 360 degrees about X, so the turn ends before the slide does.
		gameObject.GetComponent<UISprite>().depth = 2;
		
		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
		tweenPosition.delay = 0f;

		TweenRotation tweenRotation = gameObject.GetComponent<TweenRotation>();
		tweenPosition.from = transform.localPosition;
		tweenPosition.to = positionReference;
		tweenPosition.duration = 0.5f;
		tweenPosition.enabled = true;
		tweenPosition.ResetToBeginning();

		Vector3 currentRotation = new Vector3 (180f,0f,0f);
		Vector3 wantedRotation = new Vector3 (360f,0f,0f);
		tweenRotation.from = currentRotation;
		tweenRotation.to = wantedRotation;
		tweenRotation.duration = 0.37f;
		tweenRotation.enabled = true;
		tweenRotation.ResetToBeginning();

		gameObject.GetComponent<UISprite> ().depth = 2;
	}
	
	//TWEEN GO TO PACKET
	public void TweenFromReferenceToPacket()
	{
		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
		tweenPosition.delay = 0f;
		
		TweenRotation tweenRotation = gameObject.GetComponent<TweenRotation>();
		// The return trip starts from positionReference, not from the current position, and ends
		// at the Pattern's packet. The Y turn to -180 reads as an Euler y of 270 at -90 degrees,
		// so SpriteControl switches to the back sprite once the turn passes that point.
		tweenPosition.from = positionReference;
		tweenPosition.to = patternOfThisCard.packet.transform.localPosition;
		tweenPosition.duration = 0.5f;
		tweenPosition.enabled = true;
		tweenPosition.ResetToBeginning();

		Vector3 currentRotation = new Vector3 (0f,0f,0f);
		Vector3 wantedRotation = new Vector3 (0f,-180f,0f);
		tweenRotation.from = currentRotation;
		tweenRotation.to = wantedRotation;
		tweenRotation.duration = 0.37f;
		tweenRotation.enabled = true;
		tweenRotation.ResetToBeginning();
	}

	//TWEEN FROM GAME TO REF
	public void TweenFromGameToReference()
	{
		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
		tweenPosition.delay = 0f;
		// Runs as the finished callback queued by BackMoveEffect and removes itself first, so it
		// fires once. For a gold card, SetOnFinished then replaces the list with the treasure
		// launch, which starts when the card reaches the pile.
		tweenPosition.RemoveOnFinished (fromGameToRef);
		if (isGold) {
			tweenPosition.SetOnFinished(launchTreasureAnimation);
		}
		tweenPosition.from = transform.localPosition;
		tweenPosition.to = positionReference;
		tweenPosition.duration = 0.25f;
		// EaseIn starts slowly and speeds up, so the 0.25 s trip ends fast at the pile.
		tweenPosition.method = UITweener.Method.EaseIn;
		tweenPosition.enabled = true;
		tweenPosition.ResetToBeginning();

	}

	//TWEEN FROM GAME TO BONUS REF
	public void TweenFromGameToBonusReference()
	{
		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
		tweenPosition.delay = 0f;
		// Bonus-pile version of TweenFromGameToReference; BonusBackMoveEffect queues it, and it
		// removes itself before moving to positionBonusReference.
		tweenPosition.RemoveOnFinished (fromGameToBonusRef);
		tweenPosition.from = transform.localPosition;
		tweenPosition.to = positionBonusReference;
		tweenPosition.duration = 0.25f;
		tweenPosition.method = UITweener.Method.EaseIn;
		tweenPosition.enabled = true;
		tweenPosition.ResetToBeginning();
		
	}

	//TWEEN FROM REF TO GAME
	public void TweenFromReferenceToGame()
	{
		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
		tweenPosition.delay = 0f;
		
		TweenRotation tweenRotation = gameObject.GetComponent<TweenRotation>();
		// Drops any pending trip to the reference so the card does not head back to the pile, and
		// queues the snap to the socket's rotation for when the 0.27 s move to the socket ends.
		tweenPosition.RemoveOnFinished (fromGameToRef);
		tweenPosition.SetOnFinished (rotateToCardSocketRotation);
		tweenPosition.from = transform.localPosition;
		tweenPosition.to = cardSocketAllowed.transform.localPosition;
		tweenPosition.duration = 0.27f;
		tweenPosition.method = UITweener.Method.EaseIn;
		tweenPosition.enabled = true;
		tweenPosition.ResetToBeginning();

		// The socket rotation is applied at once, but the rotation tween then drives the rotation
		// from zero to 7200 degrees about Z (twenty turns) in 0.25 s. The later snap from the
		// position tween's callback puts the socket rotation back.
		gameObject.transform.rotation = cardSocketAllowed.transform.rotation;

		Vector3 currentRotation = new Vector3 (0f,0f,0f);
		Vector3 wantedRotation = new Vector3 (0f,0f,7200f);
		tweenRotation.from = currentRotation;
		tweenRotation.to = wantedRotation;
		tweenRotation.duration = 0.25f;
		tweenRotation.enabled = true;
		tweenRotation.ResetToBeginning();

	}

	//RotateToCardSocketRotation
	public void RotateToCardSocketRotation()
	{
		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
		TweenRotation tweenRotation = gameObject.GetComponent<TweenRotation>();
		// Removed from both tweens because TurnOverTheCard queues it on the rotation tween and
		// TweenFromReferenceToGame queues it on the position tween.
		tweenPosition.RemoveOnFinished (rotateToCardSocketRotation);
		tweenRotation.RemoveOnFinished (rotateToCardSocketRotation);
		gameObject.transform.rotation = cardSocketAllowed.gameObject.transform.rotation;
	}

	//EFFET DE RECUL
	public void BackMoveEffect()
	{
		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition> ();
		tweenPosition.delay = 0f;

		TweenRotation tweenRotation = gameObject.GetComponent<TweenRotation> ();	

		// The card recoils 30% of its distance away from the reference before flying there.
		// Example: card at (100, 50) and reference at (0, 0) give a difference of (100, 50),
		// recoil (-30, -15) and target (130, 65). Z is set to 0.
		float xDifference = transform.localPosition.x - positionReference.x;
		float yDifference = transform.localPosition.y - positionReference.y;
		float reculX = xDifference * -0.3f;
		float reculY = yDifference * -0.3f;
		float xCibleRecul = transform.localPosition.x - reculX;
		float yCibleRecul = transform.localPosition.y - reculY;
		Vector3 CiblePosition = new Vector3 (xCibleRecul, yCibleRecul, 0);
		// SetOnFinished clears anything still queued on the position tween, such as a wave step,
		// so only the trip to the reference follows the recoil.
		tweenPosition.SetOnFinished (fromGameToRef);
		tweenPosition.from = transform.localPosition;
		tweenPosition.to = CiblePosition;
		tweenPosition.duration = 0.12f;
		tweenPosition.ResetToBeginning();
		tweenPosition.enabled = true;

		// Spins twenty turns about Z in 0.37 s, which outlasts the 0.12 s recoil and overlaps the
		// 0.25 s trip that follows.
		Vector3 currentRotation = new Vector3 (0f,0f,0f);
		Vector3 wantedRotation = new Vector3 (0f,0f,7200f);
		tweenRotation.from = currentRotation;
		tweenRotation.to = wantedRotation;
		tweenRotation.duration = 0.37f;
		tweenRotation.enabled = true;
		tweenRotation.ResetToBeginning();

	}

	//EFFET DE RECUL POUR REFERENCE BONUS
	public void BonusBackMoveEffect()
	{
		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition> ();
		tweenPosition.delay = 0f;
		
		TweenRotation tweenRotation = gameObject.GetComponent<TweenRotation> ();	
		
		// Same recoil as BackMoveEffect, measured against positionBonusReference and followed by
		// the trip to the bonus pile.
		float xDifference = transform.localPosition.x - positionBonusReference.x;
		float yDifference = transform.localPosition.y - positionBonusReference.y;
		float reculX = xDifference * -0.3f;
		float reculY = yDifference * -0.3f;
		float xCibleRecul = transform.localPosition.x - reculX;
		float yCibleRecul = transform.localPosition.y - reculY;
		Vector3 CiblePosition = new Vector3 (xCibleRecul, yCibleRecul, 0);
		tweenPosition.SetOnFinished (fromGameToBonusRef);
		tweenPosition.from = transform.localPosition;
		tweenPosition.to = CiblePosition;
		tweenPosition.duration = 0.12f;
		tweenPosition.ResetToBeginning();
		tweenPosition.enabled = true;
		
		Vector3 currentRotation = new Vector3 (0f,0f,0f);
		Vector3 wantedRotation = new Vector3 (0f,0f,7200f);
		tweenRotation.from = currentRotation;
		tweenRotation.to = wantedRotation;
		tweenRotation.duration = 0.37f;
		tweenRotation.enabled = true;
		tweenRotation.ResetToBeginning();
		
	}

	//ReferenceCardAnimation
	public void ReferenceCardAnimation()
	{
		// Starts the reference card's intro. After a 2 s delay it tilts to 10 degrees about Z in
		// 0.02 s and then ShakeLeft follows. AddOnFinished keeps anything already queued, so
		// earlier callbacks on the rotation tween fire too.
		gameObject.GetComponent<UISprite>().depth = 5;
		
		TweenRotation tweenRotation = gameObject.GetComponent<TweenRotation> ();	

		Vector3 currentRotation = new Vector3 (0f,180f,0f);
		Vector3 wantedRotation = new Vector3 (0f,180f,10f);
		tweenRotation.AddOnFinished (shakeLeft);
		tweenRotation.delay = 2f;
		tweenRotation.from = currentRotation;
		tweenRotation.to = wantedRotation;
		tweenRotation.duration = 0.02f;
		tweenRotation.enabled = true;
		tweenRotation.ResetToBeginning();
	}

	//ShakeLeft
	public void ShakeLeft()
	{
		TweenRotation tweenRotation = gameObject.GetComponent<TweenRotation> ();	
				
		Vector3 currentRotation = new Vector3 (0f,180f,10f);
		Vector3 wantedRotation = new Vector3 (0f,180f,-10f);
		tweenRotation.delay = 0f;
		tweenRotation.RemoveOnFinished (shakeLeft);
		// With shakeCounter starting at 0, left and right swings alternate until ShakeRight has
		// raised the counter to 8. The next left swing then hands over to ShakeCenter: nine left
		// swings and eight right ones, 0.04 s each.
		if (shakeCounter > 7) {
			tweenRotation.AddOnFinished (shakeCenter);
		} else {
			tweenRotation.AddOnFinished (shakeRight);
		}
		tweenRotation.from = currentRotation;
		tweenRotation.to = wantedRotation;
		tweenRotation.duration = 0.04f;
		tweenRotation.enabled = true;
		tweenRotation.ResetToBeginning();

	}

	//ShakeRight
	public void ShakeRight()
	{
		TweenRotation tweenRotation = gameObject.GetComponent<TweenRotation> ();	
		
		Vector3 currentRotation = new Vector3 (0f,180f,-10f);
		Vector3 wantedRotation = new Vector3 (0f,180f,10f);
		tweenRotation.delay = 0f;
		tweenRotation.RemoveOnFinished (shakeRight);
		tweenRotation.AddOnFinished (shakeLeft);
		tweenRotation.from = currentRotation;
		tweenRotation.to = wantedRotation;
		tweenRotation.duration = 0.04f;
		tweenRotation.enabled = true;
		tweenRotation.ResetToBeginning();
		
		// Incremented after the swing is queued, so the count covers the right swings started so
		// far.
		shakeCounter++;
	}
	
	//ShakeCenter
	public void ShakeCenter()
	{
		TweenRotation tweenRotation = gameObject.GetComponent<TweenRotation> ();	
		
		// Starts at -10 degrees, where the last left swing ended, and settles at 0 in 0.02 s.
		Vector3 currentRotation = new Vector3 (0f,180f,-10f);
		Vector3 wantedRotation = new Vector3 (0f,180f,0f);
		tweenRotation.delay = 0f;
		tweenRotation.RemoveOnFinished (shakeCenter);
		tweenRotation.AddOnFinished (twistToRefPosition);
		tweenRotation.from = currentRotation;
		tweenRotation.to = wantedRotation;
		tweenRotation.duration = 0.02f;
		tweenRotation.enabled = true;
		tweenRotation.ResetToBeginning();
	}
	
	//TwistToRefPosition
	public void TwistToRefPosition()
	{
		// Over 0.3 s the card turns about Y from 180 to 0 while sliding to positionReference. When
		// the turn ends, both the depth drop and ReadyToPlay fire, in the order they were added.
		TweenRotation tweenRotation = gameObject.GetComponent<TweenRotation> ();	
		
		Vector3 currentRotation = new Vector3 (0f,180f,0f);
		Vector3 wantedRotation = new Vector3 (0f,0f,0f);
		tweenRotation.duration = 0.3f;
		tweenRotation.delay = 0f;
		tweenRotation.RemoveOnFinished(twistToRefPosition);
		tweenRotation.AddOnFinished(setDepthToNegative);
		tweenRotation.AddOnFinished(gameIsReadyToPlay);

		//MOVE Y 

		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition> ();
		Vector3 currentPosition = gameObject.transform.localPosition;
		Vector3 wantedPosition = positionReference;
		tweenPosition.duration = 0.3f;
		tweenPosition.delay = 0f;

		tweenRotation.from = currentRotation;
		tweenRotation.to = wantedRotation;
		tweenRotation.enabled = true;
		tweenRotation.ResetToBeginning ();
		
		tweenPosition.from = currentPosition;
		tweenPosition.to = wantedPosition;
		tweenPosition.enabled = true;
		tweenPosition.ResetToBeginning ();

	}

	//SetDepthToNegative
	public void SetDepthToNegative()
	{
		TweenRotation tweenRotation = gameObject.GetComponent<TweenRotation> ();	
		tweenRotation.RemoveOnFinished (setDepthToNegative);
		// Uses depth -1, the same depth HideIfHasBeen uses.
		gameObject.GetComponent<UISprite> ().depth = -1;
	}

	//TWEEN COMEBACK
	public void Remuer()
	{
		// First step of the hint shake: a 15-unit slide left in 0.05 s, then comeBack runs
		// TweenRetour. The full chain is Remuer, TweenRetour, UpWaveCount and then three waves
		// through GoToLeft and GoToRight.
		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
		tweenPosition.delay = 0f;
		tweenPosition.AddOnFinished (comeBack);
		tweenPosition.from = transform.localPosition;
		Vector3 gauche = transform.localPosition;
		gauche.x = transform.localPosition.x - 15f;
		gauche.y = transform.localPosition.y;
		gauche.z = transform.localPosition.z;
		tweenPosition.duration = 0.05f;
		tweenPosition.style = UITweener.Style.Once;
		tweenPosition.to = gauche;
		tweenPosition.enabled = true;
		tweenPosition.ResetToBeginning();
	}
	
	//TWEEN BACK WAVE COUNT
	public void TweenRetour()
	{
		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
		tweenPosition.delay = 0f;
		tweenPosition.AddOnFinished(upWaveCount);
		// Comes back 15 units to the starting x. It swaps its own delegate for upWaveCount so the
		// waves follow.
		tweenPosition.RemoveOnFinished (comeBack);
		tweenPosition.from = transform.localPosition;
		Vector3 droite = transform.localPosition;
		droite.x = transform.localPosition.x + 15f;
		droite.y = transform.localPosition.y;
		droite.z = transform.localPosition.z;
		tweenPosition.duration = 0.05f;
		tweenPosition.style = UITweener.Style.Once;
		tweenPosition.to = droite;
		tweenPosition.enabled = true;
		tweenPosition.ResetToBeginning();
	}
	
	//UP WAVE COUNT
	public void UpWaveCount()
	{
		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
		tweenPosition.delay = 0f;
		tweenPosition.RemoveOnFinished (upWaveCount);
		// The collider stays off while the waves run and is only enabled again after the last
		// wave. The count starts from 0: calls one to three start a wave, and the fourth resets it
		// and restores the collider.
		gameObject.GetComponent<BoxCollider> ().enabled = false;
		waveCount++;
		if (waveCount < (quantityOfWaves + 1)) {
			GoToLeft();
		} else {
			waveCount = 0;
			gameObject.GetComponent<BoxCollider> ().enabled = true;
		}
	}
	
	//GO TO LEFT
	public void GoToLeft()
	{
		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
		tweenPosition.delay = 0f;
		// Starting a wave with movesCount at 0 gives left (1), right (2), left (3). At 3 the
		// left/right delegates are swapped for upWaveCount. The steps are -15, +30 and -15, so
		// each wave ends at its starting x after 0.2 s.
		tweenPosition.AddOnFinished(goRight);
		tweenPosition.RemoveOnFinished (goLeft);
		movesCount ++;
		if (movesCount == 3) {
			tweenPosition.RemoveOnFinished(goLeft);
			tweenPosition.RemoveOnFinished(goRight);
			tweenPosition.AddOnFinished(upWaveCount);
			movesCount = 0;
		}
		tweenPosition.from = transform.localPosition;
		Vector3 gauche = transform.localPosition;
		gauche.x = transform.localPosition.x - 15f;
		tweenPosition.duration = 0.05f;
		tweenPosition.to = gauche;
		tweenPosition.enabled = true;
		tweenPosition.ResetToBeginning();
	}
	
	//GO TO RIGHT
	public void GoToRight()
	{
		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
		tweenPosition.delay = 0f;
		tweenPosition.AddOnFinished(goLeft);
		tweenPosition.RemoveOnFinished (goRight);
		movesCount ++;
		if (movesCount == 3) {
			tweenPosition.RemoveOnFinished(goLeft);
			tweenPosition.RemoveOnFinished(goRight);
			tweenPosition.AddOnFinished(upWaveCount);
			movesCount = 0;
		}
		tweenPosition.from = transform.localPosition;
		Vector3 droite = transform.localPosition;
		// 30 units undoes the previous 15-unit left step and goes 15 past the start.
		droite.x = transform.localPosition.x + 30f;
		tweenPosition.duration = 0.1f;
		tweenPosition.to = droite;
		tweenPosition.enabled = true;
		tweenPosition.ResetToBeginning();
	}
	
	//GESTION DES CLIQUES
	public void ClickOnTheCard()
	{
		// Clicks do nothing unless the Booster preference is 0 and the Pattern reports that it is
		// ready to play.
		if ((PlayerPrefs.GetInt ("Booster") == 0) && (patternOfThisCard.GetReadyToPlay() == true)) {
			// A deck card becomes the new main reference. While undos remain the move is recorded,
			// then the card flies to the pile and its value becomes the Pattern's reference value.
			// The combo is broken, one card is removed from the Pattern, and the Pattern checks
			// for the end of the game.
			if (inDeck) {
				if (patternOfThisCard.AreAllUndoUsed () == false) {
					patternOfThisCard.UnlockUndoButton();
					patternOfThisCard.RegisterLastMove (this);
				}
				TweenFromPacketToReference ();
				inReferencePile = true;
				patternOfThisCard.SetActualReferenceCard (this);
				patternOfThisCard.ReferenceDepthManagement (cardIndex);
				LeaveDeck ();
				patternOfThisCard.SetPatternReferenceValue (value);
				Score.Instance.BreakCombo ();
				patternOfThisCard.RetirerUneCarte ();
				patternOfThisCard.SurveillerFinDePartie ();
				PlayerPrefs.SetInt ("ResetHelpCounter", 1);
				SoundManager.Instance.Play ("DrawCard", false);
			} else {
				// Padlocked and locked in-game cards only shake, with a sound. The padlocked test
				// comes first, so a card that is both gets the chains sound.
				if ((isPadlocked == true) && (GetInGame () == true)) {
					UpWaveCount ();
					SoundManager.Instance.Play ("Chains", false);
				} else if ((locked == true) && (GetInGame () == true)) {
						UpWaveCount ();
						SoundManager.Instance.Play ("CantDoThis", false);
				} else if (locked == false) {
					if (GetInGame () == true) {
						// Plays on the main reference when the value differs by one, with 2 and 14
						// counted as neighbours. For a reference of 14, a 13 or a 2 is accepted
						// and a 12 is not; for a reference of 2, a 3 or a 14 is accepted. Jailed
						// cards are left to the branches below.
						if (!isJailed && (value == referenceValue - 1 || value == referenceValue + 1 || (value == 2 && referenceValue == 14) || (value == 14 && referenceValue == 2))) {
								if (patternOfThisCard.AreAllUndoUsed () == false) {
									patternOfThisCard.UnlockUndoButton();
									patternOfThisCard.RegisterLastMove (this);
								}
								if (isPadlock == true) {
									isPadlock = false;
									patternOfThisCard.FreePadlockedCards ();
									SoundManager.Instance.Play ("VideoGameSound", false);
								}
								// Raised to depth 10 for the flight. BackMoveEffect recoils the
								// card and chains its trip to positionReference.
								gameObject.GetComponent<UISprite> ().depth = 10;
								BackMoveEffect ();
								patternOfThisCard.SetActualReferenceCard (this);
								patternOfThisCard.SetPatternReferenceValue (value);
								// Passes this card's index to the Pattern, which then frees the
								// next card.
								patternOfThisCard.FreeNextCard (cardIndex);
								Score.Instance.IncreaseScore ();
								LeaveGame ();
								inReferencePile = true;
								patternOfThisCard.SurveillerFinDePartie ();
								patternOfThisCard.ReferenceDepthManagement (cardIndex);
								PlayerPrefs.SetInt ("ResetHelpCounter", 1);
								SoundManager.Instance.Play ("PlayCard", false);
						} else if (referenceValue == 16) {
							if (IsJailed ()) {
								if (patternOfThisCard.AreAllUndoUsed () == false) {
									// This path and the bonus, joker, gold, parrot and bomb paths
									// below call LockUndoButton and record no move, unlike the
									// plain plays.
									patternOfThisCard.LockUndoButton ();
								}
								patternOfThisCard.SetPatternReferenceValue (value);
								patternOfThisCard.GetActualReferenceCard ().SetFrontSprite (gameObject.GetComponent<UISprite> ().spriteName);
								PlayerPrefs.SetInt ("ResetHelpCounter", 1);
								LaunchLianaAnimation ();
								patternOfThisCard.SurveillerFinDePartie ();
						} else {
									if (patternOfThisCard.AreAllUndoUsed () == false) {
										patternOfThisCard.UnlockUndoButton();
										patternOfThisCard.RegisterLastMove (this);
									}
									if (isPadlock == true) {
										isPadlock = false;
										patternOfThisCard.FreePadlockedCards ();
										SoundManager.Instance.Play ("VideoGameSound", false);
									}
									gameObject.GetComponent<UISprite> ().depth = 10;
									BackMoveEffect ();
									patternOfThisCard.SetActualReferenceCard (this);
									patternOfThisCard.ReferenceDepthManagement (cardIndex);
									patternOfThisCard.SetPatternReferenceValue (value);
									patternOfThisCard.FreeNextCard (cardIndex);
									Score.Instance.IncreaseScore ();
									LeaveGame ();
									inReferencePile = true;
									patternOfThisCard.SurveillerFinDePartie ();
									PlayerPrefs.SetInt ("ResetHelpCounter", 1);
									SoundManager.Instance.Play ("PlayCard", false);
							}
						} else {
								// Plays on the bonus reference when the value neighbours
								// bonusReferenceValue under the same rule and the Pattern reports
								// both bonusReferenceSocketActive and GetDoubleReferenceSocket.
								// The card recoils toward positionBonusReference and sets
								// inBonusReferencePile instead of inReferencePile.
								if (!isJailed && (value == bonusReferenceValue - 1 || value == bonusReferenceValue + 1 || (value == 2 && bonusReferenceValue == 14) || (value == 14 && bonusReferenceValue == 2)) && patternOfThisCard.bonusReferenceSocketActive && patternOfThisCard.GetDoubleReferenceSocket()) {
										if (patternOfThisCard.AreAllUndoUsed () == false) {
											patternOfThisCard.LockUndoButton ();
										}
										if (isPadlock == true) {
											isPadlock = false;
											patternOfThisCard.FreePadlockedCards ();
											SoundManager.Instance.Play ("VideoGameSound", false);
										}
										gameObject.GetComponent<UISprite> ().depth = 10;
										BonusBackMoveEffect ();
										inBonusReferencePile = true;
										patternOfThisCard.SetActualBonusReferenceCard (this);
										patternOfThisCard.ReferenceDepthManagement (cardIndex);
										patternOfThisCard.SetPatternBonusReferenceValue (value);
										patternOfThisCard.FreeNextCard (cardIndex);
										Score.Instance.IncreaseScore ();
										LeaveGame ();
										patternOfThisCard.SurveillerFinDePartie ();
										PlayerPrefs.SetInt ("ResetHelpCounter", 1);
										SoundManager.Instance.Play ("PlayCard", false);
								} else if (IsJailed ()) {
									if (value == referenceValue - 1 || value == referenceValue + 1 || (value == 2 && referenceValue == 14) || (value == 14 && referenceValue == 2)) {
										if (patternOfThisCard.AreAllUndoUsed () == false) {
											patternOfThisCard.LockUndoButton ();
										}
										patternOfThisCard.SetPatternReferenceValue (value);
										patternOfThisCard.GetActualReferenceCard ().SetFrontSprite (gameObject.GetComponent<UISprite> ().spriteName);
										PlayerPrefs.SetInt ("ResetHelpCounter", 1);
										LaunchLianaAnimation ();
										patternOfThisCard.SurveillerFinDePartie ();
								} else if ((value == bonusReferenceValue - 1 || value == bonusReferenceValue + 1 || (value == 2 && bonusReferenceValue == 14) || (value == 14 && bonusReferenceValue == 2)) && patternOfThisCard.bonusReferenceSocketActive) {
										if (patternOfThisCard.AreAllUndoUsed () == false) {
											patternOfThisCard.LockUndoButton ();
										}
										patternOfThisCard.SetPatternBonusReferenceValue (value);
										patternOfThisCard.GetActualBonusReferenceCard ().SetFrontSprite (gameObject.GetComponent<UISprite> ().spriteName);
										PlayerPrefs.SetInt ("ResetHelpCounter", 1);
										LaunchLianaAnimation ();
										patternOfThisCard.SurveillerFinDePartie ();
								} else {
										// A jailed card that fits neither reference gets the same
										// shake and sound as a refused move.
										UpWaveCount ();
										SoundManager.Instance.Play ("CantDoThis", false);
								}
							} else if (IsJoker () == true) {
									if (patternOfThisCard.AreAllUndoUsed () == false) {
										patternOfThisCard.LockUndoButton ();
									}
									if (isPadlock == true) {
										isPadlock = false;
										patternOfThisCard.FreePadlockedCards ();
										SoundManager.Instance.Play ("VideoGameSound", false);
									}
									gameObject.GetComponent<UISprite> ().depth = 10;
									BackMoveEffect ();
									patternOfThisCard.SetActualReferenceCard (this);
									patternOfThisCard.ReferenceDepthManagement (cardIndex);
									patternOfThisCard.SetPatternReferenceValue (value);
									patternOfThisCard.FreeNextCard (cardIndex);
									Score.Instance.IncreaseScore ();
									LeaveGame ();
									inReferencePile = true;
									patternOfThisCard.SurveillerFinDePartie ();
									PlayerPrefs.SetInt ("ResetHelpCounter", 1);
									SoundManager.Instance.Play ("PlayCard", false);
							} else if (IsGold () == true) {
									if (patternOfThisCard.AreAllUndoUsed () == false) {
										patternOfThisCard.LockUndoButton ();
									}
									if (isPadlock == true) {
										isPadlock = false;
										patternOfThisCard.FreePadlockedCards ();
										SoundManager.Instance.Play ("VideoGameSound", false);
									}
									gameObject.GetComponent<UISprite> ().depth = 10;
									BackMoveEffect ();
									// Gold leaves the reference card and value unchanged. It frees
									// the next card through FreeNextCardSpecial and adds a bonus
									// of 1000. Its trip to the pile starts the treasure particles,
									// and CheckTreasureAnimation fades the card when they stop.
									patternOfThisCard.FreeNextCardSpecial (cardIndex);
									Score.Instance.IncreaseScore ();
									LeaveGame ();
									inReferencePile = true;
									Score.Instance.AddBonus (1000);
									patternOfThisCard.SurveillerFinDePartie ();
									SoundManager.Instance.Play ("PlayCard", false);
									SoundManager.Instance.Play ("VideoGameSound", false);
									SoundManager.Instance.Play ("Treasure", false);

							} else if (IsParrot ()) {
									if (patternOfThisCard.AreAllUndoUsed () == false) {
										patternOfThisCard.LockUndoButton ();
									}
									if (isPadlock == true) {
										isPadlock = false;
										patternOfThisCard.FreePadlockedCards ();
										SoundManager.Instance.Play ("VideoGameSound", false);
									}
									// Starts the fade and the recoil, then marks the unlocked
									// in-game cards whose y lies strictly within 70 units of the
									// parrot's. A parrot at y 100 marks cards from just above 30
									// to just below 170. LeaveGame runs first, so the parrot
									// itself is not marked.
									TweenAlpha tweenAlpha = gameObject.GetComponent<TweenAlpha> ();
									tweenAlpha.enabled = true;
									gameObject.GetComponent<UISprite> ().depth = 10;
									BackMoveEffect ();
									patternOfThisCard.FreeNextCardSpecial (cardIndex);
									Score.Instance.IncreaseScore ();
									LeaveGame ();
									inReferencePile = true;
									Card[] currentCardPile = patternOfThisCard.GetCardPile ();
									for (int i = 0; i < currentCardPile.Length; i++) {
										if ((currentCardPile [i].IsLocked () == false) && (currentCardPile [i].inGame == true)) {
											if ((currentCardPile [i].transform.localPosition.y < transform.localPosition.y + 70f) && (currentCardPile [i].transform.localPosition.y > transform.localPosition.y - 70f)) {
												currentCardPile [i].SetParrotable (true);
											}
										}
									}
									for (int i = 0; i < currentCardPile.Length; i++) {
										if (currentCardPile [i].IsParrotable () == true) {
											if (currentCardPile [i].IsPadlock ()) {
												patternOfThisCard.FreePadlockedCards ();
											}
											// Marked cards only start to fly here; each leaves
											// play later in CheckParrotAnimation, when the
											// Pattern's parrot position passes its x.
											currentCardPile [i].ParrotHasStartedToFly ();
											patternOfThisCard.FreeNextCard (currentCardPile [i].cardIndex);
										}
									}
									patternOfThisCard.FlyingParrotAnimation (transform.localPosition.y);
									patternOfThisCard.SurveillerFinDePartie ();
									SoundManager.Instance.Play ("Parrot", false);
									SoundManager.Instance.Play ("Wings", false);
									// isPadlock was cleared above, so destroying the parrot does
									// not free the padlocked cards a second time.
									DestroyThisCard ();
							} else if (IsBomb () == true) {
									if (patternOfThisCard.AreAllUndoUsed () == false) {
										patternOfThisCard.LockUndoButton ();
									}
									if (isPadlock == true) {
										isPadlock = false;
										patternOfThisCard.FreePadlockedCards ();
										SoundManager.Instance.Play ("VideoGameSound", false);
									}
									TweenAlpha tweenAlpha = gameObject.GetComponent<TweenAlpha> ();
									tweenAlpha.enabled = true;
									gameObject.GetComponent<UISprite> ().depth = 10;
									patternOfThisCard.FreeNextCardSpecial (cardIndex);
									Score.Instance.IncreaseScore ();
									LeaveGame ();
									inReferencePile = true;
									Card[] currentCardPile = patternOfThisCard.GetCardPile ();
									for (int i = 0; i < currentCardPile.Length; i++) {
										if ((currentCardPile [i].IsLocked () == false) && (currentCardPile [i].inGame == true)) {
											// dx and dy are absolute distances, and a card is hit
											// when dx + dy is under 800. A card 300 across and 400
											// up (700) is hit; one 500 across and 400 up (900) is
											// not.
											float dx = 0f;
											float dy = 0f;
											if (currentCardPile [i].transform.localPosition.x < transform.localPosition.x) {
												dx = transform.localPosition.x - currentCardPile [i].transform.localPosition.x;
											} else {
												dx = currentCardPile [i].transform.localPosition.x - transform.localPosition.x;
											}
											if (currentCardPile [i].transform.localPosition.y < transform.localPosition.y) {
												dy = transform.localPosition.y - currentCardPile [i].transform.localPosition.y;
											} else {
												dy = currentCardPile [i].transform.localPosition.y - transform.localPosition.y;
											}
											if ((dx + dy) < 800f) {
												currentCardPile [i].SetBombable (true);
											}
										}
									}
									// Each hit card scores, leaves play, fades and frees its next
									// card. It is not destroyed here; the bomb card itself is
									// destroyed by CheckDynamiteAnimation once the dynamite
									// animation stops.
									for (int i = 0; i < currentCardPile.Length; i++) {
										if (currentCardPile [i].IsBombable () == true) {
											if (currentCardPile [i].IsPadlock ()) {
												patternOfThisCard.FreePadlockedCards ();
											}
											currentCardPile [i].SetBombable (false);
											Score.Instance.IncreaseScore ();
											currentCardPile [i].LeaveGame ();
											TweenAlpha tweenAlpha2 = currentCardPile [i].gameObject.GetComponent<TweenAlpha> ();
											tweenAlpha2.enabled = true;
											patternOfThisCard.FreeNextCard (currentCardPile [i].cardIndex);
										}
									}
									LaunchDynamiteAnimation ();
									patternOfThisCard.SurveillerFinDePartie ();
									SoundManager.Instance.Play ("TNT", false);
							} else {
									UpWaveCount ();
									SoundManager.Instance.Play ("CantDoThis", false);
							}
						}
					}
				}
			}
		}
	}

	//"EXPLOOOOSION !!!"
	public void ExplosionOfCard()
	{
		// Acts only when the Booster preference is 2, on an unlocked in-game card, so it never
		// overlaps ClickOnTheCard, which needs 0. Special kinds free their neighbours through
		// FreeNextCardSpecial. Booster is reset to 0, so one use removes one card.
		if (PlayerPrefs.GetInt ("Booster") == 2 && locked == false && inGame == true) {
			TweenAlpha tweenAlpha = gameObject.GetComponent<TweenAlpha> ();
			tweenAlpha.enabled = true;
			if (isGold || isBomb || isParrot) {
				patternOfThisCard.FreeNextCardSpecial (cardIndex);
			} else {
				patternOfThisCard.FreeNextCard (cardIndex);
			}
			LeaveGame ();
			patternOfThisCard.SurveillerFinDePartie();
			PlayerPrefs.SetInt ("Booster", 0);
			GameManager.Instance.macheteDidTheJob = true;
			patternOfThisCard.MacheteAnimation ();
			SoundManager.Instance.Play ("Machette", false);
			DestroyThisCard();
		}
	}

	//Gestion de la Case qui montre les cartes disponibles
	public void ShowAvailableCards()
	{
		// While BoosterHelp is 3, every frame marks the unlocked in-game cards that neighbour the
		// main reference as shakable and unmarks the rest. Value 1 clears the marks, and value 0
		// shakes each still-marked card once, since ShowTheHelp clears the mark.
		if (locked == false && inGame == true && PlayerPrefs.GetInt ("BoosterHelp") == 3) {
			if (value == referenceValue - 1 || value == referenceValue + 1 || (value == 2 && referenceValue == 14) || (value == 14 && referenceValue == 2)) {
				shakable = true;
			} else {
				shakable = false;
			}
		} else if (PlayerPrefs.GetInt ("BoosterHelp") == 1 && shakable) {
			shakable = false;
		} else if (PlayerPrefs.GetInt ("BoosterHelp") == 0 && inGame == true && locked == false && shakable) {
			ShowTheHelp ();
		}
	}
	public void ShowTheHelp()
	{
		// The shake runs through Remuer and then three waves, with the collider off until they
		// finish.
		Remuer();
		shakable = false;
	}

	//Gestion de la Case qui montre les cartes cachées
	public void HideIfHasBeen()
	{
		// Sends the card to depth -1 and records that it was hidden, which AlreadyHide reports.
		gameObject.GetComponent<UISprite>().depth = -1;
		hide = true;
	}

	//Mise à jour du Sprite
	public void SetSpriteName(string newSpriteNameWanted)
	{
		gameObject.GetComponent<UISprite>().spriteName = newSpriteNameWanted;
	}

	//Set New Sprite Face
	public void SetFrontSprite(string newSpriteNameWanted)
	{
		spriteFace = newSpriteNameWanted;
	}

	//Redonner à la carte son sprite face
	public void RenderFrontSprite()
	{
		gameObject.GetComponent<UISprite>().spriteName = spriteFace;
	}

	//Redonner à la carte son sprite back
	public void RenderBackSprite()
	{
		gameObject.GetComponent<UISprite>().spriteName = spriteBack;
	}

	//Contrôle du Sprite en fonction de l'orientation de la carte (gérer le miroir de ouf)
	public void SpriteControl()
	{
		// Unity returns Euler y between 0 and 360. The face shows below 90 or above 270, and the
		// back shows from 90 to 270: y 180 shows the back, y 300 the face.
		float rotation = transform.rotation.eulerAngles.y;
		if (rotation < 90f || rotation > 270f) {
			RenderFrontSprite ();
		} else if (rotation >= 90f && rotation <=270) {
			RenderBackSprite ();
		}

		// The overlays follow their flags every frame, so setting a flag is enough to show or hide
		// its overlay.
		if (isJailed) {
			jailSprite.enabled = true;
		} else {
			jailSprite.enabled = false;
		}

		if (isPadlock) {
			padlockSprite.enabled = true;
		} else {
			padlockSprite.enabled = false;
		}

		if (isPadlocked) {
			padlockedSprite.enabled = true;
		} else {
			padlockedSprite.enabled = false;
		}
	}

	//SET IN BONUSREFERENCE
	public void SetInBonusReferencePile(bool trueOrFalse)
	{
		inBonusReferencePile = trueOrFalse;
	}

	//ReadyToPlay
	public void ReadyToPlay()
	{
		TweenRotation tweenRotation = gameObject.GetComponent<TweenRotation>();
		// Removes itself from the rotation tween so later tweens on this card do not report
		// readiness again.
		tweenRotation.RemoveOnFinished (gameIsReadyToPlay);
		patternOfThisCard.PatternIsReadyToPlay ();
	}

	//CardMakesBonusScore
	public void CardMakesBonusScore()
	{
		Score.Instance.AddBonus(200);
	}

	//UNLOCK ANIMATION
	public void LaunchUnlockAnimation()
	{
		unlockAnimation.enabled = true;
		unlockAnimation.Play ();
		unlockAnimationHasStarted = true;
	}
	public void CheckUnlockAnimation()
	{
		// Frees the card only after the unlock animation was started and has stopped; the Chains
		// sound plays once, because isPadlocked is false afterwards.
		if (isPadlocked && unlockAnimationHasStarted && !unlockAnimation.isPlaying) {
			isPadlocked = false;
			SoundManager.Instance.Play ("Chains", false);
		}
	}

	//LIANA ANIMATION
	public void LaunchLianaAnimation()
	{
		lianaAnimation.enabled = true;
		lianaAnimation.Play ();
		SoundManager.Instance.Play ("Liana", false);
		lianaAnimationHasStarted = true;
	}
	public void CheckLianaAnimation()
	{
		// Clears the jail once the liana animation has played; the jailSprite overlay then
		// disappears through SpriteControl.
		if (isJailed && lianaAnimationHasStarted && !lianaAnimation.isPlaying) {
			isJailed = false;
		}
	}

	//DYNAMITE ANIMATION
	public void LaunchDynamiteAnimation()
	{
		dynamiteSprite.gameObject.SetActive (true);
		dynamiteAnimation.enabled = true;
		dynamiteAnimation.Play ();
		dynamiteAnimationHasStarted = true;
	}
	public void CheckDynamiteAnimation()
	{
		// The card is destroyed as soon as the started dynamite animation stops playing.
		if ( dynamiteAnimationHasStarted && !dynamiteAnimation.isPlaying) {
			dynamiteSprite.gameObject.SetActive (false);
			DestroyThisCard();
		}
	}

	//GOLD ANIMATION
	public void LaunchTreasureAnimation()
	{
		treasureAnimation.Play ();
		treasureAnimationHasStarted = true;
	}
	public void CheckTreasureAnimation()
	{
		// Once the started particles stop, the card fades through its TweenAlpha.
		if (treasureAnimationHasStarted && !treasureAnimation.isPlaying) {
			TweenAlpha tweenAlpha = gameObject.GetComponent<TweenAlpha>();
			tweenAlpha.enabled = true;
		}
	}

	//PARROT ANIMATION
	public void ParrotHasStartedToFly()
	{
		parrotHasStartedToFly = true;
	}

	public void CheckParrotAnimation()
	{
		// After its flight starts, the card waits until the Pattern's parrot position exceeds its
		// local x. It then leaves play, scores and drops; backMoveAlreadyCalled keeps this from
		// repeating on later frames.
		if (parrotHasStartedToFly && !backMoveAlreadyCalled) {
			if(patternOfThisCard.GetTheParrotPosition() > gameObject.transform.localPosition.x)
			{
				SoundManager.Instance.Play("PlayCard", false);
				LeaveGame();
				BackMoveThenDrop();
				Score.Instance.IncreaseScore();
			}
		}
	}

	public void BackMoveThenDrop()
	{
		backMoveAlreadyCalled = true;
		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
		tweenPosition.delay = 0f;
		
		TweenRotation tweenRotation = gameObject.GetComponent<TweenRotation>();	
		
		// Moves up by 30% of (y + 1000) before dropping. A card at y 200 gives 1200, a recoil of
		// -360 and a target y of 560. The x stays and z becomes 0.
		float yDifference = transform.localPosition.y + 1000f;
		float reculY = yDifference * -0.3f;
		float yCibleRecul = transform.localPosition.y - reculY;
		Vector3 CiblePosition = new Vector3 (gameObject.transform.localPosition.x, yCibleRecul, 0);
		tweenPosition.SetOnFinished (fromGameToDrop);
		tweenPosition.from = transform.localPosition;
		tweenPosition.to = CiblePosition;
		tweenPosition.duration = 0.12f;
		tweenPosition.ResetToBeginning();
		tweenPosition.enabled = true;
		
		Vector3 currentRotation = new Vector3 (0f,0f,0f);
		Vector3 wantedRotation = new Vector3 (0f,0f,7200f);
		tweenRotation.from = currentRotation;
		tweenRotation.to = wantedRotation;
		tweenRotation.duration = 0.37f;
		tweenRotation.enabled = true;
		tweenRotation.ResetToBeginning();
	}

	public void FromGameToDrop()
	{
		TweenPosition tweenPosition = gameObject.GetComponent<TweenPosition>();
		tweenPosition.delay = 0f;

		// Fixed drop target at (0, -1500), reached in 0.25 s with EaseIn, whatever the card's x
		// was.
		Vector3 gotoDrop = new Vector3 (0f, -1500f, 0f);
		tweenPosition.RemoveOnFinished (fromGameToDrop);
		tweenPosition.from = transform.localPosition;
		tweenPosition.to = gotoDrop;
		tweenPosition.duration = 0.25f;
		tweenPosition.method = UITweener.Method.EaseIn;
		tweenPosition.enabled = true;
		tweenPosition.ResetToBeginning();
	}

	//CHECK ALL ANIMATIONS
	public void CheckAnimations()
	{
		// Each check is a no-op until its animation has been launched, so running all five every
		// frame is harmless for plain cards.
		CheckUnlockAnimation ();
		CheckLianaAnimation ();
		CheckDynamiteAnimation ();
		CheckTreasureAnimation ();
		CheckParrotAnimation ();
	}

	//----------------------------------------------------------

	//Lors d'un clic sur la carte
	public void OnClick()
	{
		// NGUI sends OnClick when the BoxCollider is hit, so the collider switched off in
		// UpWaveCount blocks clicks during a wave. ExplosionOfCard must run second: it resets
		// Booster to 0, and running it first would let ClickOnTheCard also act on the card it just
		// removed.
		ClickOnTheCard();
		ExplosionOfCard();
	}
	
	//Assignation des Variables
	void Awake()
	{
		// Awake runs when the object is created, so every chain delegate exists before anything
		// can start a tween on this card.
		fromGameToRef = new EventDelegate(this, "TweenFromGameToReference");
		comeBack = new EventDelegate(this, "TweenRetour");
		upWaveCount = new EventDelegate(this, "UpWaveCount");
		goRight = new EventDelegate(this, "GoToRight");
		goLeft = new EventDelegate(this, "GoToLeft");
		shakeLeft = new EventDelegate(this, "ShakeLeft");
		shakeRight = new EventDelegate(this, "ShakeRight");
		shakeCenter = new EventDelegate(this, "ShakeCenter");
		fromGameToBonusRef = new EventDelegate(this, "TweenFromGameToBonusReference");
		rotateToCardSocketRotation = new EventDelegate(this, "RotateToCardSocketRotation");
		setDepthToNegative = new EventDelegate (this, "SetDepthToNegative");
		twistToRefPosition = new EventDelegate (this, "TwistToRefPosition");
		destroyThisCard = new EventDelegate (this, "DestroyThisCard");
		launchTreasureAnimation = new EventDelegate (this, "LaunchTreasureAnimation");
		fromGameToDrop = new EventDelegate (this, "FromGameToDrop");
		gameIsReadyToPlay = new EventDelegate (this, "ReadyToPlay");
	}
	
	//ResizeCollider bien positionnné
	void Start()
	{
		// Fits the BoxCollider to the sprite before the animation references are fetched.
		GetComponent<UISprite>().ResizeCollider();
		InitializeAnimations ();
	}
	
	//Mise à jour des animations, du sprite et de l'aide à chaque frame
	void Update()
	{
		// Animation checks run before SpriteControl, so a flag cleared this frame already updates
		// the overlays in the same frame.
		CheckAnimations ();
		SpriteControl ();
		ShowAvailableCards();
	}
		
}
