/*
 * Runs screen transitions with two TweenColor components on this object, taken in GetComponents
 * order. The first tween plays and, when it finishes, either loads the menu scene or swaps a level
 * in, after which the second tween plays. The delegates are created in Start; before that, the
 * Call methods have none to register.
 */
using TELVOVIO.Engine;
using UnityEngine;

public class FadeScreen : Singleton<FadeScreen> 
{
	private EventDelegate launchPattern;
	private EventDelegate goToMap;
    private GameObject levelToShow;
    private GameObject containerToHide;

	void Start () 
	{
		launchPattern = new EventDelegate(this, "LaunchPattern");
        goToMap = new EventDelegate(this, "GoToMap");
	}

	public void LaunchPattern () 
	{
        // Runs when the first tween finishes: hides the old container, shows the level, then
        // restarts the second tween from its beginning.
        containerToHide.SetActive(false);
        levelToShow.SetActive(true);
        TweenColor[] tweens = gameObject.GetComponents<TweenColor>();
		tweens[0].enabled = false;
		tweens[1].RemoveOnFinished(launchPattern);
		tweens[1].ResetToBeginning();
		tweens[1].enabled = true;
	}

    public void GoToMap () 
	{
        SceneLoader.LoadScene(MenuParameters.Get().menuSceneName);
        TutorialScreenActions.DisableTutorial();
    }

    public void CallBlackScreen_ToMap()
    {

        TweenColor[] tweens = gameObject.GetComponents<TweenColor>();
        tweens[0].AddOnFinished(goToMap);
        // Drops a LaunchPattern hook left by an earlier pattern transition, so only GoToMap runs.
        tweens[0].RemoveOnFinished(launchPattern);
        tweens[0].ResetToBeginning();
        tweens[0].enabled = true;
    }

    public void CallBlackScreen_ToPattern(GameObject level, GameObject container)
    {
        levelToShow = level;
        containerToHide = container;
        TweenColor[] tweens = gameObject.GetComponents<TweenColor>();
        tweens[0].AddOnFinished(launchPattern);
        tweens[0].ResetToBeginning();
        tweens[0].enabled = true;
        // The fade back waits for LaunchPattern.
        tweens[1].enabled = false;
    }
}
