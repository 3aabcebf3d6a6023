using System;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TELVOVIO.ClanOfTheCloud.CloudBuilder_Models
{
    /// <summary>The player's account values as last read from the game server.</summary>
    [Serializable]
    public class UserAccount
    {
        public int gameXP = 0;
        public ObscuredInt jadCrystals = 0;
        public ObscuredInt chosenDream = 0;
        public ObscuredInt gamesPlayedToShowBoosters = 0;
        public ObscuredInt enerdjinns = 0;
        public ObscuredInt enerdjinnsBonus = 0;
        public ObscuredInt boosterTokens = 0;
        public string avatar = "";
        /// <summary>-1 until a first game is recorded.</summary>
        public int bestScore = -1;
        /// <summary>Null when no bonus window was ever opened.</summary>
        public PlayerCrystalMultiplier playerCrystalMultiplier = null;
        public TimeSpan deltaTimeWithServer = TimeSpan.Zero;
        public bool loggedInWithFacebook = false;
        public string linkedFacebookAccount = "";
    }

    /// <summary>The bonus window: the next game gets a raised multiplier if it ends before endBonusMultiplierTime (ISO, UTC).</summary>
    [Serializable]
    public class PlayerCrystalMultiplier
    {
        public string endBonusMultiplierTime;
    }

    [Serializable]
    public class Contest
    {
        public string titleLocalization;
        public string descriptionLocalization;
        public string mediaURL;
    }

    /// <summary>Crystals toward the current dream: tickets earned, text for the gauge, ticket price (0 with no dream).</summary>
    public class JadCrystalProgressByDream
    {
        public string crystalProgressText;
        public int dreamTokens;
        public int price;
    }
}
