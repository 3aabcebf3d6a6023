using System.Collections.Generic;
using CasualUtilities;
using TELVOVIO.ClanOfTheCloud;
using TELVOVIO.Engine;
using UnityEngine;

/// <summary>
/// "EcranStart": a UI root with a loading text and the managers that live for the whole run, each
/// on its own object kept across scene loads; then on to the menu.
/// </summary>
public static class StartScene
{
	/// <summary>
	/// The sound collections the code plays by name.
	/// </summary>
	static readonly string[] SoundNames = { "ProgressLevel", "NextLevel", "UnlockedLevel", "Win", "Distribution", "PlayCard", "VideoGameSound", "Undo",
		"DrawCard", "Chains", "CantDoThis", "Treasure", "Parrot", "Wings", "TNT", "Machette", "Liana" };

	public static void Build()
	{
		GameObject uiRoot = SceneTools.UIRootWithCamera("UI Root", true);
		SceneTools.Label(uiRoot, "Loading", "Loading...");

		List<GameObject> roots = new List<GameObject>();
		roots.Add(Manager<CloudBuilderManager>(null));
		roots.Add(Manager<LocalizationManager>(m =>
		{
			m.m_localizationFiles = new List<TextAsset>() { Resources.Load("Localization") as TextAsset };
		}));
		roots.Add(Manager<AccountManager>(null));
		roots.Add(Manager<OfflineModeManager>(null));
		roots.Add(Manager<PopUpToolsManager>(null));
		roots.Add(Manager<DreamManager>(null));
		roots.Add(Manager<GlobalGameSettingsManager>(null));
		roots.Add(Manager<SoundManager>(m =>
		{
			m.m_masterVolume = 1f;
			m.m_channelsCount = 8;
			m.m_backgroundLoop = Clip("MenuMusic");
			m.m_initSoundsCollectionsList = new List<SoundsCollection>();
			foreach (string name in SoundNames)
			{
				SoundsCollection collection = SceneTools.Child<SoundsCollection>(m.gameObject, name);
				collection.m_sounds = new List<AudioClip>() { Clip(name) };
				m.m_initSoundsCollectionsList.Add(collection);
			}
		}));
		roots.Add(Manager<InAppPurchases>(null));
		roots.Add(Manager<BoosterManager>(null));
		roots.Add(Manager<AndroidKeysManager>(null));
		roots.Add(Manager<AnalyticsManager>(null));
		roots.Add(Manager<LogRequestManager>(null));
		roots.Add(Manager<FrameRateManager>(null));

		// Mutes the sounds as the settings say, once the sound manager has started; the transition
		// with no operation then loads the menu.
		GameObject start = SceneTools.Root("Start");
		start.AddComponent<DCSyncher>();
		start.AddComponent<SceneTransition>();
		roots.Add(start);

		SceneTools.Show(uiRoot);
		SceneTools.Show(roots.ToArray());
	}

	/// <summary>
	/// The manager on its own root object, kept across scene loads.
	/// </summary>
	static GameObject Manager<T>(System.Action<T> setup) where T : CasualUtilities.Singleton
	{
		GameObject go = SceneTools.Root(typeof(T).Name);
		T manager = go.AddComponent<T>();
		manager.m_dontDestroyOnLoad = true;
		if (setup != null)
			setup(manager);
		return go;
	}

	static AudioClip Clip(string name)
	{
		return AudioClip.Create(name, 44100, 1, 44100, false);
	}
}
