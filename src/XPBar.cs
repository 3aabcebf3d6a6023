/*
 * Animates the experience bar. Update runs in one of two modes driven by Experience. When xp was
 * received and no animation is pending, it shows the final level and percentage directly. When
 * xpAnim is set, it holds the starting state for animDelay seconds, then sweeps the shown XP from
 * baseXPCount to xpCount, updating labels, sounds and the unlock banner at each level crossed, and
 * clears xpAnim when done. A crossing sets justTurnedLevel, which replays the flash and label
 * scale tweens at the end of that same Update.
 */
using UnityEngine;
using TELVOVIO.Engine;
using System.Collections.Generic;

public class XPBar : MonoBehaviour
{
    public UILabel percentLevel;
    public UILabel nextLevel;
    public UILabel currentLevel;
    public AnimationCurve scaleCurve;
    /// <summary>
    /// Each frame the sweep factor grows by deltaTime times the curve value divided by this, so
    /// with a curve value of 1 the sweep lasts 2.5 s.
    /// </summary>
    float animDuration = 2.5f;
    /// <summary>
    /// Seconds the starting state is held; animTimeCount doubles as this timer and is reset to 0
    /// when it ends.
    /// </summary>
    float animDelay = 1f;
    bool isInDelay = true;
    float animTimeCount = 0f;
    bool justTurnedLevel = false;
    /// <summary>
    /// Highest level already announced during the sweep, so each crossing plays its effects once.
    /// </summary>
    int lastLevelTurned;

    public TweenAlpha flashTween;
    public TweenScale currentTween;
    public TweenScale nextTween;
    public UITexture unlockLevelText;
    public UILabel unlockLevelLabel;

    /// <summary>
    /// Unlock images indexed like MapID.requiredLevels; it needs at least as many entries, and a
    /// null entry skips that level.
    /// </summary>
    public List<Texture2D> unlockedLevels = new List<Texture2D>();
    /// <summary>
    /// 0 means no unlock target has been chosen yet, -1 means none remains, and a positive value is
    /// the level that unlocks the shown image.
    /// </summary>
    public int currentRequiredLevel = 0;

    /// <summary>
    /// True until the delayed branch has drawn the starting state once.
    /// </summary>
    bool init = true;

    void Update()
    {
        // Also reached on every frame after the sweep clears xpAnim, keeping the labels on the
        // final values.
        if (Singleton<Experience>.Instance.xpReceived && !Singleton<Experience>.Instance.xpAnim)
        {
            currentLevel.text = Singleton<Experience>.Instance.Level.ToString();
            nextLevel.text = (Singleton<Experience>.Instance.Level + 1).ToString();

            // Fraction of the current level. Example: xpCount 250 with xpPerLevel 100 gives 50 /
            // 100 = 0.5, shown as 50%.
            float percent = (float)(Singleton<Experience>.Instance.xpCount % Singleton<Experience>.Instance.xpPerLevel) / (float)Singleton<Experience>.Instance.xpPerLevel;
            percentLevel.text = Mathf.FloorToInt(percent * 100).ToString() + "%";
            GetComponent<UIProgressBar>().value = percent;
            // The unlock target is searched for only while currentRequiredLevel is still 0.
            if (unlockLevelText != null && unlockLevelLabel != null && currentRequiredLevel == 0)
            {

                for (int i = 0; i < Singleton<MapID>.Instance.requiredLevels.Count; i++)
                {
                    // Picks the first required level above the starting level that has an image.
                    // Example: baseXPCount 350 with xpPerLevel 100 gives level 4, so the first
                    // entry above 4 is chosen.
                    if (Mathf.FloorToInt(1 + Singleton<Experience>.Instance.baseXPCount / Singleton<Experience>.Instance.xpPerLevel) < Singleton<MapID>.Instance.requiredLevels[i] && unlockedLevels[i] != null)
                    {
                        unlockLevelText.mainTexture = unlockedLevels[i];
                        currentRequiredLevel = Singleton<MapID>.Instance.requiredLevels[i];
                        unlockLevelLabel.text = string.Format(Localization.Get("SushiUnlockAtLevel"), currentRequiredLevel.ToString());
                        break;
                    }
                }
                // No future unlock was found, so the target is marked -1 to stop further searches
                // and the banner is hidden.
                if (currentRequiredLevel == 0)
                {
                    currentRequiredLevel = -1;
                    unlockLevelText.gameObject.SetActive(false);
                    unlockLevelLabel.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (Singleton<Experience>.Instance.xpReceived)
            {
                if (isInDelay)
                {
                    // init limits this starting draw to the first delayed frame.
                    if (init)
                    {
                        float baseXPCount = Singleton<Experience>.Instance.baseXPCount;
                        // Starting level from the XP held before the gain. Example: 350 XP at 100
                        // per level is level 4 at 50%.
                        int originalLevel = Mathf.FloorToInt(1 + baseXPCount / Singleton<Experience>.Instance.xpPerLevel);
                        currentLevel.text = originalLevel.ToString();
                        nextLevel.text = (originalLevel + 1).ToString();
                        float basePercent = (baseXPCount % Singleton<Experience>.Instance.xpPerLevel) / Singleton<Experience>.Instance.xpPerLevel;
                        percentLevel.text = Mathf.FloorToInt(basePercent * 100).ToString() + "%";
                        GetComponent<UIProgressBar>().value = basePercent;
                        if (unlockLevelText != null && unlockLevelLabel != null && currentRequiredLevel == 0)
                        {

                            for (int i = 0; i < Singleton<MapID>.Instance.requiredLevels.Count; i++)
                            {
                                if (Mathf.FloorToInt(1 + Singleton<Experience>.Instance.baseXPCount / Singleton<Experience>.Instance.xpPerLevel) < Singleton<MapID>.Instance.requiredLevels[i] && unlockedLevels[i] != null)
                                {
                                    unlockLevelText.mainTexture = unlockedLevels[i];
                                    currentRequiredLevel = Singleton<MapID>.Instance.requiredLevels[i];
                                    unlockLevelLabel.text = string.Format(Localization.Get("SushiUnlockAtLevel"), currentRequiredLevel.ToString());
                                    break;
                                }
                            }
                            if (currentRequiredLevel == 0)
                            {
                                currentRequiredLevel = -1;
                                unlockLevelText.gameObject.SetActive(false);
                                unlockLevelLabel.gameObject.SetActive(false);
                            }
                        }
                        init = false;
                    }
                    animTimeCount += Time.deltaTime;
                    if (animTimeCount >= animDelay)
                    {
                        isInDelay = false;
                        animTimeCount = 0;
                        // Recording the starting level means only levels crossed by the sweep
                        // trigger level-up effects.
                        lastLevelTurned = Mathf.FloorToInt(1 + Singleton<Experience>.Instance.baseXPCount / Singleton<Experience>.Instance.xpPerLevel);
                    }
                }
                else
                {
                    // Starts the progress sound only when both the ProgressLevel and NextLevel
                    // sources exist and neither is playing, so it never cuts into the level-up
                    // sound.
                    if (CasualUtilities.Singleton<CasualUtilities.SoundManager>.Instance.GetAudioSource("ProgressLevel") && !CasualUtilities.Singleton<CasualUtilities.SoundManager>.Instance.GetAudioSource("ProgressLevel").isPlaying && CasualUtilities.Singleton<CasualUtilities.SoundManager>.Instance.GetAudioSource("NextLevel") && !CasualUtilities.Singleton<CasualUtilities.SoundManager>.Instance.GetAudioSource("NextLevel").isPlaying)
                        CasualUtilities.Singleton<CasualUtilities.SoundManager>.Instance.Play("ProgressLevel", false);
                    // The speed follows scaleCurve evaluated at the bar's current fill, and
                    // animTimeCount serves as the 0-to-1 Lerp factor.
                    animTimeCount += Time.deltaTime * scaleCurve.Evaluate(GetComponent<UIProgressBar>().value) / animDuration;

                    // Mathf.Lerp clamps its factor to the 0–1 range, so shownXP stops at xpCount
                    // even when animTimeCount overshoots.
                    float shownXP = Mathf.Lerp(Singleton<Experience>.Instance.baseXPCount, Singleton<Experience>.Instance.xpCount, animTimeCount);

                    // Example: base 350, target 520 and factor 0.5 give shownXP 435, which is
                    // level 5.
                    int numLevel = Mathf.FloorToInt(1 + shownXP / Singleton<Experience>.Instance.xpPerLevel);
                    // Skipping several levels in one frame still fires the effects once, and
                    // lastLevelTurned jumps straight to the new level.
                    if (numLevel > lastLevelTurned)
                    {
                        CasualUtilities.Singleton<CasualUtilities.SoundManager>.Instance.Stop("ProgressLevel");
                        CasualUtilities.Singleton<CasualUtilities.SoundManager>.Instance.Play("NextLevel", false);
                        justTurnedLevel = true;
                        lastLevelTurned = numLevel;
                        // Fires at the crossing that reaches the target and, because the target
                        // stays set, at every crossing after it; a target of 0 or -1 never fires.
                        if (numLevel >= currentRequiredLevel && currentRequiredLevel > 0)
                        {
                            CasualUtilities.Singleton<CasualUtilities.SoundManager>.Instance.Play("UnlockedLevel", false);
                            unlockLevelLabel.text = TELVOVIO.Engine.LocalizationManager.Get("SushiUnlockedLevel");
                            unlockLevelText.GetComponent<UITweener>().enabled = true;
                            unlockLevelText.GetComponent<UITweener>().ResetToAbsoluteBeginning();
                            unlockLevelText.GetComponent<UITweener>().PlayForward();
                        }

                    }
                    currentLevel.text = numLevel.ToString();
                    nextLevel.text = (numLevel + 1).ToString();
                    float percent = (shownXP % Singleton<Experience>.Instance.xpPerLevel) / Singleton<Experience>.Instance.xpPerLevel;
                    percentLevel.text = Mathf.FloorToInt(percent * 100).ToString() + "%";
                    GetComponent<UIProgressBar>().value = percent;
                    // Clearing xpAnim hands control to direct mode on the next frame.
                    if (animTimeCount >= 1f)
                    {
                        Singleton<Experience>.Instance.xpAnim = false;
                    }
                }
            }
        }
        // Placed after both branches, so the tweens replay in the same frame as the crossing.
        if (justTurnedLevel)
        {
            flashTween.enabled = true;
            flashTween.ResetToAbsoluteBeginning();
            flashTween.PlayForward();

            currentTween.enabled = true;
            currentTween.ResetToAbsoluteBeginning();
            currentTween.PlayForward();

            nextTween.enabled = true;
            nextTween.ResetToAbsoluteBeginning();
            nextTween.PlayForward();

            justTurnedLevel = false;
        }
    }

    public void flashTweenEnd()
    {
        flashTween.gameObject.SetActive(false);
    }
}
