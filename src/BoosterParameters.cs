using System;

/// <summary>
/// Booster prices in booster tokens, by booster type; part of MenuParameters.
/// </summary>
[Serializable]
public class BoosterParameters
{
	[Serializable]
	public class BoosterPrice
	{
		public string type;
		public int price;
	}

	public BoosterPrice[] prices;

	/// <summary>
	/// The price of the type, 0 when it is not listed.
	/// </summary>
	public int GetPrice(string type)
	{
		foreach (BoosterPrice p in prices)
		{
			if (p.type == type)
				return p.price;
		}
		return 0;
	}
}
