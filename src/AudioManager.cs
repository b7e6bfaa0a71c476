/*
 * Plays one-shot clips through the single AudioSource it adds on Awake, and plays nothing unless
 * the saved snd value is 0.
 */
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
	AudioSource source;

	void Awake()
	{
		source = gameObject.AddComponent<AudioSource>();
	}

	public void Play(AudioClip clip)
	{
		Play(clip, 1f);
	}

	public void Play(AudioClip clip, float volume)
	{
		if (Vars.snd == 0)
			source.PlayOneShot(clip, volume);
	}

	public void PlayBounce(AudioClip clip, float volume)
	{
		Play(clip, volume);
	}
}
