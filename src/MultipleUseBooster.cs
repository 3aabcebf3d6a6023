using UnityEngine;

using CasualUtilities;

/// <summary>
/// Booster that can be activated again after each end until its uses run out; only then is it
/// spent (Used), which blocks Activate.
/// </summary>
public abstract class MultipleUseBooster : Booster
{
	public int m_uses = 3;

	public int RemainingUses { get; set; }

	protected override void Awake()
	{
		RemainingUses = m_uses;
		base.Awake();
	}

	protected override void EndBooster()
	{
		Used = RemainingUses <= 0;
	}
}
