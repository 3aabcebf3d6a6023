/*
 * Plays background music on one looping AudioSource and short sounds on a fixed pool of channel
 * AudioSources, all added to this object in Start. Sounds are requested by the name of a
 * SoundsCollection, which supplies the clip and the channel settings. m_collectionFromSource
 * remembers which collection last used each channel, so settings refreshes, GetAudioSource and
 * Stop can find it. Play rotates through the channels looking for an idle one, and master volume
 * caps every source's volume.
 */
using TELVOVIO.Engine;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CasualUtilities
{
	public class SoundManager : Singleton<SoundManager>
	{
		[Range(0f, 1f)] [Space(5)]
		public float               m_masterVolume;
		
		[Space(5)]
		public bool                m_muteBackgroundMusic;
		public bool                m_muteSoundsOnly;
		
		/// <summary>
		/// Created in Start and kept out of the channel pool, so the sounds-only mute flag never
		/// reaches it.
		/// </summary>
		private AudioSource 	   m_loopSource;
		[Space(5)]
		public AudioClip           m_backgroundLoop;
		[Range(0,255)] 
		public int                 m_backgroundLoopPriority = 128;
		[Range(0,1)]
		public float               m_backgroundLoopVolume = 1f;
		[Range(0,3)]
		public float               m_backgroundLoopPitch = 1f;
		public bool                m_backgroundLoopBypassEffects = false;
		public bool                m_backgroundLoopBypassListenerEffects = false;
		public bool                m_backgroundLoopBypassReverbZones = false;
		[Range(-1f,1f)]
		public float               m_backgroundLoopPan2D;
		
		[Space(5)]
		[Range(2, 32)]
		public int                 m_channelsCount;
		public List<SoundsCollection> m_initSoundsCollectionsList;
		
		
		private AudioSource[]        m_audioSources;
		/// <summary>
		/// Index of the channel last handed out by Play; IncrementSourcesPtr wraps it, so with 4
		/// channels it goes 3 to 0.
		/// </summary>
		private int                  m_audioSourcesPtr = 0;
		
	    private Dictionary<AudioSource, SoundsCollection> m_collectionFromSource;
        private Dictionary<string, SoundsCollection> m_soundsCollections;

        public bool MusicMuted
	    {   
	        get { return m_muteBackgroundMusic; }
            // Writes through only on a change, and only once the loop source exists; before Start
            // the flag is stored and later applied by UpdateSourcesSettings.
            set
            {
	            if (m_muteBackgroundMusic != value)
	            {
	                m_muteBackgroundMusic = value;
	                if (m_loopSource != null)
	                {
                        m_loopSource.mute = MusicMuted;
	                }
	            }
	        }
	    }

        public bool SoundsOnlyMuted
        {
            get { return m_muteSoundsOnly; }
            set
            {
                if (m_muteSoundsOnly != value)
                {  
                    m_muteSoundsOnly = value;
                    foreach (var audioSource in m_audioSources)
                    {
                        audioSource.mute = SoundsOnlyMuted;
                    }
                }
            }
        }

        public bool AllSoundsMuted
        {
            // True only when both flags are set; muting the music alone reads as false.
            get { return m_muteSoundsOnly && m_muteBackgroundMusic; }
            set
            {
                MusicMuted = value;
                SoundsOnlyMuted = value;
            }
        }
        
		private void IncrementSourcesPtr()
		{    
			if (m_audioSources == null || m_audioSources.Length <= 0)
				return;
			
			m_audioSourcesPtr = (m_audioSourcesPtr + 1) % m_audioSources.Length;
		}
		
		// Use this for initialization
		private void Start ()
		{
		    // Clears any AudioSources already on the object, so the loop source and the channel
		    // pool are the only ones.
		    RemoveAllAudioSources();
			m_loopSource = gameObject.AddComponent<AudioSource>();
			m_loopSource.clip = m_backgroundLoop;
			m_loopSource.playOnAwake = true;
			m_loopSource.loop = true;
			if (Application.isPlaying)
				m_loopSource.Play();

			m_audioSources = new AudioSource[m_channelsCount];

			for (int i = 0; i < m_channelsCount; i++)
			{
				AudioSource src = gameObject.AddComponent<AudioSource> ();
				src.clip = null;
				src.playOnAwake = false;

				m_audioSources[i] = src;
			}
			m_audioSourcesPtr = 0;

			m_soundsCollections = new Dictionary<string, SoundsCollection>();
			foreach (var soundsCollection in m_initSoundsCollectionsList)
			{
                // Keys are GameObject names taken through CollectionName; two collections with the
                // same name make Add throw.
                m_soundsCollections.Add(soundsCollection.CollectionName, soundsCollection);
            }

			m_collectionFromSource = new Dictionary<AudioSource, SoundsCollection>();
			foreach (var audioSource in m_audioSources)
			{
				// Every channel gets a null entry so that later lookups by source find a key; null
				// means no collection has used the channel yet.
				m_collectionFromSource[audioSource] = null;
			}

			// Applies master volume and the mute flags to the loop source; channels whose
			// collection is still null are left as created.
			UpdateSourcesSettings();
		}

        private void UpdateSourceSettings(AudioSource src)
        {
            if (m_collectionFromSource == null)
            {
                return;
            }
            
            // A channel that has never played keeps its current settings; once a collection is
            // bound, that collection's values replace them.
            var soundsCollection = m_collectionFromSource[src];
            if (soundsCollection != null)
            {
                src.mute = SoundsOnlyMuted;
                // Master volume is a cap, not a multiplier: master 0.5 with collection 0.8 gives
                // 0.5, and master 1 with collection 0.3 gives 0.3.
                src.volume = Math.Min(m_masterVolume, soundsCollection.m_volume);
                src.pitch = soundsCollection.m_actualPitch;
                src.pan = soundsCollection.m_pan2D;
                src.bypassEffects = soundsCollection.m_bypassEffects;
                src.bypassListenerEffects = soundsCollection.m_bypassListenerEffects;
                src.bypassReverbZones = soundsCollection.m_bypassReverbZones;
                src.priority = soundsCollection.m_priority;
                src.loop = soundsCollection.m_loop;
            }
        }

        public void UpdateSourcesSettings()
        {
            foreach (var source in m_audioSources)
	        {
	            UpdateSourceSettings(source);
	        }

            if (m_loopSource != null)
            {
                m_loopSource.mute = MusicMuted;
                m_loopSource.volume = Math.Min(m_masterVolume, m_backgroundLoopVolume);
                m_loopSource.pitch = m_backgroundLoopPitch;
                m_loopSource.pan = m_backgroundLoopPan2D;
                m_loopSource.bypassEffects = m_backgroundLoopBypassEffects;
                m_loopSource.bypassListenerEffects = m_backgroundLoopBypassListenerEffects;
                m_loopSource.bypassReverbZones = m_backgroundLoopBypassReverbZones;
                m_loopSource.priority = m_backgroundLoopPriority;
            }
        }

        /// <summary>
        /// Returns the first channel whose last collection is the named one, whether or not it is
        /// still playing.
        /// </summary>
        public AudioSource GetAudioSource(string p_soundTypeName)
        {
            foreach (var audioSource in m_audioSources)
            {
                if (m_collectionFromSource[audioSource] == m_soundsCollections[p_soundTypeName])
                {
                    return audioSource;
                }
            }
            
            return null;
        }
		
		public void Play(string p_soundTypeName, bool p_excludeCurrentClipFromChoices = false)
		{
			int currentOffset = m_audioSourcesPtr;
			// Advances at least once, then skips busy channels until one is idle or the scan is
			// back where it started. With 3 channels, the pointer at 0 and channel 1 busy, it
			// stops at 2. If all channels are busy it ends at 0, and that channel is restarted
			// with the new clip.
			do
			{
				IncrementSourcesPtr();
			} while (m_audioSources[m_audioSourcesPtr].isPlaying && currentOffset != m_audioSourcesPtr);

			// An unknown name plays nothing.
			try
			{
				m_collectionFromSource[m_audioSources[m_audioSourcesPtr]] = m_soundsCollections[p_soundTypeName];
				// RandomClip also refreshes the collection's pitch, which UpdateSourceSettings
				// then copies to the channel before Play.
				m_audioSources[m_audioSourcesPtr].clip = m_soundsCollections[p_soundTypeName].RandomClip(p_excludeCurrentClipFromChoices);
			} catch (KeyNotFoundException ) { return; }
            UpdateSourceSettings(m_audioSources[m_audioSourcesPtr]);
			m_audioSources[m_audioSourcesPtr].Play();
		}

		/// <summary>
		/// Stops every channel whose last collection is this one.
		/// </summary>
		public void Stop(string p_soundTypeName)
		{
            foreach (var source in m_audioSources)
		    {
                if (m_collectionFromSource[source] == m_soundsCollections[p_soundTypeName])
                {
                    source.Stop();
                }
		    }
		}
		
		public void RemoveAllAudioSources()
		{
		    // DestroyImmediate removes the components at once, so the AddComponent calls in Start
		    // run on an object with no AudioSource left.
		    AudioSource[] srcArray = GetComponents<AudioSource>();
		    foreach (var src in srcArray)
		    {
                DestroyImmediate(src);
		    }
		}
    }
}
