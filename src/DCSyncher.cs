/*
 * Applies the stored music and sound-effect settings to SoundManager once at Start, muting
 * whatever is disabled.
 */
using UnityEngine;
using TELVOVIO.Engine;
using CasualUtilities;

public class DCSyncher : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Does nothing if either singleton is missing.
		if(GlobalGameSettingsManager.Instance!=null && SoundManager.Instance!=null)
		{
			SoundManager.Instance.MusicMuted = !GlobalGameSettingsManager.Instance.m_enableMusic;
			SoundManager.Instance.SoundsOnlyMuted = !GlobalGameSettingsManager.Instance.m_enableSoundEffects;
		}
	}
}
