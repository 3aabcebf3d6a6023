/*
 * Holds a named set of clips and playback settings for SoundManager. It picks a clip at random,
 * optionally avoiding the one picked last, and updates the pitch on each pick.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CasualUtilities {    
    [ExecuteInEditMode]
    public class SoundsCollection : MonoBehaviour {
        [Range(0,255)]
        public int             m_priority = 128;
        [Range(0f,1f)]
        public float           m_volume = 1f;
        [HideInInspector]
        public float           m_minPitch = 1f;
        [HideInInspector]
        public float           m_maxPitch = 1f;
        [HideInInspector]
        public float           m_pitch = 1f;
        [HideInInspector]
        public float           m_actualPitch = 1f;
        public bool            m_loop = false;
        public bool            m_bypassEffects = false;
        public bool            m_bypassListenerEffects = false;
        public bool            m_bypassReverbZones = false;
        public bool            m_randomPitch = false;
        [HideInInspector]
        public float           m_pan2D = 0f;

        /// <summary>
        /// Stays -1 until the first pick, so nothing is excluded on a first call.
        /// </summary>
        private int            m_currentIndex = -1;
        public List<AudioClip> m_sounds;
        
        [HideInInspector]
        public string CollectionName { get { return this.gameObject.name; } }

        public void UpdatePitch()
        {
            m_actualPitch = m_randomPitch ? GetRandomPitch() : m_pitch;
        }
        
        public AudioClip RandomClip(bool p_excludeCurrentOne = false)
        {
            // Exclusion needs two or more clips; with a single clip, excluding it would make the
            // loop below never end.
            int exclude = (p_excludeCurrentOne && m_sounds.Count >= 2) ? m_currentIndex : -1;
            int index;
            do
            {
                // The int overload excludes the upper bound: with 3 clips the index is 0, 1 or 2.
                // If the current index 1 is excluded, it rerolls until it gets 0 or 2.
                index = Random.Range(0, m_sounds.Count);
            } while (index == exclude);  
            m_currentIndex = index;
            UpdatePitch();
            // With an empty list the range yields 0, so this check returns null instead of
            // indexing.
            return (index < m_sounds.Count) ? m_sounds[index] : null;
        }

        public float GetRandomPitch()
        {
        	// The float overload includes both bounds; min 0.9 and max 1.1 give a pitch anywhere
        	// between them.
        	return Random.Range(m_minPitch, m_maxPitch);
        }
    }
}
