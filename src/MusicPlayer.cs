/*
 * Checks MusicEnabled every frame and starts or stops the source to match, so turning music back
 * on plays the clip again from its start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour
{
	AudioSource music;

	// Use this for initialization
	void Start ()
	{
		music = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (AudioSettings.MusicEnabled)
		{
			if (!music.isPlaying)
				music.Play();
		}
		else
		{
			if (music.isPlaying)
				music.Stop();
		}
	}
}
