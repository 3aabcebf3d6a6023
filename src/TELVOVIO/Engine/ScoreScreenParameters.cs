using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Art the score screen takes from the game, loaded from
    /// Resources/DreamcatcherParameters/ScoreScreenParameters when that asset exists.
    /// </summary>
    public class ScoreScreenParameters : BaseScriptableObject
    {
        public Texture m_gameCurrenciesTexture;
        public Texture m_gameMascotTexture;
    }
}
