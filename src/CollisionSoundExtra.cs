/*
 * On an impact faster than MagnitudeThreshold, it chooses an up, side or down sound by where the
 * contacts lie relative to the object's up axis. The volume can be scaled by impact speed.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
public class CollisionSoundExtra : MonoBehaviour 
{
	public List<AudioSource> audioSourceDown;
	public AudioSource audioSourceSide;
	public AudioSource audioSourceUp;
	
	public float MagnitudeThreshold = 2;
	public bool ScaleVolume = true;
	public float MagnitudeMax = 4.0f;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnCollisionEnter (Collision collision) 
	{
		if (!AudioSettings.SfxEnabled)
			return;

		if (collision.relativeVelocity.magnitude > MagnitudeThreshold)
		{
			if (collision.contacts.Length == 0)
				return;
			
			// Averages the contact points, then takes the unit direction from the object's centre
			// to that average.
			Vector3 normal = new Vector3();

			for(int i=0; i!= collision.contacts.Length; i++)
			{
				normal += collision.contacts[i].point;
			}

			normal /= collision.contacts.Length;

			normal -= transform.position;
			normal.Normalize();

			// A dot above 0.6 means the contacts are on top, below -0.25 means underneath, and
			// anything else is the side; a dot of exactly 0 plays nothing.
			float dot = Vector3.Dot(normal, transform.up);
			
			if (dot == 0)
				return;
			
			AudioSource play = audioSourceSide;

			if (dot > 0.6f)
			{
				play = audioSourceUp;
			}
			else if (dot < -0.25f)
			{
				play = audioSourceDown[Random.Range(0, audioSourceDown.Count)];
			}
			
			if (ScaleVolume)
			{
				float magnitude = collision.relativeVelocity.magnitude;

				// Maps speed from the threshold up to MagnitudeMax onto a volume from 0 to 1; with
				// threshold 2 and max 4, a speed of 3 gives 0.5.
				play.volume = Mathf.Clamp01( (magnitude-MagnitudeThreshold)/(MagnitudeMax-MagnitudeThreshold) );
			}
			
			play.Play();
		}
	}
}
