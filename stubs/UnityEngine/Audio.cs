// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip (silent; playing lasts the clip's length).
namespace UnityEngine
{
	/// <summary>Silent clip: a name and a length (1 s for placeholders).</summary>
	public sealed class AudioClip : Object
	{
		public float length { get; private set; } = 1f;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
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
		[System.NonSerialized] float m_time;

		public bool isPlaying { get { return m_playing; } }

		public void Play()
		{
			if (clip == null || !isActiveAndEnabled) return;
			m_playing = true;
			m_time = 0f;
		}
		public void Stop() { m_playing = false; m_time = 0f; }

		internal override void EngineEnable() { if (playOnAwake) Play(); }
		internal override void EngineDisable() { m_playing = false; }
		internal override void EngineFrame()
		{
			float dt = Time.unscaledDeltaTime;
			if (!m_playing || clip == null) return;
			m_time += dt * Mathf.Abs(pitch);
			if (m_time >= clip.length)
			{
				if (loop && clip.length > 0f) m_time %= clip.length;
				else { m_playing = false; m_time = 0f; }
			}
		}
	}
}
