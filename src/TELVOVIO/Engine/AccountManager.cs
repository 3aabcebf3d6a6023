using System;
using System.Collections.Generic;
using CloudBuilderUnity;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using SocialSignIn;
using TELVOVIO.ClanOfTheCloud;
using TELVOVIO.ClanOfTheCloud.CloudBuilder_BatchObjects;
using TELVOVIO.ClanOfTheCloud.CloudBuilder_Models;
using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// The player's account, kept on the game server: logs in (as a guest or with an email),
    /// keeps the session's keys for the next start, reads the account into userAccount and sends
    /// every change through CloudBuilderManager. Callbacks may be answered before the call returns.
    /// </summary>
    public class AccountManager : Singleton<AccountManager>
    {
        [Serializable]
        public class LocalizationKeys
        {
            [LocalizationKey] public string CantSetXpTitle = "CantSetXpTitle";
            [LocalizationKey] public string CantGetXpTitle = "CantGetXpTitle";
            [LocalizationKey] public string GetProfileFail = "GetProfileFail";
            [LocalizationKey] public string LoginLoaderDefault = "LoginLoaderDefault";
            [LocalizationKey] public string CantStartGameTitle = "CantStartGameTitle";
            [LocalizationKey] public string CantStartGame = "CantStartGame";
            [LocalizationKey] public string Retry = "Retry";
            [LocalizationKey] public string No = "No";
            [LocalizationKey] public string LinkingPending = "LinkingPending";
            [LocalizationKey] public string PublishingPending = "PublishingPending";
            [LocalizationKey] public string CantFacebookLinkTitle = "CantFacebookLinkTitle";
            [LocalizationKey] public string CantFacebookPublishTitle = "CantFacebookPublishTitle";
            [LocalizationKey] public string AskFacebookLink = "AskFacebookLink";
            [LocalizationKey] public string NewVersionTitle = "NewVersionTitle";
            [LocalizationKey] public string NewVersion = "NewVersion";
        }

        public enum eRalverexUrls
        {
            RalverexWebsitePlayJackpot,
            RalverexWebsiteDreamProgress,
            RalverexWebsiteChooseDream,
        }

        public delegate void FacebookLinkDelegate(SuccessDelegate _onSuccess, ErrorDelegate _onError);

        public LocalizationKeys localizationKeys = new LocalizationKeys();
        /// <summary>Sent to the version check when the caller gives none.</summary>
        public string gameVersion = "1.0.0";
        public string websitePlayJackpotUrl = "http://localhost/ralverex/jackpot";
        public string websiteDreamProgressUrl = "http://localhost/ralverex/dream-progress";
        public string websiteChooseDreamUrl = "http://localhost/ralverex/choose-dream";
        public ObscuredInt neededGamesPlayedToShowBoosters = 3;

        public UserAccount userAccount = new UserAccount();
        public Contest currentContest = null;
        /// <summary>Executed after each login, once the account is loaded.</summary>
        public List<EventDelegate> OnLoginComplete = new List<EventDelegate>();
        /// <summary>Raised after each login, once the account is loaded.</summary>
        public event Action OnAccountLoaded;

        [HideInInspector] public bool bAlreadySeeChooseDream = false;
        [HideInInspector] public bool bAlreadySeeUseToken = false;
        [HideInInspector] public bool bAlreadySeeInstallDjinnHouse = false;
        [HideInInspector] public bool gameStartedWithBoostersEnabled = false;

        const string GamerIdKey = "AccountManager.GamerId";
        const string GamerSecretKey = "AccountManager.GamerSecret";

        private bool m_setupComplete = false;
        private SuccessDelegate m_onSetupComplete;

        public bool UserAccountLoaded { get; private set; }
        public bool IsLoggedIn { get { return CClan.isUserLogged(); } }

        /// <summary>True once the start-up setup (and the resumed login, if any) has ended.</summary>
        public bool IsReadyToLogin()
        {
            return m_setupComplete;
        }

        /// <summary>Called when the start-up setup ends; not called if it has already ended.</summary>
        public SuccessDelegate AddCallbackOnSetupComplete { set { m_onSetupComplete += value; } }
        public SuccessDelegate RemoveCallbackOnSetupComplete { set { m_onSetupComplete -= value; } }

        CloudBuilderManager Cloud { get { return Singleton<CloudBuilderManager>.Instance; } }

        /// <summary>
        /// Sets up the SDK, then logs in again with the keys the last login saved, if any.
        /// </summary>
        void Start()
        {
            if (Instance != this)
                return;

            Cloud.Setup(() =>
            {
                string gamerId = PlayerPrefs.GetString(GamerIdKey, "");
                if (gamerId == "")
                    SetupComplete();
                else
                    Cloud.ResumeSession(gamerId, PlayerPrefs.GetString(GamerSecretKey, ""),
                        (_id, _secret, _email, _firstName, _lastName) => OnLoggedIn(_id, _secret, _email, SetupComplete, _error => SetupComplete()),
                        _error => SetupComplete());
            }, _error => SetupComplete());
        }

        void SetupComplete()
        {
            m_setupComplete = true;
            if (m_onSetupComplete != null)
                m_onSetupComplete();
        }

        #region Login

        public void LoginAsGuest(SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            Cloud.LoginAnonymous((_id, _secret, _email, _firstName, _lastName) => OnLoggedIn(_id, _secret, _email, _onSuccess, _onError), _onError);
        }

        /// <summary>Logs in with an email and a password; the server makes the account on a first login.</summary>
        public void Login(string _email, string _password, SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            Cloud.Login(_email, _password, (_id, _secret, _mail, _firstName, _lastName) => OnLoggedIn(_id, _secret, _mail, _onSuccess, _onError), _onError);
        }

        public void Logout(SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            Cloud.Logout(() =>
            {
                PlayerPrefs.DeleteKey(GamerIdKey);
                PlayerPrefs.DeleteKey(GamerSecretKey);
                userAccount = new UserAccount();
                UserAccountLoaded = false;
                currentContest = null;
                if (DreamManager.Instance != null)
                    DreamManager.Instance.dream = null;
                Call(_onSuccess);
            }, _onError);
        }

        void OnLoggedIn(string _gamerId, string _gamerSecret, string _email, SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            PlayerPrefs.SetString(GamerIdKey, _gamerId);
            PlayerPrefs.SetString(GamerSecretKey, _gamerSecret);
            // An anonymous (guest) account has no email.
            OfflineModeManager.SetAnonymous(string.IsNullOrEmpty(_email));
            GetUserAccount(() =>
            {
                if (OnAccountLoaded != null)
                    OnAccountLoaded();
                EventDelegate.Execute(OnLoginComplete);
                Call(_onSuccess);
            }, _onError);
        }

        #endregion

        #region Account

        /// <summary>Reads the whole account from the server, then reloads the chosen dream.</summary>
        public void GetUserAccount(SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            Cloud.RunBatch("GetProperties", null, _json =>
            {
                ReadAccount(_json);
                UserAccountLoaded = true;
                if (DreamManager.Instance != null)
                    DreamManager.Instance.LoadDream();
                Call(_onSuccess);
            }, _onError);
        }

        /// <summary>Reloads the account (and so the dream) after the player kept the current one.</summary>
        public void OnClickNoChangeAccount(string _gamerId)
        {
            GetUserAccount(null, null);
        }

        public void GetGameXP(SuccessIntDelegate _onSuccess, ErrorDelegate _onError)
        {
            Cloud.RunBatch("GetProperties", null, _json =>
            {
                if (_onSuccess != null)
                    _onSuccess(CloudBuilderManager.JsonInt(_json["properties"], "gameXP"));
            }, _onError);
        }

        public void SetGameXP(int _xp, SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            SetProperty("gameXP", _xp, () => userAccount.gameXP = _xp, _onSuccess, _onError);
        }

        public void SetGamesPlayedToShowBoosters(int _count, SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            SetProperty("gamesPlayedToShowBoosters", _count, () => userAccount.gamesPlayedToShowBoosters = _count, _onSuccess, _onError);
        }

        /// <summary>The server notes when the game starts.</summary>
        public void WriteStartGameDateTime(SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            Cloud.RunBatch("StartGame", null, _json => Call(_onSuccess), _onError);
        }

        /// <summary>
        /// Spends one enerdjinn (a regular one first, else a bonus one) and the booster tokens;
        /// the server refuses when the account is short of either.
        /// </summary>
        public void UserSpendsEnerdjinnAndBoosterTokens(int _tokens, SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            Spend("SpendEnerdjinnAndBoosterTokens", _tokens, _onSuccess, _onError);
        }

        /// <summary>Spends booster tokens only (a booster bought during a game); refused when short.</summary>
        public void UserSpendsBoosterTokens(int _tokens, SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            Spend("SpendBoosterTokens", _tokens, _onSuccess, _onError);
        }

        void Spend(string _batch, int _tokens, SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            Cloud.RunBatch(_batch, Args("tokens", _tokens), _json =>
            {
                ReadResources(_json["properties"]);
                Call(_onSuccess);
            }, _onError);
        }

        /// <summary>
        /// Adds bought or won resources to the account (negative amounts count as 0).
        /// </summary>
        public void CreditAccount(int _enerdjinnsBonus, int _boosterTokens, int _jadCrystals, SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            Dictionary<string, object> args = Args("enerdjinnsBonus", _enerdjinnsBonus);
            args["boosterTokens"] = _boosterTokens;
            args["jadCrystals"] = _jadCrystals;
            Cloud.RunBatch("Credit", args, _json =>
            {
                ReadResources(_json["properties"]);
                userAccount.jadCrystals = CloudBuilderManager.JsonInt(_json["properties"], "jadCrystals");
                Call(_onSuccess);
            }, _onError);
        }

        /// <summary>
        /// Three outcomes: this version (or gameVersion when _version is empty) is recent enough;
        /// the server asks for a newer one (the player is told, then _onNewerVersion); or the
        /// server could not answer.
        /// </summary>
        public void CheckVersionMin(SuccessDelegate _onSuccess, SuccessDelegate _onNewerVersion, ErrorDelegate _onError, string _version)
        {
            Cloud.RunBatch("CheckVersion", Args("version", string.IsNullOrEmpty(_version) ? gameVersion : _version), _json =>
            {
                if (CloudBuilderManager.JsonBool(_json, "newerVersionRequired"))
                {
                    ErrorHandler.DisplayMaskedMessage(LocalizationManager.Get(localizationKeys.NewVersionTitle),
                        string.Format(LocalizationManager.Get(localizationKeys.NewVersion), CloudBuilderManager.JsonString(_json, "minVersion")));
                    Call(_onNewerVersion);
                }
                else
                    Call(_onSuccess);
            }, _onError);
        }

        /// <summary>
        /// Sends the score: the server keeps the best score and credits the crystals won with the
        /// multiplier. jadCrystals and the bonus window are updated here, bestScore only at the next
        /// account read (the score screen compares against the old one). Training, no login or no
        /// answer give an all-zero result.
        /// </summary>
        public void EndGameBatch(int _score, SuccessEndGameMultiplierDelegate _onDone)
        {
            if (OfflineModeManager.IsTraining() || !IsLoggedIn)
            {
                _onDone(new EndGameMultiplierJson());
                return;
            }

            Cloud.RunBatch("EndGame", Args("score", _score), _json =>
            {
                EndGameMultiplierJson result = new EndGameMultiplierJson()
                {
                    crystalsWonBase = CloudBuilderManager.JsonInt(_json, "crystalsWonBase"),
                    crystalsWonTotal = CloudBuilderManager.JsonInt(_json, "crystalsWonTotal"),
                    multiplier = CloudBuilderManager.JsonInt(_json, "multiplier", 1),
                    endBonusMultiplierTime = CloudBuilderManager.JsonString(_json, "endBonusMultiplierTime"),
                    deltaTimeWithServer = CloudBuilderManager.ServerDelta(_json),
                };
                userAccount.jadCrystals = CloudBuilderManager.JsonInt(_json, "jadCrystals");
                userAccount.playerCrystalMultiplier = new PlayerCrystalMultiplier() { endBonusMultiplierTime = result.endBonusMultiplierTime };
                userAccount.deltaTimeWithServer = result.deltaTimeWithServer;
                _onDone(result);
            }, _error => _onDone(new EndGameMultiplierJson()));
        }

        /// <summary>Reads the running contest into currentContest; _onError (may be null) when there is none.</summary>
        public void CheckCurrentContest(SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            Cloud.RunBatch("GetCurrentContest", null, _json =>
            {
                currentContest = new Contest()
                {
                    titleLocalization = CloudBuilderManager.JsonString(_json, "title"),
                    descriptionLocalization = CloudBuilderManager.JsonString(_json, "description"),
                    mediaURL = CloudBuilderManager.JsonString(_json, "mediaURL"),
                };
                Call(_onSuccess);
            }, _onError);
        }

        void SetProperty(string _key, int _value, Action _apply, SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            Cloud.RunBatch("SetProperties", Args(_key, _value), _json =>
            {
                _apply();
                Call(_onSuccess);
            }, _onError);
        }

        void ReadAccount(JsonData _json)
        {
            JsonData properties = _json["properties"];
            userAccount.gameXP = CloudBuilderManager.JsonInt(properties, "gameXP");
            userAccount.jadCrystals = CloudBuilderManager.JsonInt(properties, "jadCrystals");
            userAccount.chosenDream = CloudBuilderManager.JsonInt(properties, "chosenDream");
            userAccount.gamesPlayedToShowBoosters = CloudBuilderManager.JsonInt(properties, "gamesPlayedToShowBoosters");
            ReadResources(properties);
            userAccount.avatar = CloudBuilderManager.JsonString(properties, "avatar") ?? "";
            userAccount.bestScore = CloudBuilderManager.JsonInt(properties, "bestScore", -1);
            userAccount.linkedFacebookAccount = CloudBuilderManager.JsonString(properties, "linkedFacebookAccount") ?? "";
            string bonusEnd = CloudBuilderManager.JsonString(properties, "endBonusMultiplierTime");
            userAccount.playerCrystalMultiplier = string.IsNullOrEmpty(bonusEnd) ? null
                : new PlayerCrystalMultiplier() { endBonusMultiplierTime = bonusEnd };
            userAccount.deltaTimeWithServer = CloudBuilderManager.ServerDelta(_json);
        }

        void ReadResources(JsonData _properties)
        {
            userAccount.enerdjinns = CloudBuilderManager.JsonInt(_properties, "enerdjinns");
            userAccount.enerdjinnsBonus = CloudBuilderManager.JsonInt(_properties, "enerdjinnsBonus");
            userAccount.boosterTokens = CloudBuilderManager.JsonInt(_properties, "boosterTokens");
        }

        #endregion

        #region Dreams and website

        public void OpenUrl(eRalverexUrls _url)
        {
            switch (_url)
            {
                case eRalverexUrls.RalverexWebsitePlayJackpot: Application.OpenURL(websitePlayJackpotUrl); break;
                case eRalverexUrls.RalverexWebsiteDreamProgress: Application.OpenURL(websiteDreamProgressUrl); break;
                case eRalverexUrls.RalverexWebsiteChooseDream: Application.OpenURL(websiteChooseDreamUrl); break;
            }
        }

        /// <summary>
        /// Tickets the crystals buy for the current dream, the crystals toward the next one as
        /// "n / price", and the ticket price; with no dream: the crystal count and price 0.
        /// </summary>
        public static JadCrystalProgressByDream JadCrystalsBarProgress(int _jadCrystals)
        {
            Dream dream = DreamManager.Instance != null ? DreamManager.Instance.dream : null;
            int crystals = Mathf.Max(0, _jadCrystals);
            if (dream == null || dream.price <= 0)
                return new JadCrystalProgressByDream() { crystalProgressText = crystals.ToString(), dreamTokens = 0, price = 0 };
            return new JadCrystalProgressByDream()
            {
                crystalProgressText = (crystals % dream.price) + " / " + dream.price,
                dreamTokens = crystals / dream.price,
                price = dream.price,
            };
        }

        #endregion

        #region Social network

        /// <summary>Signs in to the social network, then links that account to the player's.</summary>
        public void FacebookLink(SuccessDelegate _onSuccess, ErrorDelegate _onError)
        {
            SocialNetwork.LogIn((_userId, _error) =>
            {
                if (_userId == null)
                {
                    Call(_onError, _error);
                    return;
                }
                Cloud.RunBatch("LinkFacebook", Args("facebookId", _userId), _json =>
                {
                    userAccount.linkedFacebookAccount = CloudBuilderManager.JsonString(_json["properties"], "linkedFacebookAccount") ?? "";
                    Call(_onSuccess);
                }, _onError);
            });
        }

        /// <summary>Asks the player to link a social account; on yes runs _link, then _then once linked.</summary>
        public void FacebookAskLink(GameObject _anchor, FacebookLinkDelegate _link, SuccessDelegate _then)
        {
            List<EventDelegate> onYes = new List<EventDelegate>() { new EventDelegate(() => _link(_then, null)) };
            PopUpTools.CreateYesNoBox(LocalizationManager.Get(localizationKeys.AskFacebookLink), onYes, null);
        }

        /// <summary>Publishes the score (signing in first if needed); _onDone(false) when the player declines.</summary>
        public void FacebookPublishScore(ObscuredInt _score, ObscuredInt _crystals, SuccessBoolDelegate _onDone, ErrorDelegate _onError)
        {
            int score = _score, crystals = _crystals;
            Action publish = () => SocialNetwork.PublishScore(score, crystals, (_published, _error) =>
            {
                if (_error != null)
                    Call(_onError, _error);
                else if (_onDone != null)
                    _onDone(_published);
            });

            if (SocialNetwork.IsLoggedIn)
                publish();
            else
                SocialNetwork.LogIn((_userId, _error) =>
                {
                    if (_userId == null)
                        Call(_onError, _error);
                    else
                        publish();
                });
        }

        #endregion

        static Dictionary<string, object> Args(string _key, object _value)
        {
            return new Dictionary<string, object>() { { _key, _value } };
        }

        static void Call(SuccessDelegate _callback)
        {
            if (_callback != null)
                _callback();
        }

        static void Call(ErrorDelegate _callback, string _message)
        {
            if (_callback != null)
                _callback(_message);
        }
    }
}
