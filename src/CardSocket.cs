using UnityEngine;

public class CardSocket : MonoBehaviour {
	public CardSocket[] triggerFor;	// Sockets that this Script listens to.
	public bool locked = true;		// Is the card on this socket locked?
	public bool twisted;			// Is this card inside out?
	public bool jailed;				// Is this card fixed?
	public bool isPadlock;			// Is this card special and open other locked cards?
	public bool isPadlocked;		// Is this card special? Some cards are locked in a certain way.
	public UISprite lockerForReference;	// Sprite that is shown when the locker is set on.
	private int triggerAccount;
	private int freedomCounter;		// If this is equal to triggerAccount, Unlock this card.
	private Card cardOnTheSocket;

	// Getters. Setters.
	public bool GetTwisted(){ return twisted; }
	public bool GetLocked(){ return locked; }
	public bool GetJailed() { return jailed; }
	public bool IsPadlock(){ return isPadlock; }
	public bool IsPadlocked(){ return isPadlocked; }
	public bool IsEmpty(){
		if( cardOnTheSocket == null){ return true; }
		return false;
	}
	/// <summary>
	/// lockerForReference must be assigned in the inspector.
	/// </summary>
	public void SetTheLockerOn(){
		lockerForReference.enabled = true;
	}
	public void SetCardOnTheSocket( Card newCard ){
		cardOnTheSocket = newCard;
	}
	/// <summary>
	/// This does not call CheckLock; the new target only takes effect on the next trigger change.
	/// </summary>
	public void IncreaseFreedomCounter(){
		freedomCounter++;
	}
	public void SetLocked(bool boolean){
		locked = boolean;
	}
	/// <summary>
	/// This needs a UISprite on this same GameObject.
	/// </summary>
	public int GetDepth(){
		// Return the current depth of this card.
		return gameObject.GetComponent<UISprite>().depth; 
	}

	/// <summary>
	/// Every change to triggerAccount re-runs CheckLock, so a card can lock again after being
	/// freed.
	/// </summary>
	public void IncreaseTriggerAccount(){
		triggerAccount+=1;
		CheckLock();
	}
	public void DecreaseTriggerAccount(){
		triggerAccount-=1;
		CheckLock();
	}
	/// <summary>
	/// Example: with freedomCounter at 2, triggerAccount 1 keeps the card locked and 2 unlocks it.
	/// If triggerAccount goes above freedomCounter, neither branch runs and the lock state stays as
	/// it was.
	/// </summary>
	public void CheckLock(){
		// This method is called by IncreaseTriggerAccount()
		// and DecreaseTriggerAccount() above.
		// If TRIGGER ACCOUNT equals the FREEDOM COUNTER, the card is freed.
		// If TRIGGER ACCOUNT is less than the FREEDOM COUNTER,
		// the card is kept locked.
		if( triggerAccount == freedomCounter ){ 
			locked = false;
			FreeTheCard();
		}
		if( triggerAccount < freedomCounter ){
			locked = true;
			UnfreeTheCard();
		}
		
	}

	/// <summary>
	/// A card must be on the socket before this runs. A twisted card is also turned over.
	/// </summary>
	public void FreeTheCard(){
		// To be called when Freedom Counter = Trigger Account.
		cardOnTheSocket.SetLocked(false);
		if( cardOnTheSocket.GetTwisted() ){ cardOnTheSocket.TurnOverTheCard();}
	}
	public void UnfreeTheCard(){
		// Lock the card on this socket once again.
		cardOnTheSocket.SetLocked(true);
	}
	
	public int GetTriggerLength(){
		return triggerFor.Length;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
