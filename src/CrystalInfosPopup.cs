/*
 * Fills a popup from the account's jad crystal count and current dream, and opens a web page when
 * it is clicked. Start calls SetJadcrystalProgress, which picks the account's chosen dream if the
 * manager holds none, reads AccountManager.JadCrystalsBarProgress, and shows either the dream
 * layout or the choose-a-dream layout. It also stores the token count in m_dreamTokensCount, which
 * OnClickOnPopup reads later to choose its URL before closing the PopUp on the same object. In
 * training mode the fill is skipped, so the labels keep their scene values and the count stays
 * zero.
 */
using TELVOVIO;
using TELVOVIO.Engine;
using UnityEngine;

public class CrystalInfosPopup : BaseMonoBehaviour
{
    /// <summary>
    /// Each default string is the key passed to LocalizationManager.Get; field names and key
    /// strings need not match, as Progress and PopupChoose show.
    /// </summary>
    [System.Serializable]
    public class LocalizationKeys
    {
        [LocalizationKey]
        public string PlayerResourcesInfosTokenWonTitle = "PlayerResourcesInfosTokenWonTitle";
        [LocalizationKey]
        public string PlayerResourcesInfosTokenWon = "PlayerResourcesInfosTokenWon";
        [LocalizationKey]
        public string PlayerResourcesInfosTitle = "PlayerResourcesInfosTitle";
        [LocalizationKey]
        public string PlayerResourcesInfosDreamSet = "PlayerResourcesInfosDreamSet";
        [LocalizationKey]
        public string PopupChooseDreamWeb = "PopupChooseDreamWeb";
        [LocalizationKey]
        public string PopupChoose = "Choose";
        [LocalizationKey]
        public string UseToken = "UseToken";
        [LocalizationKey]
        public string Progress = "SocialDreamProgress";
    }

    public  LocalizationKeys localizationKeys = new LocalizationKeys();
    public UILabel  m_crystalLabel;
    public GameObject   m_jaugeCrystals;
    public UILabel m_dreamTokensLabel;
    public GameObject   m_dreamToken;
    public UILabel      m_title;
    public UILabel      m_dreamLabel;
    public UILabel      m_dreamLabelNoDream;
    public UILabel      m_btnValidLabel;
    public GameObject   m_bgDream;
    public GameObject   m_bgNoDream;
    public ModelView    m_dreamInfo;

    /// <summary>
    /// Written only by SetJadcrystalProgress, so until a fill runs a click with a dream present
    /// opens the progress page.
    /// </summary>
    private int         m_dreamTokensCount = 0;

    void Start ()
    {
        SetJadcrystalProgress();
    }

    /// <summary>
    /// Only the x component of GetPourcentNextTicket's result is used, as the gauge's horizontal
    /// scale.
    /// </summary>
    private void SetJaugePercent(int jadCrystals)
    {
            Vector3 percent = DreamManager.Instance.dream.GetPourcentNextTicket(jadCrystals);

            if (percent == Vector3.zero)
            {
                percent.y = 1;
                percent.z = 1;
            }

            // Writes the scale only when x differs by more than float.Epsilon and keeps the
            // existing y and z, so a change from 0.4 to 0.65 stretches the bar while its height
            // stays.
            if (Mathf.Abs(percent.x - m_jaugeCrystals.transform.localScale.x) > float.Epsilon)
            {
                Transform trans = m_jaugeCrystals.transform;
                Vector3 tempScale = trans.localScale;
                tempScale.x = percent.x;
                trans.localScale = tempScale;
            }
    }

    public void SetJadcrystalProgress()
	{
		if (OfflineModeManager.IsTraining())
		{
			return; // Jads don't exist on training.
		}
		int jadCrystals = (int)AccountManager.Instance.userAccount.jadCrystals;
        // The account's chosenDream is looked up only when the manager exists but holds no dream,
        // so a dream already set is kept.
        if (DreamManager.Instance != null && DreamManager.Instance.dream == null)
        {
            DreamManager.Instance.dream = DreamManager.Instance.GetDreamByID((int)AccountManager.Instance.userAccount.chosenDream);
        }

        if (DreamManager.Instance != null)
            m_dreamInfo.SetModel(DreamManager.Instance.dream);

        var jadCrystalProgress = AccountManager.JadCrystalsBarProgress(jadCrystals);
        m_crystalLabel.text = jadCrystalProgress.crystalProgressText;
        m_dreamTokensCount = jadCrystalProgress.dreamTokens;

        // A price above zero selects the dream layout with gauge and token count; zero or less
        // hides those and shows the no-dream label with the Choose button text, leaving the gauge
        // untouched.
        if (jadCrystalProgress.price > 0)
        {
            m_dreamInfo.gameObject.SetActive(true);
            m_title.gameObject.SetActive(true);
            m_dreamLabel.gameObject.SetActive(true);
            m_dreamLabelNoDream.gameObject.SetActive(false);

            m_bgNoDream.gameObject.SetActive(false);
            m_bgDream.gameObject.SetActive(true);

            m_dreamTokensLabel.text = jadCrystalProgress.dreamTokens.ToString();
            SetJaugePercent(jadCrystals);

            // One or more tokens switches the title, text and button to the token-won keys and
            // shows the token icon; zero tokens uses the progress keys and hides it.
            if (jadCrystalProgress.dreamTokens > 0)
            {
                m_title.text = LocalizationManager.Get(localizationKeys.PlayerResourcesInfosTokenWonTitle);
                m_dreamLabel.text = LocalizationManager.Get(localizationKeys.PlayerResourcesInfosTokenWon);
                m_dreamToken.SetActive(true); 

                m_btnValidLabel.text = LocalizationManager.Get(localizationKeys.UseToken);
            }
            else
            {
                m_title.text = LocalizationManager.Get(localizationKeys.PlayerResourcesInfosTitle);
                m_dreamLabel.text = LocalizationManager.Get(localizationKeys.PlayerResourcesInfosDreamSet);
                m_dreamToken.SetActive(false); 

                m_btnValidLabel.text = LocalizationManager.Get(localizationKeys.Progress);
            }
        }
        else
        {
            m_dreamInfo.gameObject.SetActive(false);
            m_title.gameObject.SetActive(false);
            m_dreamLabel.gameObject.SetActive(false);
            m_dreamLabelNoDream.gameObject.SetActive(true);

            m_bgNoDream.gameObject.SetActive(true);
            m_bgDream.gameObject.SetActive(false);

            m_btnValidLabel.text = LocalizationManager.Get(localizationKeys.PopupChoose);
            m_dreamLabelNoDream.text = LocalizationManager.Get(localizationKeys.PopupChooseDreamWeb);
        }
    }

    public void OnClickOnPopup()
    {
        // The page is chosen from HasDream and the stored count: with a dream, one or more tokens
        // opens the jackpot page and zero the progress page; with no manager or no dream, the
        // choose-dream page.
        if (DreamManager.Instance != null && DreamManager.Instance.HasDream())
        {
            if (m_dreamTokensCount > 0)
            {
                AccountManager.Instance.OpenUrl(AccountManager.eRalverexUrls.RalverexWebsitePlayJackpot);
            }
            else
            {
                AccountManager.Instance.OpenUrl(AccountManager.eRalverexUrls.RalverexWebsiteDreamProgress);
            }
        }
        else
        {
            AccountManager.Instance.OpenUrl(AccountManager.eRalverexUrls.RalverexWebsiteChooseDream);
        }

        // The popup closes after the URL call in every branch.
        GetComponent<PopUp>().Close();
     }
}
