/*
 * Plays clips through the AudioSource on its own object, reached through the static Instance that
 * Awake sets.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
	public static SoundPlayer Instance;

	private AudioSource m_AudioSource;

	private void Awake()
	{
		Instance = this;
		m_AudioSource = GetComponent<AudioSource>();
	}

	public void Play(AudioClip clip)
	{
		m_AudioSource.PlayOneShot(clip);
	}
}
