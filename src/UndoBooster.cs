/*
 * An undo booster whose availability comes from the "UndoIsPossible" PlayerPrefs flag and from its
 * remaining uses. ForceUpdateWhenInactive makes UpdateBooster recompute Locked every frame, and
 * each activation undoes one move, spends a use and ends.
 */
using UnityEngine;

public class UndoBooster : MultipleUseBooster 
{
	
	protected override void InitializeBooster()
	{
		ForceUpdateWhenInactive = true;
		PlayerPrefs.SetInt("UndoIsPossible" , 0);
		Locked = true;//Start locked always
	}

	protected override void ActivateBooster()
	{
		if(Locked)
			return;

		GameManager.Instance.GetActivePattern().UndoLastMove();
        PlayerPrefs.SetInt("ResetHelpCounter", 1);

		RemainingUses -= 1;
		End();
		
		if (RemainingUses == 0)
		{
			Locked = true;
			End();
		}
	}

	protected override void UpdateBooster()
	{
		ShowUndoButtonDisponibility();
	}

	protected override void DisposeBooster()
	{
		//Do not remove
	}


	public void ShowUndoButtonDisponibility()
	{
		if(PlayerPrefs.GetInt("UndoIsPossible" ) == 1 && RemainingUses > 0)
		{
			Locked = false;
		}
		else
		{
			Locked = true;
		}
	}
}
