/*
 * Plays one-shot sounds: button clicks on their own source, other clips on the effectSource
 * channel given by index.
 */
using UnityEngine;

public class SoundManager : MonoBehaviourSingleton<SoundManager>
{
	[SerializeField] AudioSource buttonSource = null;
	[SerializeField] AudioClip clipButtonClick = null;
	[SerializeField] AudioSource[] effectSource = null;

	public void PlayButtonClick()
	{
		buttonSource.PlayOneShot(clipButtonClick);
	}

	public void PlayEffectSound(AudioClip clip, int channel = 0)
	{
		effectSource[channel].PlayOneShot(clip);
	}
}
