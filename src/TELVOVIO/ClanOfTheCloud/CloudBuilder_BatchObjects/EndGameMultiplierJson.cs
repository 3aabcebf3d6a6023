using System;

namespace TELVOVIO.ClanOfTheCloud.CloudBuilder_BatchObjects
{
    /// <summary>
    /// The end-game batch's answer: crystals won by the score (base) and with the multiplier
    /// (total, what the account was credited), the end of the next bonus window (ISO text, null
    /// when none) and the server clock's offset from the device's. A new one is all zeros.
    /// </summary>
    public class EndGameMultiplierJson
    {
        public int crystalsWonBase;
        public int crystalsWonTotal;
        public int multiplier = 1;
        public string endBonusMultiplierTime;
        public TimeSpan deltaTimeWithServer;
    }
}
