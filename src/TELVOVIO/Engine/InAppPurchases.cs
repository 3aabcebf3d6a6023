using System;
using System.Collections.Generic;

namespace TELVOVIO.Engine
{
	/// <summary>
	/// Offers the in-app products with a popup; a purchase goes through the store's Shop, and a paid
	/// one is credited to the account.
	/// </summary>
	public class InAppPurchases : Singleton<InAppPurchases>
	{
		[Serializable]
		public class LocalizationKeys
		{
			[LocalizationKey]
			public string NotEnoughEnerdjinns = "PopupNotEnoughEnerdjinns";
			[LocalizationKey]
			public string BuyEnerdjinnsBonus = "PopupBuyEnerdjinnsBonus";
			[LocalizationKey]
			public string NotEnoughBoosterTokens = "PopupNotEnoughBoosterTokens";
			[LocalizationKey]
			public string BuyBoosterTokens = "PopupBuyBoosterTokens";
			[LocalizationKey]
			public string PurchaseDoneTitle = "PurchaseDoneTitle";
			[LocalizationKey]
			public string PurchaseFailTitle = "PurchaseFailTitle";
		}

		[Serializable]
		public class Product
		{
			public string productId;
			public int amount;
		}

		public Product enerdjinnsBonus = new Product() { productId = "enerdjinns_bonus", amount = 5 };
		public Product boosterTokens = new Product() { productId = "booster_tokens", amount = 20 };

		public LocalizationKeys localizationKeys = new LocalizationKeys();

		private PopUp m_offer;

		/// <summary>
		/// Offers bonus enerdjinns; _launchRefused tells the player a launch was refused for lack of them.
		/// </summary>
		public void AskForEnerdjinnsBonus(bool _launchRefused)
		{
			Offer(_launchRefused ? localizationKeys.NotEnoughEnerdjinns : localizationKeys.BuyEnerdjinnsBonus, enerdjinnsBonus.productId,
				delegate(SuccessDelegate _onOk, ErrorDelegate _onError) { Singleton<AccountManager>.Instance.CreditAccount(enerdjinnsBonus.amount, 0, 0, _onOk, _onError); });
		}

		/// <summary>
		/// Offers booster tokens; _launchRefused tells the player a launch was refused for lack of them.
		/// </summary>
		public void AskForBoosterTokens(bool _launchRefused)
		{
			Offer(_launchRefused ? localizationKeys.NotEnoughBoosterTokens : localizationKeys.BuyBoosterTokens, boosterTokens.productId,
				delegate(SuccessDelegate _onOk, ErrorDelegate _onError) { Singleton<AccountManager>.Instance.CreditAccount(0, boosterTokens.amount, 0, _onOk, _onError); });
		}

		private void Offer(string _key, string _productId, Action<SuccessDelegate, ErrorDelegate> _credit)
		{
			// One offer at a time: a launch may ask again while the first offer is still open.
			if (m_offer != null)
				return;

			List<EventDelegate> onYes = new List<EventDelegate>() { new EventDelegate(() =>
			{
				Shop shop = new StoreStandIn();
				shop.StartPurchase(_productId, new PurchaseHandler(this, shop, _credit));
			}) };
			m_offer = PopUpTools.CreateYesNoBox(LocalizationManager.Get(_key), onYes, null);
		}

		private void OnPurchaseFail(string _errorMessage)
		{
			ErrorHandler.DisplayMaskedMessage(LocalizationManager.Get(localizationKeys.PurchaseFailTitle), _errorMessage);
		}

		/// <summary>
		/// Hears the store's answer to one purchase, then disposes the shop.
		/// </summary>
		private class PurchaseHandler : ShopPurchaseListener
		{
			private readonly InAppPurchases m_owner;
			private readonly Shop m_shop;
			private readonly Action<SuccessDelegate, ErrorDelegate> m_credit;

			public PurchaseHandler(InAppPurchases _owner, Shop _shop, Action<SuccessDelegate, ErrorDelegate> _credit)
			{
				m_owner = _owner;
				m_shop = _shop;
				m_credit = _credit;
			}

			public void OnSuccess()
			{
				m_shop.Dispose();
				m_credit(delegate
				{
					PopUpTools.CreateDialogBox(LocalizationManager.Get(m_owner.localizationKeys.PurchaseDoneTitle), string.Empty, null, null, null, string.Empty, true, null);
				}, m_owner.OnPurchaseFail);
			}

			public void OnCancel()
			{
				m_shop.Dispose();
			}

			public void OnError(string errorMessage)
			{
				m_shop.Dispose();
				m_owner.OnPurchaseFail(errorMessage);
			}
		}
	}
}
