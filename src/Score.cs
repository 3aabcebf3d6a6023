/*
 * Keeps the score and combo and redraws them as digit sprites. Gameplay calls IncreaseScore,
 * AddBonus, BreakCombo or Reset, which only change the values and set the scoreUp, comboUp or
 * forceChange flags. Each frame, Update calls ActualizeScoreBar, which redraws both displays when
 * any flag is set and animates only the part that went up. The animation chains two TweenScale
 * runs: GoToScaleTwo grows a sprite to double size and registers backFromScale2, and
 * BackFromScaleTwo then shrinks it back and unregisters itself.
 */
using UnityEngine;
using TELVOVIO.Engine;
public class Score : Singleton<Score> 
{
    public UISprite[] scoreSprites;
    public UISprite[] comboSprites;
    public int score { get; private set; }
    public int combo { get; private set; }
    public bool scoreHasChanged
    {
        get
        {
            // True while either display is stale; the redraw clears each flag it consumes.
            return comboUp || scoreUp || forceChange;
        }
    }
    /// <summary>
    /// Requests a redraw without animation, after Reset or BreakCombo.
    /// </summary>
    bool forceChange;
    bool scoreUp;
    bool comboUp;

	public void ScoreManager(bool animated)
	{
        // Splits the score into five decimal digits. Example: 1234 gives units 4, tens 3, hundreds
        // 2, thousands 1 and ten-thousands 0; only the lowest five digits of larger scores are
        // shown.
        int unitsDigit = score % 10;
        int tensDigit = (score % 100) / 10;
        int hundredsDigit = (score % 1000) / 100;
        int thousandsDigit = (score % 10000) / 1000;
        int tenThousandsDigit = (score % 100000) / 10000;

        // scoreSprites needs at least five entries, with index 0 holding the units digit.
        scoreSprites[4].spriteName = GetNameOfCorrectSprite(tenThousandsDigit);
        scoreSprites[3].spriteName = GetNameOfCorrectSprite(thousandsDigit);
        scoreSprites[2].spriteName = GetNameOfCorrectSprite(hundredsDigit);
        scoreSprites[1].spriteName = GetNameOfCorrectSprite(tensDigit);
        scoreSprites[0].spriteName = GetNameOfCorrectSprite(unitsDigit);
        // Only the three lowest digits pulse.
        if(animated)
        {
            GoToScaleTwo(scoreSprites[0]);
            GoToScaleTwo(scoreSprites[1]);
            GoToScaleTwo(scoreSprites[2]);
        }
        scoreUp = false;
	}

    public string GetNameOfCorrectSprite(int value)
    {
        // Maps a digit 0–9 to its sprite name. Any other value, including a negative one, falls
        // through to the sprite for 9.
        if (value == 0)
        {
            return "Font_score__0009_0";
        }
        else if (value == 1)
        {
            return "Font_score__0008_1";
        }
        else if (value == 2)
        {
            return "Font_score__0007_2";
        }
        else if (value == 3)
        {
            return "Font_score__0006_3";
        }
        else if (value == 4)
        {
            return "Font_score__0005_4";
        }
        else if (value == 5)
        {
            return "Font_score__0004_5";
        }
        else if (value == 6)
        {
            return "Font_score__0003_6";
        }
        else if (value == 7)
        {
            return "Font_score__0002_7";
        }
        else if (value == 8)
        {
            return "Font_score__0001_8";
        }
        return "Font_score__0000_9";
    }

    public string GetNameOfCorrectComboSprite(int value)
    {
        if (value == 0)
        {
            return "Font_combo__0009_0";
        }
        else if (value == 1)
        {
            return "Font_combo__0008_1";
        }
        else if (value == 2)
        {
            return "Font_combo__0007_2";
        }
        else if (value == 3)
        {
            return "Font_combo__0006_3";
        }
        else if (value == 4)
        {
            return "Font_combo__0005_4";
        }
        else if (value == 5)
        {
            return "Font_combo__0004_5";
        }
        else if (value == 6)
        {
            return "Font_combo__0003_6";
        }
        else if (value == 7)
        {
            return "Font_combo__0002_7";
        }
        else if (value == 8)
        {
            return "Font_combo__0001_8";
        }
        
        return "Font_combo__0000_9";
    }

    public void Reset()
    {
        score = 0;
        combo = 0;
        // forceChange makes the next Update redraw the zeros without animation.
        forceChange = true;
        scoreUp = false;
        comboUp = false;
    }

    public void ComboManager(bool animated)
    {


        // Only two combo digits are shown, so a combo of 123 displays as x23.
        int comboUnitsDigit = combo % 10;
        int comboTensDigit = (combo % 100) / 10;
        // Index 2 always shows the x sign; the tens digit sits at index 1 and the units digit at
        // index 0.
        comboSprites[2].spriteName = "Font_combo__0010_x";
        comboSprites[1].spriteName = GetNameOfCorrectComboSprite(comboTensDigit);
        comboSprites[0].spriteName = GetNameOfCorrectComboSprite(comboUnitsDigit);
        if (animated)
        {
            GoToScaleTwo(comboSprites[0]);
            GoToScaleTwo(comboSprites[1]);
        }
        comboUp = false;
    }

    public void ActualizeScoreBar()
    {
        if (!scoreHasChanged)
            return;
        
        // Passing the up flags as the animated argument animates only the part that increased,
        // while both displays are redrawn either way.
        ScoreManager(scoreUp);
        ComboManager(comboUp);
        forceChange = false;
    }

    void Start()
    {
        // GoToScaleTwo relies on this delegate, which is bound by method name to BackFromScaleTwo.
        backFromScale2 = new EventDelegate(this, "BackFromScaleTwo");
    }

    void Update()
    {
        ActualizeScoreBar();
    }

    public void AddBonus(int bonus)
    {
        // Negative bonuses are clamped to zero, so this never lowers the score.
        score += Mathf.Max(bonus, 0);
        scoreUp = true;
    }

    public void IncreaseScore()
    {
        // Points are 25 times the combo (at least 1), scaled by level. Example: combo 3 on Level 2
        // gives 75 * 1.25 = 93.75, floored to 93.
        int bonus = 25 * Mathf.Max(combo, 1);

        if (PlayerPrefs.GetInt("Level") == 2)
            bonus = Mathf.FloorToInt(bonus * 1.25f);

        else if (PlayerPrefs.GetInt("Level") == 3)
            bonus = Mathf.FloorToInt(bonus * 1.5f);

        score += bonus;
        // The combo grows after the bonus is computed, so the first two hits both score 25 and the
        // third scores 50.
        combo += 1;
        comboUp = true;
        scoreUp = true;
    }

    public void BreakCombo()
    {
        // comboUp is cleared so that the reset combo is redrawn through forceChange, without
        // animation.
        combo = 0;
        comboUp = false;
        forceChange = true;
    }

    /// <summary>
    /// One shared delegate whose single parameter is overwritten with each sprite passed to
    /// GoToScaleTwo.
    /// </summary>
    EventDelegate backFromScale2;

    public void BackFromScaleTwo(UISprite spriteToAnimate)
    {
        // Each animated sprite must carry a TweenScale component.
        TweenScale tween = spriteToAnimate.gameObject.GetComponent<TweenScale>();
        Vector3 scaleTwo = new Vector3(2, 2, 1);
        Vector3 scaleOne = new Vector3(1, 1, 1);
        // Removing the callback first stops the shrink tween from chaining into itself when it
        // finishes.
        tween.RemoveOnFinished(backFromScale2);
        tween.from = scaleTwo;
        tween.to = scaleOne;
        tween.duration = 0.1f;
        tween.enabled = true;
        tween.ResetToBeginning();
    }

    public void GoToScaleTwo(UISprite spriteToAnimate)
    {
        TweenScale tween = spriteToAnimate.gameObject.GetComponent<TweenScale>();
        Vector3 scaleOne = new Vector3(1, 1, 1);
        Vector3 scaleTwo = new Vector3(2, 2, 1);
        // Stores this sprite as the delegate's parameter, so BackFromScaleTwo receives it when the
        // grow tween finishes.
        backFromScale2.parameters.SetValue(new EventDelegate.Parameter(spriteToAnimate), 0);
        tween.AddOnFinished(backFromScale2);
        tween.from = scaleOne;
        tween.to = scaleTwo;
        tween.duration = 0.1f;
        tween.enabled = true;
        tween.ResetToBeginning();
    }
}
