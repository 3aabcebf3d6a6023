using TELVOVIO.ClanOfTheCloud.CloudBuilder_Models;
using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Shows a dream: its localized title and description, and its picture (a texture named after
    /// its media address, the picture itself is not fetched). Null clears the view.
    /// </summary>
    public class ModelView : BaseMonoBehaviour
    {
        public UILabel m_title;
        public UILabel m_description;
        public UITexture m_picture;

        public void SetModel(Dream dream)
        {
            if (m_title != null)
                m_title.text = dream != null ? LocalizationManager.Get(dream.titleLocalization) : string.Empty;
            if (m_description != null)
                m_description.text = dream != null ? LocalizationManager.Get(dream.descriptionLocalization) : string.Empty;
            if (m_picture != null)
            {
                Texture2D texture = null;
                if (dream != null && !string.IsNullOrEmpty(dream.mediaURL))
                {
                    texture = new Texture2D(2, 2);
                    texture.name = dream.mediaURL;
                }
                m_picture.mainTexture = texture;
            }
        }
    }
}
