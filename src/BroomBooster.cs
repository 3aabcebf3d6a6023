using UnityEngine;

using CasualUtilities;

/// <summary>
/// Broom power-up: its activation arms the machete ("Booster" is 2), so the next free card clicked
/// is cut (Card.ExplosionOfCard); it ends, spent, once GameManager.macheteDidTheJob says so.
/// </summary>
public class BroomBooster : Booster
{
	protected override void InitializeBooster()
	{
	}

	protected override void ActivateBooster()
	{
		PlayerPrefs.SetInt("Booster", 2);
	}

	protected override void UpdateBooster()
	{
		if (GameManager.Instance.macheteDidTheJob)
			End();
	}

	protected override void AbortBooster()
	{
		// Clicked again before a card was cut: the machete is put away.
		PlayerPrefs.SetInt("Booster", 0);
		base.AbortBooster();
	}

	protected override void DisposeBooster()
	{
	}
}
