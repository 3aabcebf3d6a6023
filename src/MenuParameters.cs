/*
 * Holds the menu's configuration as an asset that is loaded by path from Resources. It names the
 * game, menu and tutorial scenes, a localization file, skin textures, booster settings, an
 * optional map prefab and the menu options.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using TELVOVIO;
using TELVOVIO.Engine;
using UnityEngine;

public class MenuParameters : BaseScriptableObject
{
	[Serializable]
	public class Option
	{
		public string key;
		public string title;
	}

	[Serializable]
	public class TutorialScenes
	{
		public GameObject tutorialCheckerPrefab;
		[SceneName(true)]
		public string gameSceneName;
		[SceneName(true)]
		public string tutorialSceneName;
	}

	public Option[] options;
	public bool displayBoosterHelpOption;
	public MenuSkinParameters skinParams;
	public BoosterParameters boosterParams;
	public TextAsset localizationFile;
	public ScreenOrientationRotated screenOrientation;
	[SceneName(true)]
	public string gameSceneName;
	[SceneName(true)]
	public string menuSceneName;
	public TutorialScenes ifThereIsTutorialScene;
	public GameObject MapPrefab;

    [ReadOnly]
	public string moviePath = string.Empty;

	/// <summary>
	/// The path is relative to a Resources folder. Get loads the asset on each call and returns
	/// null when nothing at the path is a MenuParameters.
	/// </summary>
	public static string path = "DreamcatcherParameters/MenuParameters";
	public static MenuParameters Get()
	{
		return Resources.Load(path) as MenuParameters;
	}
}
