/*
 * Tracks the player's experience points as mirrored from the account and derives the level from
 * them. It adds points by reading the server value first, then writing the sum.
 */
using UnityEngine;
using UnityEngine.UI;
using TELVOVIO.Engine;

public class Experience : Singleton<Experience> 
{
	public int xpCount = 0;
	public bool xpReceived = false;
	public int gameXP = 0;
	public int baseXPCount = 0;
	public int xpPerLevel = 9000;

	public int Level
	{
		get
		{
			// Levels start at 1: with 9000 XP per level, 0 to 8999 XP is level 1 and 18000 XP is
			// level 3.
			return 1 + Mathf.FloorToInt((float)xpCount / xpPerLevel);
		}
	}

	public bool xpAnim = false;

	protected override void Awake()
	{
		base.Awake();
		// If the account is still loading, the read waits for OnAccountLoaded; otherwise it
		// happens now.
		if(AccountManager.Instance != null && 
           AccountManager.Instance.UserAccountLoaded == false)
		{
            AccountManager.Instance.OnAccountLoaded += GetGameXP;
        }
		else if(AccountManager.Instance != null)
		{
			GetGameXP();
		}
    }

	private void GetGameXP()
	{
		this.xpCount = AccountManager.Instance.userAccount.gameXP;
		this.baseXPCount = xpCount;
		xpReceived = true;
	}

	public void AddXP(int count)
	{
		if(AccountManager.Instance == null)
		{
			return;
		}

		// The fresh server value, not xpCount, is the base for the sum. baseXPCount keeps that
		// base, while xpCount moves to the new total once the write succeeds.
		AccountManager.Instance.GetGameXP(delegate (int xp) 
		{
			AccountManager.Instance.userAccount.gameXP = xp;
			xpCount = xp;
			baseXPCount = xpCount;
			this.xpAnim = true;
			AccountManager.Instance.SetGameXP(xp + count, delegate()
			{
				AccountManager.Instance.userAccount.gameXP = xp + count;
				this.xpCount = xp + count;
			}, delegate(string _errorMessage) 
			{
				PopUpTools.CreateErrorHelpBox(LocalizationManager.Get(AccountManager.Instance.localizationKeys.CantSetXpTitle), _errorMessage, true);
			});
		}, delegate(string _errorMessage) 
		{
			PopUpTools.CreateErrorHelpBox(LocalizationManager.Get(AccountManager.Instance.localizationKeys.CantGetXpTitle), _errorMessage, true);
		});
	}
}
