/*
 * Runs the end-of-game score screen: it passes the score to the account manager, builds the screen
 * from a prefab and animates the crystals won falling onto a balance while a gauge and labels
 * count up. EndGame waits for the multiplier data, then ShowScoreAnim instantiates the prefab and
 * calls InitScoreAnim before Unity runs the Start coroutine; Start arms the balances tween, whose
 * shown callback launches InitAnimation and the per-frame OnUpdateAnimation loop. When the count
 * finishes or a key is pressed, EndAnimation chains popups through delayed Invoke calls, ending on
 * DisplayEndScreen, which picks a layout mode for the account state. The static instance and
 * multiplier data are shared with those popups, and the menu scene preloads in the background so
 * Restart can hand it to a scene transition.
 */
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using TELVOVIO.ClanOfTheCloud.CloudBuilder_BatchObjects;
using TELVOVIO.ClanOfTheCloud.CloudBuilder_Models;
using System;
using System.Linq;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Permet de gérer les actions liées aux écrans de fin de partie
    /// </summary>
    public class ScoreScreenActions : BaseMonoBehaviour
    {
        #region Localization
        /// <summary>
        /// Holds the localization keys this screen looks up; each field's value is the key passed
        /// to LocalizationManager.Get, and the LocalizationKey attribute tags it as such.
        /// </summary>
        [System.Serializable]
        public class LocalizationKeys
        {
            [LocalizationKey]
            public string PopupScoreScreenExitToDjinnhouse = "PopupScoreScreenExitToDjinnhouse";
            [LocalizationKey]
            public string PopupExitToWebsite = "PopupExitToWebsite";
            [LocalizationKey]
            public string ScoreOffline = "ScoreScreenOffline";
            [LocalizationKey]
            public string ScoreTraining = "ScoreScreenTraining";
            [LocalizationKey]
            public string ScoreRetry = "ScoreScreenRetry";
            [LocalizationKey]
            public string Retry = "Retry";
            [LocalizationKey]
            public string Cancel = "Cancel";
            [LocalizationKey]
            public string PlayerResourcesInfosDreamSet = "PlayerResourcesInfosDreamSet";
            [LocalizationKey]
            public string PlayerResourcesInfosNoDreamSet = "PlayerResourcesInfosNoDreamSet";

        }
        /// <summary>
        /// One shared set of keys for every score screen instance, read by DisplayEndScreen and
        /// CheckDreamAfterFocus.
        /// </summary>
        public static LocalizationKeys localizationKeys = new LocalizationKeys();
        #endregion

        #region Consts
        /// <summary>
        /// Sprite name pattern for the right balance stack; the {0:00} format pads the index to two
        /// digits, so index 0 gives a name ending in _00.
        /// </summary>
        private const string m_crystalStackspriteName = "ScoreScreen_Crystal_Stack_{0:00}";
        #endregion

        #region Public variables
        /// <summary>
        /// Set by ShowScoreAnim to the screen it just created; StopScoreAnim and the popup
        /// hand-offs read it.
        /// </summary>
        public static ScoreScreenActions m_instance;
        /// <summary>
        /// Layout states fed to activateObjectsByMode; Offline, Training and IOS share one layout,
        /// as do TokenWon and DreamProgress.
        /// </summary>
        public enum Mode
        {
            Offline,
            Training,
            IOS,
            TokenWon,
            NoDream,
            DreamProgress
        }
        public UITexture m_gameCurrenciesTexture;
        public UITexture m_gameMascotTexture;
        public Tweener[] m_startTweeners;
        public Tweener m_balancesTweener;
        public GameObject m_leftBalanceGameObject;
        public GameObject m_rightBalanceGameObject;

        public GameObject m_leftBalanceContent;

        public UISprite m_rightBalanceContentSprite;
        public UISprite m_rightBalanceFrontSprite;
        /// <summary>
        /// Cached in InitScoreAnim; its vertical extent marks the height at which a falling crystal
        /// counts as landed and is destroyed.
        /// </summary>
        private Bounds m_rightBalanceFrontSpriteBounds;
        public GameObject m_cristalPrefab;
        /// <summary>
        /// Indexed 0 to 9 directly by DisplayCrystals, so the array needs at least ten entries.
        /// </summary>
        public GameObject[] m_crystalStacks;

        public UILabel m_finalScoreLabel;
        public UILabel m_jadCrystalCountLabel;
        public UILabel m_highScoreLabel;
        public GameObject m_newBestScoreGameObject;
        #endregion

        #region Private variables
        /// <summary>
        /// Crystal clones currently falling; UpdateCristals adds and removes entries, and
        /// EndAnimation destroys whatever is left.
        /// </summary>
        private List<GameObject> m_jadCrystalList = new List<GameObject>();
        /// <summary>
        /// Length in seconds of the balance and counting animation, derived in InitScoreAnim from
        /// the base crystals won.
        /// </summary>
        private float m_realDuration;
        /// <summary>
        /// Number of crystal clones spawned so far; spawning stops once it reaches the final
        /// crystal count.
        /// </summary>
        private int m_jadCrystalDropCount = 0;

        /// <summary>
        /// Dream tokens reported by the last SetJadcrystalProgress call; a positive value selects
        /// the token-won layout and link.
        /// </summary>
        private int m_dreamTokensCount = 0;

        /// <summary>
        /// Score kept as an ObscuredInt from the anti-cheat library and cast back to int wherever
        /// it is displayed.
        /// </summary>
        private ObscuredInt m_finalScore = 0;
        [HideInInspector]
        public ObscuredInt m_finalJadCristalCount = 0;

        /// <summary>
        /// Crystal count shown on the previous animation frame, compared with the new count to
        /// react only when it changes.
        /// </summary>
        private int m_currentJadCristalCount = 0;

        private Vector3 m_targetPosLeft = Vector3.zero;
        private Vector3 m_targetPosRight = Vector3.zero;
        private Vector3 m_basePosLeft = Vector3.zero;
        private Vector3 m_basePosRight = Vector3.zero;
        /// <summary>
        /// True only while OnUpdateAnimation is lerping the balances and spawning crystals;
        /// EndAnimation clears it.
        /// </summary>
        private bool m_isRunning = false;
        #endregion

        #region Public functions
        public float m_delayBeforeStart = 0.3f;
        public float m_minDuration = 0.5f;
        public float m_maxDuration = 4f;
        /// <summary>
        /// Time.time when the counting animation began, the origin of its normalized progress.
        /// </summary>
        private float m_startTime = 0f;

        public float m_jadCrystalPopTime = 0.25f;
        public float m_jadCrystalDropSpeed = 3f;
        /// <summary>
        /// Time.time of the last crystal spawn, spacing spawns by m_jadCrystalPopTime.
        /// </summary>
        private float m_lastJadCristalPopTime = 0;

        public UITweener m_JadCrystalLabelTweener;

        /// <summary>
        /// Time.time of the last label punch, so the label tween replays at most once per tween
        /// duration.
        /// </summary>
        private float m_JadCrystalLabelTimer = 0;

        [HideInInspector]
        public int m_startCrystalCount = 0;

        public SoundElement m_rewardSound;
        public SoundElement m_crystalSoundElement;
        /// <summary>
        /// Index of the next crystal clip to play; it climbs by one per sound and then stays on the
        /// last clip.
        /// </summary>
        int m_crystalSoundIndex;
        /// <summary>
        /// Time.time of the last crystal sound, limiting sounds to one every 0.25 seconds.
        /// </summary>
        private float m_lastSoundTime;

        #region StartAnim

        /// <summary>
        /// Multiplier data from the last finished game, kept statically so the popups and
        /// UpdateLabels read the same values after EndGame.
        /// </summary>
        static EndGameMultiplierJson endGameMultiplierJson = new EndGameMultiplierJson();
        /// <summary>
        /// Hands the score to the account manager's end-game batch and starts the score screen only
        /// from its callback, once the multiplier data has arrived.
        /// </summary>
        public static void EndGame(int _score)
        {
            Singleton<AccountManager>.Instance.EndGameBatch(_score, (_endGameMultiplierJson) => {
                StartScoreAnim(_score, _endGameMultiplierJson);
            });
        }

        /// <summary>
        /// Stores the multiplier data statically before showing the screen, because EndAnimation
        /// and UpdateLabels later read that static copy rather than the argument.
        /// </summary>
        public static void StartScoreAnim(int pFinalScore, EndGameMultiplierJson  pEndGameMultiplierJson)
        {
            endGameMultiplierJson = pEndGameMultiplierJson;
            ShowScoreAnim(pFinalScore, pEndGameMultiplierJson);
        }
       
        /// <summary>
        /// Logs the time since the level loaded, loads the screen parameters and prefab from
        /// resources, adds the prefab under the UI root and initializes the new instance straight
        /// away.
        /// </summary>
        protected static void ShowScoreAnim(int pFinalScore, EndGameMultiplierJson pEndGameMultiplierJson)
        {
            if (Singleton<LogRequestManager>.Instance != null)
                Singleton<LogRequestManager>.Instance.SendLogGameDuration(Time.timeSinceLevelLoad.ToString());

            ScoreScreenParameters l_parameters = Resources.Load("DreamcatcherParameters/ScoreScreenParameters") as ScoreScreenParameters;

            GameObject l_prefab = ResourcesManager.Load("ScoreScreenPrefab") as GameObject;


            // The new instance becomes m_instance; its Start coroutine runs after this method
            // returns, so InitScoreAnim has already set the score and crystal values that Start
            // reads.
            m_instance = UnifiedUIRootTools.AddChild(l_prefab).GetComponent<ScoreScreenActions>();
            m_instance.InitScoreAnim(l_parameters, pFinalScore, pEndGameMultiplierJson);
        }

        /// <summary>
        /// Destroys the current screen if one exists; Unity's bool conversion also treats an
        /// already destroyed instance as absent.
        /// </summary>
        public static void StopScoreAnim()
        {
            if (m_instance)
            {
                GameObject.Destroy(m_instance.gameObject);
            }
        }

        public GameObject crystalInfosPopupPrefab;

        /// <summary>
        /// Opens a dialog whose only content is the crystal info prefab; title, text and button
        /// label are left empty.
        /// </summary>
        public void OpenCrystalInfos()
        {
            PopUpTools.CreateDialogBox("", "", null, null, null, "", true, crystalInfosPopupPrefab);
        }

        /// <summary>
        /// Copies the final score and base crystal count, sizes the animation duration and prepares
        /// the layout for training or for the normal crystal and dream display.
        /// </summary>
        public void InitScoreAnim(ScoreScreenParameters pParameters, int pFinalScore, EndGameMultiplierJson pEndGameMultiplierJson)
        {
            OfflineModeManager.SetInGame(false);

            if (pParameters != null)
            {
                // Either texture is replaced only when the parameters supply one; otherwise the
                // prefab's own texture stays.
                if (pParameters.m_gameCurrenciesTexture)
                {
                    m_gameCurrenciesTexture.mainTexture = pParameters.m_gameCurrenciesTexture;
                }
                if (pParameters.m_gameMascotTexture)
                {
                    m_gameMascotTexture.mainTexture = pParameters.m_gameMascotTexture;
                }
            }

            m_finalScore = pFinalScore;
            m_finalJadCristalCount = pEndGameMultiplierJson.crystalsWonBase;

            // Duration grows with the crystals won, capped at 100: 50 crystals gives Clamp01(0.5)
            // = 0.5 and Lerp(0.5, 4, 0.5) = 2.25 seconds, while 150 clamps to 1 and gives 4
            // seconds.
            m_realDuration = Mathf.Lerp(m_minDuration, m_maxDuration, Mathf.Clamp01(pEndGameMultiplierJson.crystalsWonBase / 100f));

            m_newBestScoreGameObject.SetActive(false);
            // Bounds are measured once here and reused every frame by UpdateCristals.
            m_rightBalanceFrontSpriteBounds = m_rightBalanceFrontSprite.CalculateBounds();

            // Shows the stored best score; without an account manager the final score is used
            // instead.
            if ( Singleton<AccountManager>.Instance != null )
                m_highScoreLabel.text = Singleton<AccountManager>.Instance.userAccount.bestScore.ToString().MakeThousandSeparations();
            else
                m_highScoreLabel.text = pFinalScore.MakeThousandSeparations();

            // The iOS-style widgets start hidden; DisplayEndScreen turns them back on through
            // activateObjectsByMode when a mode needs them.
            m_dreamLabelIOS.gameObject.SetActive(false);
            m_playerDreamIOS.gameObject.SetActive(false);
            m_bgIOS.gameObject.SetActive(false);
            m_buttonFacebookIOS.gameObject.SetActive(false);
            m_buttonValidIOS.gameObject.SetActive(false);
            m_starFX.gameObject.SetActive(true);
            // Training, or the iOS flag, hides every crystal and dream container and moves the
            // score panel up to a band from 0.86 to 0.98 of its anchor target.
            if (OfflineModeManager.IsTraining() || modeIOS)
            {
                m_containerCrystals.SetActive(false);
                m_containerSocialDream.SetActive(false);
                m_playerDream.gameObject.SetActive(false);
                m_socialDream.gameObject.SetActive(false);

                m_scoreContainer.bottomAnchor.relative = 0.86f;
                m_scoreContainer.topAnchor.relative = 0.98f;
                m_scoreContainer.ResetAndUpdateAnchors();

                // Tweens are reset after the anchors move, so they animate from the new anchored
                // position.
                m_scoreContainer.GetComponent<Tweener>().ResetTweens();
                m_containerDreamTickets.SetActive(false);
            }
            else
            {
                if (!modeIOS)
                    InitDreams();

                // Used to ignore jadcrystals won during this game
                if (Singleton<AccountManager>.Instance != null)
                {
                    // Subtracts this game's total winnings from the account balance so the bar
                    // starts where it stood before the game: a balance of 1200 with 200 won starts
                    // at 1000, and SetJadcrystalProgress(0) draws that state.
                    m_startCrystalCount = Singleton<AccountManager>.Instance.userAccount.jadCrystals - pEndGameMultiplierJson.crystalsWonTotal;
                    SetJadcrystalProgress(0);
                }

                // The gauge animates on its own coroutine, in parallel with the Start sequence.
                StartCoroutine(DisplayCrystalsBar());
            }
        }

        /// <summary>
        /// Runs after InitScoreAnim: fills the labels, flags a new best score, pushes the balances
        /// apart, then waits a frame before toggling the tweeners and starting the menu preload.
        /// </summary>
        private IEnumerator Start()
        {
            // A new best is flagged only outside training and only when strictly higher than the
            // stored best; the label then shows the new score.
            if (m_finalScore > Singleton<AccountManager>.Instance.userAccount.bestScore && !OfflineModeManager.IsTraining())
            {
                m_newBestScoreGameObject.SetActive(true);
                m_highScoreLabel.text = ((int)m_finalScore).MakeThousandSeparations();
            }
            else
            {
                m_newBestScoreGameObject.SetActive(false);
            }

            // A stored best score of -1 would read "-1", so it is shown as 0.
            if (m_highScoreLabel.text == "-1")
            {
                m_highScoreLabel.text = "0";
            }

            if (Singleton<GlobalGameSettingsManager>.Instance)
            {
                Singleton<GlobalGameSettingsManager>.Instance.m_hasPlayed = true;
            }

            m_finalScoreLabel.text = ((int)m_finalScore).MakeThousandSeparations();
            m_jadCrystalCountLabel.text = "0";
            m_jadCrystalDropCount = 0;
            // The score side of the balance is shown only for a positive score.
            if (m_finalScore > 0)
            {
                m_leftBalanceContent.SetActive(true);
            }
            else
            {
                m_leftBalanceContent.SetActive(false);
            }
            m_rightBalanceContentSprite.spriteName = string.Format(m_crystalStackspriteName, 0);
            m_rightBalanceContentSprite.gameObject.SetActive(false);

            // With no crystals won the balances keep their layout positions, and InitAnimation
            // ends at once without moving them.
            if (m_finalJadCristalCount > 0)
            {
                //Set the two balances apart from each other at start
                NGUIMath.MoveRect(m_leftBalanceGameObject.GetComponent<UIRect>(), 0, -180);
                NGUIMath.MoveRect(m_rightBalanceGameObject.GetComponent<UIRect>(), 0, 120);
            }

            // One frame passes so the moved rects and labels are applied before the tweeners
            // start.
            yield return null; //First Wait One Frame

            //Toggle Off All Tweeners 
            foreach (Tweener t in m_startTweeners)
            {
                t.Toggle(false);
            }

            // The callback is registered before toggling the balances tweener, so InitAnimation
            // starts once that tween reports the balances as shown.
            m_balancesTweener.callbackOnShown.Add(new EventDelegate(() =>
            {
                StartCoroutine(InitAnimation());
            }));


            m_balancesTweener.Toggle(false);

            StartCoroutine(PreloadMenu());
        }

        public UIWidget m_scoreContainer;
        private AsyncOperation m_async;
        public GameObject m_transitionPrefab;
        private bool modeIOS;

        /// <summary>
        /// Starts loading the menu scene with activation held back, so the loaded scene waits until
        /// Restart or RestartWithShop gives the operation to a scene transition.
        /// </summary>
        private IEnumerator PreloadMenu()
        {
            // Without menu parameters nothing is loaded and m_async stays null.
            if (MenuParameters.Get() == null)
            {
                yield break;
            }
            m_async = SceneLoader.LoadSceneAsync(MenuParameters.Get().menuSceneName, null);
            m_async.allowSceneActivation = false;
            // With activation disabled Unity keeps the operation unfinished, so this coroutine
            // waits until the scene is allowed to activate.
            yield return m_async;
        }

        /// <summary>
        /// Reads the balances' current positions as the start, picks the meeting point and starts
        /// the frame loop after the configured delay.
        /// </summary>
        private IEnumerator InitAnimation()
        {
            // Another frame passes so the positions read below include the offsets set in Start.
            yield return null;

            m_basePosLeft = m_leftBalanceGameObject.transform.localPosition;
            m_basePosRight = m_rightBalanceGameObject.transform.localPosition;

            if (m_finalJadCristalCount > 0)
            {
                // Both balances meet at the average of their heights: with the left at -180 and
                // the right at 120 the target is -30.
                float targetPos = (m_leftBalanceGameObject.transform.localPosition.y + m_rightBalanceGameObject.transform.localPosition.y) * 0.5f;

                m_targetPosLeft = new Vector3(m_basePosLeft.x, targetPos, m_basePosLeft.z);
                m_targetPosRight = new Vector3(m_basePosRight.x, targetPos, m_basePosRight.z);

                yield return new WaitForSeconds(m_delayBeforeStart);

                m_isRunning = true;
                m_startTime = Time.time;
                StartCoroutine(OnUpdateAnimation());
            }
            else
            {
                // With nothing to animate, targets equal the current positions, so EndAnimation
                // leaves the balances where they are.
                m_targetPosLeft = m_basePosLeft;
                m_targetPosRight = m_basePosRight;
                EndAnimation();
            }

            // Anchors now update only on enable, so NGUI does not pull the balances back to their
            // anchored positions while they are moved by hand.
            m_leftBalanceGameObject.GetComponent<UIWidget>().updateAnchors = UIRect.AnchorUpdate.OnEnable;
            m_rightBalanceGameObject.GetComponent<UIWidget>().updateAnchors = UIRect.AnchorUpdate.OnEnable;
        }

        /// <summary>
        /// Per-frame loop: spawns and moves crystals, lerps the balances and the count from 0 to
        /// the final value over m_realDuration, and ends on completion or any key press.
        /// </summary>
        private IEnumerator OnUpdateAnimation()
        {
            while (true)
            {
                UpdateCristals();

                if (m_isRunning)
                {
                    // Normalized progress: 1.125 seconds into a 2.25 second run gives 0.5.
                    float time = (Time.time - m_startTime) / m_realDuration;

                    if (time >= 1.0f)
                    {
                        EndAnimation();
                        break;
                    }

                    m_leftBalanceGameObject.transform.localPosition = Vector3.Lerp(m_basePosLeft, m_targetPosLeft, time);
                    m_rightBalanceGameObject.transform.localPosition = Vector3.Lerp(m_basePosRight, m_targetPosRight, time);

                    // Count shown this frame; with 40 crystals at progress 0.5 it is round(20) =
                    // 20.
                    int crystalCount = Mathf.RoundToInt(Mathf.Lerp(0f, (float)m_finalJadCristalCount, time));

                    SetJadcrystalProgress(crystalCount);

                    if (Time.time - m_lastSoundTime > 0.25f)
                    {
                        m_crystalSoundElement.Play(m_crystalSoundIndex);
                        m_crystalSoundIndex++;
                        // Past the last clip the index stays on it, so later sounds repeat the
                        // final clip.
                        if (m_crystalSoundIndex >= m_crystalSoundElement.GetClipCount())
                        {
                            m_crystalSoundIndex = m_crystalSoundElement.GetClipCount() - 1;
                        }

                        m_lastSoundTime = Time.time;
                    }

                    // Only a change in the count punches the label and refreshes the stacks.
                    if (m_currentJadCristalCount != crystalCount)
                    {
                        if (Time.time - m_JadCrystalLabelTimer > m_JadCrystalLabelTweener.duration)
                        {
                            m_JadCrystalLabelTweener.ResetToAbsoluteEnd();
                            m_JadCrystalLabelTweener.PlayReverse();
                            m_JadCrystalLabelTimer = Time.time;
                        }
                        // The right balance sprite appears with the first counted crystal.
                        if (m_currentJadCristalCount == 0)
                        {
                            m_rightBalanceContentSprite.gameObject.SetActive(true);
                        }
                        DisplayCrystals(crystalCount);
                    }

                    m_currentJadCristalCount = crystalCount;
                }

                // Any held key skips straight to the final state.
                if (Input.anyKey)
                {
                    EndAnimation();
                    break;
                }

                yield return null;
            }
        }

        /// <summary>
        /// Stacks 0 to 4 appear one per crystal up to 5; stacks 5 to 9 appear once the count
        /// reaches a share of the final total plus 5, so with 100 crystals stack 5 needs 20, stack
        /// 6 needs 35, stack 7 needs 55, and stacks 8 and 9 need 80.
        /// </summary>
        private void DisplayCrystals(int crystalCount)
        {
            m_crystalStacks[0].SetActive(crystalCount >= 1);
            m_crystalStacks[1].SetActive(crystalCount >= 2);
            m_crystalStacks[2].SetActive(crystalCount >= 3);
            m_crystalStacks[3].SetActive(crystalCount >= 4);
            m_crystalStacks[4].SetActive(crystalCount >= 5);
            m_crystalStacks[5].SetActive(crystalCount >= 5 && crystalCount >= (int)(m_finalJadCristalCount) * 0.15f + 5);
            m_crystalStacks[6].SetActive(crystalCount >= 5 && crystalCount >= (int)(m_finalJadCristalCount) * 0.3f + 5);
            m_crystalStacks[7].SetActive(crystalCount >= 5 && crystalCount >= (int)(m_finalJadCristalCount) * 0.5f + 5);
            m_crystalStacks[8].SetActive(crystalCount >= 5 && crystalCount >= (int)(m_finalJadCristalCount) * 0.75f + 5);
            m_crystalStacks[9].SetActive(crystalCount >= 5 && crystalCount >= (int)(m_finalJadCristalCount) * 0.75f + 5);
        }

        /// <summary>
        /// Spawns at most one crystal per frame while the animation runs, drops every falling
        /// crystal and destroys those that reach the balance.
        /// </summary>
        private void UpdateCristals()
        {
            if (m_isRunning && m_jadCrystalDropCount < m_finalJadCristalCount)
            {
                // A crystal spawns at once when none is falling, otherwise only after
                // m_jadCrystalPopTime seconds since the last spawn.
                if (m_jadCrystalList.Count == 0 || Time.time - m_lastJadCristalPopTime > m_jadCrystalPopTime)
                {
                    //Spawn new crystal
                    GameObject l_cristalGO = Instantiate(m_cristalPrefab);
                    // The clone first takes the prefab's parent and local transform, then moves
                    // under the balance's parent; Unity keeps its world position during that
                    // reparenting.
                    l_cristalGO.transform.parent = m_cristalPrefab.transform.parent;
                    l_cristalGO.transform.localScale = m_cristalPrefab.transform.localScale;
                    l_cristalGO.transform.localPosition = m_cristalPrefab.transform.localPosition;
                    l_cristalGO.transform.parent = m_rightBalanceContentSprite.transform.parent;

                    // Clearing the horizontal anchors stops NGUI from snapping the clone back to
                    // the prefab's anchored spot.
                    l_cristalGO.GetComponent<UIWidget>().leftAnchor.target = null;
                    l_cristalGO.GetComponent<UIWidget>().rightAnchor.target = null;

                    float rndPos = UnityEngine.Random.Range(-1f, 1f);
                    // Shifts the clone sideways by up to one widget width either way: with a width
                    // of 40 and a random value of -0.5, x moves by -20.
                    float endPos = (l_cristalGO.transform.localPosition.x + (l_cristalGO.GetComponent<UIWidget>().width) * rndPos);
                    l_cristalGO.transform.localPosition = new Vector3(endPos, l_cristalGO.transform.localPosition.y, l_cristalGO.transform.localPosition.z);
                    l_cristalGO.transform.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360f));

                    m_jadCrystalList.Add(l_cristalGO);
                    m_lastJadCristalPopTime = Time.time;
                    m_jadCrystalDropCount++;
                }
            }

            List<GameObject> l_crystalList = new List<GameObject>();
            //Move Crystals
            foreach (GameObject l_cristalGO in m_jadCrystalList)
            {
                // A crystal whose local height falls below the top edge of the front sprite counts
                // as landed and is collected for removal.
                if (l_cristalGO.transform.localPosition.y < m_rightBalanceFrontSprite.transform.localPosition.y + m_rightBalanceFrontSpriteBounds.extents.y)
                {
                    l_crystalList.Add(l_cristalGO);
                    continue;
                }

                // Moves in world space, so the drop speed is in world units per second.
                l_cristalGO.transform.position -= new Vector3(0, m_jadCrystalDropSpeed * Time.deltaTime, 0);
            }

            //Remove Crystal
            foreach (GameObject l_cristalGO in l_crystalList)
            {
                m_jadCrystalList.Remove(l_cristalGO);
                GameObject.Destroy(l_cristalGO);
            }
            l_crystalList.Clear();
        }

        /// <summary>
        /// Puts the screen in its final state and picks the popup chain; it runs once the count
        /// completes, on a key press, or directly when no crystals were won.
        /// </summary>
        private void EndAnimation()
        {
            // Starts the repeating replay-label refresh, which reschedules itself every 0.9
            // seconds.
            UpdateLabels();

            m_isRunning = false;
            m_leftBalanceGameObject.transform.localPosition = m_targetPosLeft;
            m_rightBalanceGameObject.transform.localPosition = m_targetPosRight;

            // Shows the full total even when the animation was skipped part way.
            SetJadcrystalProgress((int)m_finalJadCristalCount);

            foreach (GameObject l_cristalGO in m_jadCrystalList)
            {
                GameObject.Destroy(l_cristalGO);
            }
            DisplayCrystals((int)m_finalJadCristalCount);

            StopCoroutine("OnUpdateAnimation");

            // The double-crystals popup needs crystals won, enough games played and no training;
            // training goes straight to the end screen; any other case opens the multiplier popup.
            // Each step is invoked by name after 0.5 seconds.
            if (endGameMultiplierJson.crystalsWonTotal > 0 && Singleton<AccountManager>.Instance.userAccount.gamesPlayedToShowBoosters > Singleton<AccountManager>.Instance.neededGamesPlayedToShowBoosters && !OfflineModeManager.IsTraining())
                Invoke("DisplayDoubleCrystalsPopup", 0.5f);
            else
            {
                if (OfflineModeManager.IsTraining())
                    Invoke("DisplayEndScreen", 0.5f);
                else
                    Invoke("DisplayMultiplierBonusPopup", 0.5f);
            }

        }

        /// <summary>
        /// The static fields are filled before Toggle so the popup reads this game's data and knows
        /// where its crystals fly to.
        /// </summary>
        public void DisplayDoubleCrystalsPopup()
        {
            PopupDoubleCrystals.endGameMultiplierJson = endGameMultiplierJson;
            PopupDoubleCrystals.scoreScreenInstance = m_instance;
            PopupDoubleCrystals.targetCrystalEndAnim = m_jadCrystalCountLabel.transform;
            PopupDoubleCrystals.Toggle(OnPopupDoubleCrystalsClosed);
        }

        /// <summary>
        /// Whatever the popup's result, the chain continues to the multiplier popup after 0.5
        /// seconds.
        /// </summary>
        public void OnPopupDoubleCrystalsClosed(bool success)
        {
            Invoke("DisplayMultiplierBonusPopup", 0.5f);
        }

        /// <summary>
        /// Same hand-off as the double-crystals popup; closing it leads to the end screen.
        /// </summary>
        public void DisplayMultiplierBonusPopup()
        {
            PopupMultiplier.endGameMultiplierJson = endGameMultiplierJson;
            PopupMultiplier.scoreScreenInstance = m_instance;
            PopupMultiplier.targetCrystalEndAnim = m_jadCrystalCountLabel.transform;
            PopupMultiplier.Toggle(OnPopupMultiplierBonusClosed);

        }

        public void OnPopupMultiplierBonusClosed()
        {
            DisplayEndScreen();
        }


    #endregion

    #region ScoreScreen Controls

        public Tweener m_endPopupTweener;
        public GameObject m_endContainer;
        public UILabel m_replayLabel;
        public UILabel m_replayLabelIOS;

    /// <summary>
    /// Shows the end popup and applies one layout: offline and training use the iOS-style label
    /// with their own text, a chosen dream shows tokens or progress, and no dream shows the
    /// choose-dream layout.
    /// </summary>
    public void DisplayEndScreen()
        { 
            m_endPopupTweener.Show(false);

            // This layout may be overridden by one of the branches below.
            if (modeIOS)
                activateObjectsByMode(Mode.IOS);

            if (OfflineModeManager.IsOffline())
            {
                activateObjectsByMode(Mode.Offline);
                
                m_dreamLabelIOS.text = LocalizationManager.Get(localizationKeys.ScoreOffline);
            }
            else if (OfflineModeManager.IsTraining())
            {
                activateObjectsByMode(Mode.Training);
                
                m_dreamLabelIOS.text = LocalizationManager.Get(localizationKeys.ScoreTraining); 
            }
            else if (DreamManager.Instance != null && DreamManager.Instance.HasDream())
            {
                // With the iOS flag set, a chosen dream keeps the layout from the earlier
                // activateObjectsByMode(Mode.IOS) call.
                if (!modeIOS)
                {
                    if (m_dreamTokensCount > 0)
                    {
                        activateObjectsByMode(Mode.TokenWon);

                        m_titleLabel.text = LocalizationManager.Get("PlayerResourcesInfosTokenWonTitle");
                        m_dreamLabel.text = LocalizationManager.Get("PlayerResourcesInfosTokenWon");
                        m_dreamToken.SetActive(true);
                    }
                    else
                    {
                        activateObjectsByMode(Mode.DreamProgress);
                        m_titleLabel.text = LocalizationManager.Get("GameOver");
                        m_dreamLabel.text = LocalizationManager.Get(localizationKeys.PlayerResourcesInfosDreamSet);
                    }
                }
            }
            else if (!modeIOS)
            {
                activateObjectsByMode(Mode.NoDream);
                m_dreamLabelNoDream.text = LocalizationManager.Get("PopupChooseDreamWeb");
            }

            if (Singleton<AccountManager>.Instance.IsLoggedIn && !OfflineModeManager.IsOffline())
                Singleton<AccountManager>.Instance.OnClickNoChangeAccount("");
        }

        /// <summary>
        /// Leaderboard is unavailable offline, anonymous or in training; the open is logged only
        /// when the board was hidden, so repeated calls while it is shown are not logged.
        /// </summary>
        public void ToggleClassement()
        {
            if (OfflineModeManager.IsOffline() || OfflineModeManager.IsAnonymous() || OfflineModeManager.IsTraining())
                return;

            if (GameLeaderboard.IsHidden)
            {
                if (Singleton<LogRequestManager>.Instance != null)
                    Singleton<LogRequestManager>.Instance.SendLogPanelOpen("Leaderboard (Score Screen)");
            }

            GameLeaderboard.OpenLeaderboard();
        }

        /// <summary>
        /// Starts the menu without the shop; the hidden callback is registered before closing so
        /// the transition spawns once the end popup has finished hiding, carrying the preloaded
        /// menu operation.
        /// </summary>
        public void Restart()
        {
            if (Singleton<GlobalGameSettingsManager>.Instance)
            {
                Singleton<GlobalGameSettingsManager>.Instance.m_startMenuWithShop = false;
            }

            m_endPopupTweener.callbackOnHidden.Add(new EventDelegate(() =>
            {
                GameObject l_go = GameObject.Instantiate(m_transitionPrefab);
                l_go.GetComponent<SceneTransition>().Operation = m_async;
            }));

            CloseScoreAnim();
        }

        /// <summary>
        /// Same as Restart but flags the menu to open with the shop.
        /// </summary>
        public void RestartWithShop()
        {
            if (Singleton<GlobalGameSettingsManager>.Instance)
            {
                Singleton<GlobalGameSettingsManager>.Instance.m_startMenuWithShop = true;
            }

            m_endPopupTweener.callbackOnHidden.Add(new EventDelegate(() =>
            {
                GameObject l_go = GameObject.Instantiate(m_transitionPrefab);
                l_go.GetComponent<SceneTransition>().Operation = m_async;
            }));

            CloseScoreAnim();
        }

        /// <summary>
        /// Schedules itself again every 0.9 seconds before any check, so the label keeps
        /// refreshing; while the screen is inactive a call only reschedules.
        /// </summary>
        public void UpdateLabels()
        {
            Invoke("UpdateLabels", 0.9f);

            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            string replayString = LocalizationManager.Get("ScoreScreenReplay");
            UILabel labelToUse;
            // Writes to whichever replay label is visible, the standard one first; with neither
            // visible nothing changes.
            if (m_replayLabel.gameObject.activeInHierarchy)
            {
                labelToUse = m_replayLabel;
            }
            else if (m_replayLabelIOS.gameObject.activeInHierarchy)
            {
                labelToUse = m_replayLabelIOS;
            }
            else
            {
                return;
            }

            labelToUse.text = replayString;

            DateTime l_endBonusMultiplierTime = TELVOVIO.ClanOfTheCloud.CloudBuilderManager.IsoStringToDateTime(endGameMultiplierJson.endBonusMultiplierTime);
            // Current time is shifted by the offset to the server clock, so the countdown follows
            // the server's end time.
            DateTime utcNow = DateTime.UtcNow.Add(endGameMultiplierJson.deltaTimeWithServer);
            TimeSpan l_timeBeforEnd = l_endBonusMultiplierTime - utcNow;

            // While the bonus lasts the label appends a countdown in NGUI markup, bold and
            // coloured; a remaining 3 min 7 s is written 03:07 from the Minutes and Seconds
            // components.
            if (l_timeBeforEnd > new TimeSpan(0))
            {
                labelToUse.text = replayString + " [b]" +
                    "[c][fad500]" +
                    l_timeBeforEnd.Minutes.ToString().FillWithZeros(2) + ":" +
                    l_timeBeforEnd.Seconds.ToString().FillWithZeros(2) +
                    "[-][/c][/b]";
            }
            else
            {
                labelToUse.text = replayString;
            }
        }

        /// <summary>
        /// Hides the end popup, the balances and all start tweens; Restart's hidden callbacks fire
        /// from this.
        /// </summary>
        public void CloseScoreAnim()
        {
            m_endPopupTweener.Toggle(false);
            m_balancesTweener.Toggle(false);
            foreach (Tweener t in m_startTweeners)
            {
                t.Toggle(false);
            }
        }

        #endregion

        #region DreamManager Interactions
        /// <summary>
        /// Fields below serve the crystal gauge, dream tickets and the layout modes switched by
        /// activateObjectsByMode.
        /// </summary>
        private int m_ticketPrice;
        private int m_startTicketCount;
        public UILabel m_crystalLabel;
        public GameObject m_containerCrystals;
        public GameObject m_jaugeCrystals;
        public ParticleSystem m_particlesCrystals;

        public UILabel m_dreamTicketsLabel;
        public GameObject m_containerDreamTickets;

        public GameObject m_SocialPopUp;
        public GameObject m_containerSocialDream;

        public ModelView m_playerDream;
        public GameObject m_playerDreamIOS;
        public UILabel m_dreamLabel;
        public UILabel m_dreamLabelIOS;
        public UILabel m_dreamLabelNoDream;
        public UILabel m_titleLabel;
        public UILabel m_titleLabelIOS;
        public GameObject m_dreamToken;

        public UIWidget m_buttonValid;
        public UIWidget m_buttonFacebook;
        public UIWidget m_buttonClose;

        public UIWidget m_buttonValidIOS;
        public UIWidget m_buttonFacebookIOS;
        public UIWidget m_buttonCloseIOS;

        public GameObject m_bgIOS;

        public GameObject m_bgProgress;
        public GameObject m_bgNoDream;

        public GameObject m_transparentButton;

        /// <summary>
        /// Set when the player is sent to choose a dream on the web; OnApplicationFocus acts only
        /// while it is true.
        /// </summary>
        public bool checkDreamAfterFocus;

        public GameObject m_starFX;

        public ModelView m_socialDream;

        public GameObject m_replayWithShopButton;

        /// <summary>
        /// Animates the gauge's x scale from its current value to the dream's progress toward the
        /// next ticket over about half a second, with particles during the move; anonymous players
        /// skip it.
        /// </summary>
        private IEnumerator DisplayCrystalsBar()
        {
            if (OfflineModeManager.IsAnonymous())
                yield break;

            // Without a loaded dream the progress is a zero vector; only its x component drives
            // the gauge width.
            Vector3 percent = (DreamManager.Instance != null && (DreamManager.Instance.dream != null)) ? DreamManager.Instance.dream.PourcentNextTicket : Vector3.zero;
            if (percent == Vector3.zero)
            {
                percent.y = 1f;
                percent.z = 1f;
            }

            // When the gauge already shows the value, nothing animates and the particles never
            // start.
            if (Mathf.Abs(percent.x - m_jaugeCrystals.transform.localScale.x) > float.Epsilon)
            {
                if (m_particlesCrystals != null)
                {
                    m_particlesCrystals.gameObject.SetActive(true);
                    m_particlesCrystals.Play();
                }

                Transform jauge = m_jaugeCrystals.transform;
                Vector3 currentScale = jauge.localScale;

                float t = 0;
                float startScaleX = currentScale.x;
                float destScaleX = percent.x;

                while (t < 1f)
                {
                    currentScale.x = Mathf.Lerp(startScaleX, destScaleX, t);
                    jauge.localScale = currentScale;

                    // Progress advances by twice the frame time, so the lerp covers 0 to 1 in 0.5
                    // seconds.
                    t += Time.deltaTime * 2f;
                    yield return null;
                }

                // The loop can stop short of 1, so the final value is set exactly.
                currentScale.x = percent.x;
                jauge.localScale = currentScale;

                yield return null;

                if (m_particlesCrystals != null)
                {
                    m_particlesCrystals.Stop();
                }
            }
        }

        /// <summary>
        /// Instant version of the gauge update for a given crystal total; it assumes DreamManager
        /// has a dream.
        /// </summary>
        private void SetJaugePercent(int jadCrystals)
        {
            Vector3 percent = DreamManager.Instance.dream.GetPourcentNextTicket(jadCrystals);
            if (percent == Vector3.zero)
            {
                percent.y = 1f;
                percent.z = 1f;
            }

            if (Mathf.Abs(percent.x - m_jaugeCrystals.transform.localScale.x) > float.Epsilon)
            {
                Transform jauge = m_jaugeCrystals.transform;
                Vector3 currentScale = jauge.localScale;
                currentScale.x = percent.x;
                jauge.localScale = currentScale;
            }
        }

        /// <summary>
        /// Recomputes the bar from the pre-game balance plus the crystals counted so far, updates
        /// the tickets display and stores the token count; it is a no-op in training.
        /// </summary>
        public void SetJadcrystalProgress(int jadCrystalsWonInThisGame)
        {
            if (OfflineModeManager.IsTraining())
                return;

            // With a starting balance of 1000 and 20 crystals counted, the bar is computed for
            // 1020.
            int totalCrystals = m_startCrystalCount + jadCrystalsWonInThisGame;

            //Loading de DreamManager.dream
            if (DreamManager.Instance.dream == null)
            {
                DreamManager.Instance.dream = DreamManager.Instance.GetDreamByID((int)Singleton<AccountManager>.Instance.userAccount.chosenDream);
            }

            JadCrystalProgressByDream crystalProgress = AccountManager.JadCrystalsBarProgress(totalCrystals);

            m_crystalLabel.text = crystalProgress.crystalProgressText;

            // Ticket count and gauge are shown only when the progress reports a positive price.
            if (crystalProgress.price > 0)
            {
                m_containerDreamTickets.SetActive(true);
                m_dreamTicketsLabel.text = crystalProgress.dreamTokens.ToString();
                SetJaugePercent(totalCrystals);
            }
            else
            {
                m_containerDreamTickets.SetActive(false);
            }

            // DisplayEndScreen and OnClickOnPopup use this value to choose between the token-won
            // and progress layouts.
            m_dreamTokensCount = crystalProgress.dreamTokens;

            m_jadCrystalCountLabel.text = jadCrystalsWonInThisGame.MakeThousandSeparations();
        }

        /// <summary>
        /// The social dream model is filled only when the contest check calls back, so it may
        /// appear later; the player's dream is set at once.
        /// </summary>
        public void InitDreams()
        {
            if (Singleton<AccountManager>.Instance != null)
            {
                Dream l_socialDream = new Dream();

                Singleton<AccountManager>.Instance.CheckCurrentContest(() => {
                    l_socialDream.titleLocalization = Singleton<AccountManager>.Instance.currentContest.titleLocalization;
                    l_socialDream.descriptionLocalization = Singleton<AccountManager>.Instance.currentContest.descriptionLocalization;
                    l_socialDream.mediaURL = Singleton<AccountManager>.Instance.currentContest.mediaURL;

                    m_socialDream.SetModel(l_socialDream);
                }, null);

                if (DreamManager.Instance != null)
                {
                    m_playerDream.SetModel(DreamManager.Instance.dream);
                }
            }

        }

        public void OpenSocialPopUp()
        {
            PopUpTools.CreateDialogBox(Localization.Get("SocialDreamTitle"), "", null, null, null, "OK", true, m_SocialPopUp);
        }

        /// <summary>
        /// Ignored offline, in training or with the iOS flag; otherwise opens the web page matching
        /// the dream state, and for no dream arms a check for when the app regains focus.
        /// </summary>
        public void OnClickOnPopup()
        {
            if (modeIOS || OfflineModeManager.IsOffline() || OfflineModeManager.IsTraining())
            {
                return;
            }

            if (DreamManager.Instance != null && DreamManager.Instance.HasDream())
            {
                if (m_dreamTokensCount > 0)
                {
                    Singleton<AccountManager>.Instance.OpenUrl(AccountManager.eRalverexUrls.RalverexWebsitePlayJackpot);
                }
            else
                Singleton<AccountManager>.Instance.OpenUrl(AccountManager.eRalverexUrls.RalverexWebsiteDreamProgress);
            }
            else { 
                checkDreamAfterFocus = true;
                Singleton<AccountManager>.Instance.OpenUrl(AccountManager.eRalverexUrls.RalverexWebsiteChooseDream);
            }
        }
        
        /// <summary>
        /// Unity focus message: on regaining focus after the choose-dream link, subscribes to the
        /// dream-loaded event before triggering the account refresh so the load is not missed.
        /// </summary>
        private void OnApplicationFocus(bool focusStatus)
        {
            if (!checkDreamAfterFocus || !focusStatus || modeIOS || OfflineModeManager.IsOffline() || OfflineModeManager.IsTraining())
            {
                return;
            }
            EventDelegate.Add(DreamManager.Instance.OnDreamLoaded, new EventDelegate.Callback(CheckDreamAfterFocus));

            Singleton<AccountManager>.Instance.OnClickNoChangeAccount("");
        }

        /// <summary>
        /// One-shot handler: it unsubscribes and clears the flag first, then shows the progress
        /// layout if the account now has a chosen dream.
        /// </summary>
        private void CheckDreamAfterFocus() {
            EventDelegate.Remove(DreamManager.Instance.OnDreamLoaded, new EventDelegate.Callback(CheckDreamAfterFocus));

            checkDreamAfterFocus = false;
            if (DreamManager.Instance != null && Singleton<AccountManager>.Instance.userAccount.chosenDream != 0)
            {
                Dream dream = DreamManager.Instance.GetDreamByID((int)Singleton<AccountManager>.Instance.userAccount.chosenDream);
                m_playerDream.SetModel(dream);

                activateObjectsByMode(Mode.DreamProgress);
                m_titleLabel.text = LocalizationManager.Get("GameOver");
                m_dreamLabel.text = LocalizationManager.Get(localizationKeys.PlayerResourcesInfosDreamSet);
            }
        }

        /// <summary>
        /// Enables the widgets for one layout; the trailing blocks then adjust the token icon and
        /// buttons, and for offline and training hide the share button and centre the validate
        /// button.
        /// </summary>
        private void activateObjectsByMode(Mode mode)
        {
            switch (mode)
            {
                case Mode.Offline:
                case Mode.Training:
                case Mode.IOS:
                    m_dreamLabelIOS.gameObject.SetActive(true);
                    m_dreamLabelNoDream.gameObject.SetActive(false);
                    m_dreamLabel.gameObject.SetActive(false);

                    m_buttonFacebook.gameObject.SetActive(false);
                    m_buttonValid.gameObject.SetActive(false);
                    m_buttonFacebookIOS.gameObject.SetActive(true);
                    m_buttonValidIOS.gameObject.SetActive(true);
                    m_buttonClose.gameObject.SetActive(false);
                    m_buttonCloseIOS.gameObject.SetActive(true);

                    m_titleLabel.gameObject.SetActive(false);
                    m_titleLabelIOS.gameObject.SetActive(true);

                    m_bgIOS.SetActive(true);
                    m_bgNoDream.SetActive(false);
                    m_bgProgress.SetActive(false);

                    m_playerDream.gameObject.SetActive(false);
            
                    m_starFX.SetActive(false);
                    m_transparentButton.SetActive(false);

                    break;

                case Mode.NoDream:
                    m_dreamLabelIOS.gameObject.SetActive(false);
                    m_dreamLabelNoDream.gameObject.SetActive(true);
                    m_dreamLabel.gameObject.SetActive(false);

                    m_bgIOS.SetActive(false);
                    m_bgNoDream.SetActive(true);
                    m_bgProgress.SetActive(false);
                    
                    m_titleLabel.gameObject.SetActive(false);
                    m_titleLabelIOS.gameObject.SetActive(false);

                    m_playerDream.gameObject.SetActive(false);
                    m_starFX.SetActive(false);
                    m_transparentButton.SetActive(true);
                    break;

                case Mode.TokenWon:
                case Mode.DreamProgress:
                    m_dreamLabelIOS.gameObject.SetActive(false);
                    m_dreamLabelNoDream.gameObject.SetActive(false);
                    m_dreamLabel.gameObject.SetActive(true);

                    m_bgIOS.SetActive(false);
                    m_bgNoDream.SetActive(false);
                    m_bgProgress.SetActive(true);

                    m_titleLabel.gameObject.SetActive(true);
                    m_titleLabelIOS.gameObject.SetActive(false);

                    m_playerDream.gameObject.SetActive(true);

                    m_starFX.SetActive(true);
                    m_transparentButton.SetActive(true);
                    break;
            }

            // Token icon is shown only in the token-won layout.
            if (mode == Mode.TokenWon)
            {
                m_dreamToken.SetActive(true);
            }
            else
            {
                m_dreamToken.SetActive(false);
            }

            // All modes except IOS, Offline and Training use the standard buttons.
            if (mode != Mode.IOS && mode != Mode.Offline && mode != Mode.Training)
            {
                m_buttonFacebook.gameObject.SetActive(true);
                m_buttonValid.gameObject.SetActive(true);
                m_buttonFacebookIOS.gameObject.SetActive(false);
                m_buttonValidIOS.gameObject.SetActive(false);
                m_buttonClose.gameObject.SetActive(true);
                m_buttonCloseIOS.gameObject.SetActive(false);
            }

            if (mode == Mode.Offline || mode == Mode.Training)
            {
                m_buttonFacebookIOS.gameObject.SetActive(false);
                // Zero offsets with relative anchors 0.2 and 0.8 span the button over the middle
                // 60% of its anchor target.
                m_buttonValidIOS.leftAnchor.absolute = 0;
                m_buttonValidIOS.rightAnchor.absolute = 0;
                m_buttonValidIOS.leftAnchor.relative = 0.2f;
                m_buttonValidIOS.rightAnchor.relative = 0.8f;
                m_buttonValidIOS.ResetAndUpdateAnchors();

                m_dreamLabelIOS.maxLineCount = 8;
            }

        }
        #endregion

        #region FB Methods
        
        /// <summary>
        /// Shows a loading box created with a 0.5 second delay, starts linking and closes the box
        /// on either result; failures show a message and call onError with null.
        /// </summary>
        public void FacebookLink(SuccessDelegate onSuccess = null, ErrorDelegate onError = null) {

            PopUpToolsManager.CreateBoxCall popupCall = Singleton<PopUpToolsManager>.Instance.CreateDelayedLoadingBox(
                LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.LinkingPending),
                0.5f
            );

            Singleton<AccountManager>.Instance.FacebookLink(() => {

                Singleton<PopUpToolsManager>.Instance.CancelOrClosePopUp(popupCall);

                if (onSuccess != null)
                    onSuccess();

            }, (_errorMessage) => {

                Singleton<PopUpToolsManager>.Instance.CancelOrClosePopUp(popupCall);

                ErrorHandler.DisplayMaskedMessage(
                    LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.CantFacebookLinkTitle),
                    _errorMessage,
                    null
                );

                if (onError != null)
                    onError(null);

            });

        }
        
        /// <summary>
        /// Without a linked or logged-in account, asks the player to link first, with FacebookLink
        /// as the linking step and this method as the follow-up; otherwise publishes the score and
        /// crystals behind a loading box.
        /// </summary>
        public void FacebookPublishScore() {
            

            if (!Singleton<AccountManager>.Instance.userAccount.loggedInWithFacebook && 
                string.IsNullOrEmpty(Singleton<AccountManager>.Instance.userAccount.linkedFacebookAccount)) {

                // Anchors the prompt to whichever share button is visible, the standard one unless
                // it is inactive.
                GameObject fbButton = (!m_buttonFacebook.isActiveAndEnabled) ? m_buttonFacebookIOS.gameObject : m_buttonFacebook.gameObject;

                Singleton<AccountManager>.Instance.FacebookAskLink(fbButton, FacebookLink, FacebookPublishScore);

            } else {

                PopUpToolsManager.CreateBoxCall popupCall = Singleton<PopUpToolsManager>.Instance.CreateDelayedLoadingBox(
                     LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.PublishingPending),
                     0.5f
                );

                Singleton<AccountManager>.Instance.FacebookPublishScore(m_finalScore, m_finalJadCristalCount, (_publishDone) => {

                    Singleton<PopUpToolsManager>.Instance.CancelOrClosePopUp(popupCall);

                }, (_errorMessage) => {

                    Singleton<PopUpToolsManager>.Instance.CancelOrClosePopUp(popupCall);

                    // On failure the visible share button is reactivated and the error recorded
                    // before the message is shown.
                    GameObject fbButton = (!m_buttonFacebook.isActiveAndEnabled) ? m_buttonFacebookIOS.gameObject : m_buttonFacebook.gameObject;

                    fbButton.SetActive(true);

                    ErrorHandler.AddErrorData(
                        "errmsg",
                        _errorMessage
                    );

                    ErrorHandler.DisplayMaskedMessage(
                        LocalizationManager.Get(Singleton<AccountManager>.Instance.localizationKeys.CantFacebookPublishTitle),
                        _errorMessage,
                        null);

                });

            }
        }
        #endregion
    }
    #endregion
}
