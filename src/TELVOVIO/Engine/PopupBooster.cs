namespace TELVOVIO.Engine
{
    /// <summary>
    /// Offers to buy, during a game, a booster that was not picked in the shop, at its shop price
    /// (MenuParameters' BoosterParameters): the tokens are spent from the account, then onBuy runs.
    /// onClose runs whenever the popup closes.
    /// </summary>
    public static class PopupBooster
    {
        /// <summary>
        /// False when the popup is not shown: the account is short of tokens, and the store offers
        /// more instead.
        /// </summary>
        public static bool ShowBooster(string type, EventDelegate onBuy, EventDelegate onClose)
        {
            int price = MenuParameters.Get().boosterParams.GetPrice(type);
            AccountManager account = Singleton<AccountManager>.Instance;
            if ((int)account.userAccount.boosterTokens < price)
            {
                Singleton<InAppPurchases>.Instance.AskForBoosterTokens(true);
                return false;
            }

            PopUpTools.CreateChoiceBox("PopupBooster", string.Format(LocalizationManager.Get("PopupBoosterBuy"), type, price),
                ("Yes", () => account.UserSpendsBoosterTokens(price, () =>
                {
                    onBuy.Execute();
                    onClose.Execute();
                }, (string _errorMessage) =>
                {
                    ErrorHandler.DisplayMaskedMessage(LocalizationManager.Get("PopupBoosterBuyFailed"), _errorMessage);
                    onClose.Execute();
                })),
                ("No", () => onClose.Execute()));
            return true;
        }
    }
}
