/*
 * Start runs as a coroutine that waits Delay seconds, then plays Id through the registered
 * AudioPlayer.
 */
using UnityEngine;
using System.Collections;

public class PlayAudio : MonoBehaviour {

	public AudioPlayer.ID Id;

	public float Delay = 0.0f;

	public bool PlayOnStart = true;

	IEnumerator Start ()
	{
		if (PlayOnStart)
		{
			if (Delay > 0)
			{
				yield return new WaitForSeconds(Delay);
			}
			
			Dependencies.Get<AudioPlayer>().Play(Id);
		}
	}
}
