/*
 * Hides the help entry of the settings menu and re-lays out its grid when the tutorial parameters
 * define no short help widget.
 */
using TELVOVIO.Engine;
using MarathonGrid;
using UnityEngine;


public class GlobalGameSettingsMainMenu : BaseMonoBehaviour
{
	public UIGrid menuGrid;
	public GameObject helpOption;

	void Start()
	{
		TutorialScreenParameters tutorialScreenParameters = TutorialScreenParameters.Get();
		if (tutorialScreenParameters.m_shortHelpWidget == null)
		{
			helpOption.SetActive(false);
			menuGrid.Reposition();
		}
	}
}
