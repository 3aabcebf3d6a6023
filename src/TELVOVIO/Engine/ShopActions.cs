using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
	/// <summary>
	/// The pre-game shop: each click on a booster slot picks or drops that booster for the next
	/// game (BoosterManager) and adds or takes off its price (MenuParameters.boosterParams) from
	/// TotalTokens. Counts the clicks and the time spent while the shop is shown.
	/// </summary>
	public class ShopActions : BaseMonoBehaviour
	{
		[Serializable]
		public class BoosterSlot
		{
			public string type;
			public UIButton button;
			public UILabel priceLabel;
			/// <summary>Shown while the booster is picked.</summary>
			public GameObject selectedMark;
		}

		public List<BoosterSlot> m_boosterSlots = new List<BoosterSlot>();
		public UILabel m_totalLabel;
		public UIButton m_closeButton;

		[HideInInspector]
		public int m_nbClicks;
		[HideInInspector]
		public float m_timeCount;

		public int TotalTokens { get; private set; }

		/// <summary>
		/// The picks are cleared at Awake: the shop is hidden (inactive) until shown, and a game
		/// launched without it must not keep the picks of the previous one.
		/// </summary>
		void Awake()
		{
			Singleton<BoosterManager>.Instance.Clear();
		}

		void Start()
		{
			foreach (BoosterSlot slot in m_boosterSlots)
			{
				BoosterSlot s = slot;
				EventDelegate.Add(s.button.onClick, () => ToggleBooster(s));
				if (s.priceLabel != null)
					s.priceLabel.text = GetPrice(s.type).ToString();
			}
			UpdateView();
		}

		void Update()
		{
			m_timeCount += Time.deltaTime;
		}

		private void ToggleBooster(BoosterSlot _slot)
		{
			m_nbClicks++;
			BoosterManager boosters = Singleton<BoosterManager>.Instance;
			if (boosters.IsSelected(_slot.type))
				boosters.Deselect(_slot.type);
			else
				boosters.Select(_slot.type);
			UpdateView();
		}

		private void UpdateView()
		{
			TotalTokens = 0;
			foreach (BoosterSlot slot in m_boosterSlots)
			{
				bool selected = Singleton<BoosterManager>.Instance.IsSelected(slot.type);
				if (selected)
					TotalTokens += GetPrice(slot.type);
				if (slot.selectedMark != null)
					slot.selectedMark.SetActive(selected);
			}
			if (m_totalLabel != null)
				m_totalLabel.text = TotalTokens.ToString();
		}

		private static int GetPrice(string _type)
		{
			return MenuParameters.Get().boosterParams.GetPrice(_type);
		}
	}
}
