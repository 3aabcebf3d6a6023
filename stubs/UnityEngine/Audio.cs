// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip (silent; playing lasts the clip's length).
namespace UnityEngine
{
	/// <summary>Silent clip: a name and a length (1 s for placeholders).</summary>
	public sealed class AudioClip : Object
	{
		public float length { get; private set; } = 1f;
		public int samples { get; private set; } = 44100;
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>isPlaying stays true for the clip's length (times pitch) of unscaled time after Play, or until Stop.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float pan;
		public bool bypassEffects;
		public bool bypassListenerEffects;
		public bool bypassReverbZones;
		public int priority = 128;

		[System.NonSerialized] bool m_playing;
		[System.NonSerialized] bool m_paused;
		[System.NonSerialized] float m_time;
		[System.NonSerialized] float m_oneShotLeft;

		public bool isPlaying { get { return (m_playing && !m_paused) || m_oneShotLeft > 0f; } }
		public float time { get { return m_time; } set { m_time = value; } }

		public void Play()
		{
			if (clip == null || !isActiveAndEnabled) return;
			m_playing = true;
			m_paused = false;
			m_time = 0f;
		}
		public void Stop() { m_playing = false; m_paused = false; m_time = 0f; m_oneShotLeft = 0f; }
		public void Pause() { m_paused = true; }
		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot != null && isActiveAndEnabled) m_oneShotLeft = Mathf.Max(m_oneShotLeft, oneShot.length / Mathf.Max(Mathf.Abs(pitch), 0.01f));
		}

		internal override void EngineEnable() { if (playOnAwake) Play(); }
		internal override void EngineDisable() { m_playing = false; m_oneShotLeft = 0f; }
		internal override void EngineFrame()
		{
			float dt = Time.unscaledDeltaTime;
			if (m_oneShotLeft > 0f) m_oneShotLeft = Mathf.Max(0f, m_oneShotLeft - dt);
			if (!m_playing || m_paused || clip == null) return;
			m_time += dt * Mathf.Abs(pitch);
			if (m_time >= clip.length)
			{
				if (loop && clip.length > 0f) m_time %= clip.length;
				else { m_playing = false; m_time = 0f; }
			}
		}
	}
}
