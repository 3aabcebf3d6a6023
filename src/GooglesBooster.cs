using UnityEngine;

using CasualUtilities;

/// <summary>
/// Googles power-up: its activation sets "GooglesBooster" to 1, so the pattern shows and keeps the
/// bonus reference socket with its card (Pattern.BoosterGogglesManager).
/// </summary>
public class GooglesBooster : Booster
{
	protected override void InitializeBooster()
	{
	}

	protected override void ActivateBooster()
	{
		PlayerPrefs.SetInt("GooglesBooster", 1);
	}

	protected override void UpdateBooster()
	{
	}

	protected override void DisposeBooster()
	{
	}
}
