/*
 * Sets up a play scene: fits the camera to the screen ratio, builds the boosters, and picks the
 * background and card back for the stored level. It then creates one random pattern for that level
 * and shows it. The level comes from the PlayerPrefs key "Level", read each time it is needed.
 * Boosters bought later through OnAchatBooster are unlocked and the passive ones applied again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CasualUtilities;
using TELVOVIO.Engine;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;


public class GameManager : CasualUtilities.Singleton<GameManager> 
{
	public Camera cameraToResize;

	public Pattern[] patternsPrefabs;
	public Pattern[] patterns_LVL1;
	public Pattern[] patterns_LVL2;
	public Pattern[] patterns_LVL3;
    private Pattern patternToDisplay;

	[Space(15)]
	public UITexture bg_Level1;
	public UITexture bg_Level2;
	public UITexture bg_Level3;

    private string cardBack;

    public int undoLimit;
    public int bonusRefLimit;

	[Space(10)]
	public List<GameObject> AvailableBoosters;
	public GameObject FailureBooster;
	public SIBoosterListUI BoostersListUI;
	public bool macheteDidTheJob = false;
	public GameObject btnAchatBooster;
	public int indexBoosters=0;

    public BoostersManager BoostersManager {get; private set; }
    
    public Pattern GetActivePattern()
    {
        return patternToDisplay;
    }

    public String GetCardBack()
    {
        return cardBack;
    }

    public int GetUndoLimit()
    {
        return undoLimit;
    }

    public int GetBonusRefLimit()
    {
        return bonusRefLimit;
    }

    public void PatternInstanciation()
    {
    	// NGUITools.AddChild instantiates the chosen prefab under this object; the copy, not the
    	// prefab, becomes the active pattern.
    	GameObject newPattern = NGUITools.AddChild(this.gameObject, SelectPatternForLvl(PlayerPrefs.GetInt("Level")));
		Pattern patternInContainer = newPattern.GetComponent<Pattern>();

        patternInContainer.SetGameManager(this);
		patternInContainer.SetIndexPattern(0);
        patternToDisplay = patternInContainer;
		
	}

	public GameObject SelectPatternForLvl(int lvl)
	{
		// The stored level, not lvl, picks the array, and any value other than 1 or 2 falls to
		// level 3. The int Random.Range excludes the upper bound, so with three patterns the index
		// is 0 to 2.
		if (PlayerPrefs.GetInt("Level") == 1)
		{
			int indexPattern = UnityEngine.Random.Range(0, patterns_LVL1.Length);
			return patterns_LVL1[indexPattern].gameObject;
		}

		else if (PlayerPrefs.GetInt("Level") == 2)
		{
			int indexPattern = UnityEngine.Random.Range(0, patterns_LVL2.Length);
			return patterns_LVL2[indexPattern].gameObject;
		}

		else
		{
			int indexPattern = UnityEngine.Random.Range(0, patterns_LVL3.Length);
			return patterns_LVL3[indexPattern].gameObject;		
		}
	}

	public void EnablePattern (Pattern patternToSetOn)
	{
		patternToSetOn.gameObject.SetActive (true);
	}

	public void DisablePattern (Pattern patternToSetOff)
	{
        // Cards are hidden before the object goes inactive.
        patternToSetOff.HideCards();
		patternToSetOff.gameObject.SetActive (false);
	}

	public void GoToVictoryMenu()
	{
		SceneLoader.LoadScene(MenuParameters.Get().menuSceneName);
        TutorialScreenActions.DisableTutorial();
	}

	public void LevelParameters()
    {
		// Levels outside 1 to 3 leave the backgrounds and card back as they were.
		if (PlayerPrefs.GetInt("Level") == 1)
		{
            bg_Level1.gameObject.SetActive(true);
			bg_Level2.gameObject.SetActive(false);
			bg_Level3.gameObject.SetActive(false);
			cardBack = "Card__0058_back_boat";
		}

		else if (PlayerPrefs.GetInt("Level") == 2)
		{
			bg_Level1.gameObject.SetActive(false);
			bg_Level2.gameObject.SetActive(true);
			bg_Level3.gameObject.SetActive(false);
			cardBack = "Card__0059_back_statue";
		}

		else if (PlayerPrefs.GetInt("Level") == 3)
		{
			bg_Level1.gameObject.SetActive(false);
			bg_Level2.gameObject.SetActive(false);
			bg_Level3.gameObject.SetActive(true);
			cardBack = "Card__0057_back_snake";
		}
	}

	void Start ()
    {
		#region Compatibility to widescreen:
		float width = cameraToResize.pixelWidth;
		float height = cameraToResize.pixelHeight;
		float screenRatio = width/height;
		
		// Worked ratios: 4:3 is 1.33 and gets 1.12, 3:2 is 1.50 and gets 1.10, and 16:9 is 1.78
		// and keeps the camera's size.
		if (screenRatio < 1.35f)
		{
			cameraToResize.orthographicSize = 1.12f;
		}
		
		if (screenRatio > 1.48f && screenRatio < 1.52f)
		{
			cameraToResize.orthographicSize = 1.10f;
		}
		#endregion

		// Reset to 0 each time this scene starts.
		PlayerPrefs.SetInt("GooglesBooster", 0);
		BoostersManager = new BoostersManager();
		if (BoostersListUI != null)
		{
			BoostersListUI.LinkBoostersManager(this.BoostersManager);
		}
		
		// Null entries are skipped. Each copy is registered and marked inactive unless its type is
		// selected in BoosterManager, so unselected boosters exist but start inactive.
		foreach (GameObject boosterRef in this.AvailableBoosters)
		{
		    if (boosterRef == null)
		        continue;
		    var boosterObj = Instantiate(boosterRef);
		    if (boosterObj)
		    {
		        BoostersManager.AddBooster(boosterObj.GetComponent<Booster>());
		        indexBoosters ++;
			
			}

			if(!BoosterManager.Instance.IsSelected(boosterRef.GetComponent<Booster>().m_type))
			{
				boosterObj.GetComponent<Booster>().Inactive = true;
			}
		}

		TutorialScreenActions.ShowTutorial();
		// Passive boosters picked in the shop apply before the lock, so the pattern's Start sees
		// them (the goggles' bonus socket).
		this.BoostersManager.ApplyPassiveBoosters();
		this.BoostersManager.LockAll();
		// Order matters: LevelParameters sets the card back, PatternInstanciation sets
		// patternToDisplay, and only then does EnablePattern show it.
		LevelParameters();
		PatternInstanciation();
		EnablePattern(patternToDisplay);
	}

	public void OnAchatBooster(string a_typeBooster)
	{
		// Every booster of the bought type is made active and unlocked before the passive effects
		// are applied again.
		foreach(var booster in this.BoostersManager.Boosters)
		{
			if(a_typeBooster.Equals(booster.m_type))
			{
				booster.Inactive = false;
				booster.Locked = false;
			}
		}
		this.BoostersManager.ApplyPassiveBoosters();

		// A substring match: any type containing "Googles" also gets the pattern's reference
		// bonus.
		if(a_typeBooster.Contains("Googles"))
			GetActivePattern().SetRandomValueToReferenceBonus(true);
	}
	
	public void OnBoosterPopupClose()
	{

	}
}
