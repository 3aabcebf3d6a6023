/*
 * Exercises SoundManager and SoundsCollection through a shared fixture. Manager builds one
 * GameObject with two effect channels, a looping background clip and three named collections, then
 * steps the host once so the manager starts up. Each test then drives Play, Stop, GetAudioSource
 * and the mute properties, and checks the resulting AudioSources. The assertions rely on the
 * component order: index 0 is the music source and the later indices are the effect channels.
 */
using System.Collections.Generic;
using System.Linq;
using CasualUtilities;
using UnityEngine;
using Xunit;

public class SoundTests
{
	public SoundTests() { Host.Reset(); }

	/// <summary>
	/// One second of mono audio at 44100 Hz; later assertions compare the clip's name.
	/// </summary>
	static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }

	static SoundsCollection Collection(GameObject parent, string name, float volume, params AudioClip[] clips)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		SoundsCollection c = go.AddComponent<SoundsCollection>();
		c.m_volume = volume;
		c.m_sounds = clips.ToList();
		return c;
	}

	/// <summary>A started manager with 2 channels, master 0.8, music "loop" and collections Jump, Hit, Coin.</summary>
	static SoundManager Manager()
	{
		GameObject go = new GameObject("Sounds");
		SoundManager sm = go.AddComponent<SoundManager>();
		sm.m_masterVolume = 0.8f;
		sm.m_channelsCount = 2;
		sm.m_backgroundLoop = Clip("loop");
		sm.m_initSoundsCollectionsList = new List<SoundsCollection>
		{
			Collection(go, "Jump", 0.5f, Clip("jump")), Collection(go, "Hit", 1f, Clip("hit")), Collection(go, "Coin", 1f, Clip("coin")),
		};
		// Tests read the manager's AudioSources right after this step, so start-up must have run
		// by then.
		Host.Step();
		return sm;
	}

	[Fact]
	public void MusicLoopsAndAnEffectPlaysOnAChannelUntilStopped()
	{
		SoundManager sm = Manager();
		AudioSource[] sources = sm.GetComponents<AudioSource>();
		// One music source plus the two channels set by m_channelsCount.
		Assert.Equal(3, sources.Length);
		Assert.True(sources[0].isPlaying);
		Assert.True(sources[0].loop);
		Assert.Equal("loop", sources[0].clip.name);
		Assert.Equal(0.8f, sources[0].volume);

		sm.Play("Jump");
		AudioSource jump = sm.GetAudioSource("Jump");
		// The first effect lands on the last channel and takes the collection's own 0.5 volume,
		// not the master 0.8.
		Assert.Same(sources[2], jump);
		Assert.Equal("jump", jump.clip.name);
		Assert.True(jump.isPlaying);
		Assert.Equal(0.5f, jump.volume);

		// A second Play of the same name takes the other free channel, and Stop silences both
		// copies.
		sm.Play("Jump");
		Assert.True(sources[1].isPlaying);
		sm.Stop("Jump");
		Assert.False(jump.isPlaying || sources[1].isPlaying);
	}

	[Fact]
	public void WhenEveryChannelIsBusyTheLastOneIsCutOff()
	{
		SoundManager sm = Manager();
		AudioSource[] sources = sm.GetComponents<AudioSource>();
		sm.Play("Jump");
		sm.Play("Hit");
		Assert.Same(sources[1], sm.GetAudioSource("Hit"));
		sm.Play("Coin");
		// With Jump on sources[2] and Hit on sources[1], Coin replaces the most recently filled
		// channel. Hit then maps to no source, while Jump keeps its channel.
		Assert.Same(sources[2], sm.GetAudioSource("Jump"));
		Assert.Same(sources[1], sm.GetAudioSource("Coin"));
		Assert.Null(sm.GetAudioSource("Hit"));
		Assert.Equal("coin", sources[1].clip.name);
	}

	[Fact]
	public void AnUnknownNamePlaysNothingAndGetAudioSourceThrows()
	{
		SoundManager sm = Manager();
		AudioSource[] sources = sm.GetComponents<AudioSource>();
		sm.Play("Jump");
		sm.Stop("Jump");
		// Unknown names leave the freed channels idle, but GetAudioSource throws for them instead
		// of returning null.
		sm.Play("Nope");
		Assert.False(sources[1].isPlaying);
		sm.Play("Nope");
		Assert.False(sources[2].isPlaying);
		Assert.Throws<KeyNotFoundException>(() => sm.GetAudioSource("Nope"));
	}

	[Fact]
	public void MutingMusicAndSoundsSeparately()
	{
		SoundManager sm = Manager();
		AudioSource[] sources = sm.GetComponents<AudioSource>();
		sm.MusicMuted = true;
		Assert.True(sources[0].mute);
		Assert.False(sources[1].mute);
		// AllSoundsMuted reads true only once both music and sounds are muted, and setting it
		// false unmutes every source.
		Assert.False(sm.AllSoundsMuted);
		sm.SoundsOnlyMuted = true;
		Assert.True(sources[1].mute && sources[2].mute);
		Assert.True(sm.AllSoundsMuted);
		sm.AllSoundsMuted = false;
		Assert.False(sources[0].mute || sources[1].mute || sources[2].mute);
	}

	[Fact]
	public void RandomClipExcludingTheCurrentOneNeverRepeats()
	{
		GameObject go = new GameObject("Steps");
		SoundsCollection c = Collection(go, "Steps", 1f, Clip("a"), Clip("b"));
		// With only two clips, excluding the current one forces strict alternation whatever the
		// seed.
		Random.InitState(3);
		AudioClip last = c.RandomClip(true);
		for (int i = 0; i < 20; i++)
		{
			AudioClip next = c.RandomClip(true);
			Assert.NotSame(last, next);
			last = next;
		}
		// With one clip left, that clip is still returned; an empty list yields null.
		c.m_sounds.RemoveAt(1);
		Assert.Equal("a", c.RandomClip(true).name);
		c.m_sounds.Clear();
		Assert.Null(c.RandomClip());
	}

	[Theory]
	[InlineData(false, 0.7f)]
	[InlineData(true, 1.25f)]
	public void PlayUsesTheCollectionsPitch(bool randomPitch, float expected)
	{
		SoundManager sm = Manager();
		SoundsCollection jump = sm.m_initSoundsCollectionsList[0];
		jump.m_pitch = 0.7f;
		jump.m_randomPitch = randomPitch;
		// Equal min and max make the random pitch deterministic. Play therefore shows 0.7 from
		// m_pitch when random pitch is off, and 1.25 when it is on.
		jump.m_minPitch = jump.m_maxPitch = 1.25f;
		sm.Play("Jump");
		Assert.Equal(expected, sm.GetAudioSource("Jump").pitch);
	}
}
