using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
    /// <summary>
    /// Plays one of its clips on its audio source, unless sound effects are switched off in the
    /// settings.
    /// </summary>
    public class SoundElement : BaseMonoBehaviour
    {
        public AudioSource m_audioSource;
        public List<AudioClip> m_clips = new List<AudioClip>();

        /// <summary>
        /// A clip picked at random.
        /// </summary>
        public void Play()
        {
            if (m_clips.Count > 0)
                Play(Random.Range(0, m_clips.Count));
        }

        public void Play(int index)
        {
            if (GlobalGameSettingsManager.Instance != null && !GlobalGameSettingsManager.Instance.m_enableSoundEffects)
                return;

            if (m_audioSource == null)
                m_audioSource = GetComponent<AudioSource>();
            if (m_audioSource == null)
                m_audioSource = gameObject.AddComponent<AudioSource>();
            m_audioSource.clip = m_clips[index];
            m_audioSource.Play();
        }

        public int GetClipCount()
        {
            return m_clips.Count;
        }
    }
}
