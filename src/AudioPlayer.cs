/*
 * Registers in Dependencies and plays one-shot sound effects by ID, using the clip and volume of
 * the first matching SfxDatas entry. Nothing plays when SfxEnabled is off, when no entry matches,
 * or for Woosh.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour
{
	public enum ID
	{
		Button = 0,
		Woosh,
		LevelComplete,
		Achievement
	}

	[System.Serializable]
	public class SfxData
	{
		public ID Id;
		public AudioClip Clip;
		public float Volume = 1.0f;
	}
	
	public List<SfxData> SfxDatas;
	
	AudioSource source;

	public void Awake()
	{
		Dependencies.Set<AudioPlayer>(this);
		source = GetComponent<AudioSource>();
	}
	
	public void Play(ID id)
	{
		if (id == ID.Woosh)
		{
			return;
		}

		for (int i = 0; i < SfxDatas.Count; i++)
		{
			SfxData data = SfxDatas[i];

			if (data.Id == id)
			{
				// PlayOneShot lets several effects overlap on the one source.
				Play(data.Clip, data.Volume);
				Debug.Log("Played " + id);
				return;
			}
		}
	}

	private void Play(AudioClip audio, float volume)
	{
		if (!AudioSettings.SfxEnabled)
			return;

		source.PlayOneShot(audio, volume);
	}
}
