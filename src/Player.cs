/*
 * Player body. It registers itself in Dependencies and sets the center of mass from a marker. It
 * caps angular velocity at 5 and linear speed at MaxVelocity. While input is enabled, it counts
 * how long the chair has been tipped; after two seconds it shows the flip prompt and tells the
 * Clumsy achievement if one exists. The prompt is hidden once the chair is upright. FlipPlayer and
 * reSpawnAt move the body and zero its velocities.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
public class Player : MonoBehaviour {
	public enum Wheels {
		Left,
		Right,
		Both,
		None
	}

	public PlayerWheel wheelLeft;
	public PlayerWheel wheelRight;
	public Transform centerOfMass;
	public float MaxVelocity = 10;

	private float upsideDownCount = 0;
	private Rigidbody body;
	private bool wasUpsideDown = false;

	private InputHandler inputHandler;

	void Awake() {
		Dependencies.Set<Player>(this);
	}

	// Use this for initialization
	void Start () {
		body = rigidbody;
		body.centerOfMass = centerOfMass.localPosition;
		body.maxAngularVelocity = 5;
		inputHandler = Dependencies.Get<InputHandler>();
		// The center of mass is applied again at the end of the first frame.
		StartCoroutine(DelayedCenterOfMass(centerOfMass.localPosition));
	}

	IEnumerator DelayedCenterOfMass(Vector3 pos) {
		yield return new WaitForEndOfFrame();
		body.centerOfMass = pos;
	}
	
	// Update is called once per frame
	void Update () {
		if (inputHandler.InputEnabled) {
			float up = transform.up.y;
			// up.y below 0.3 means tilted more than about 73 degrees from upright.
			if (up < 0.3f) {
				// probably toppled
				upsideDownCount += Time.deltaTime;
				if (upsideDownCount > 2) {
					// Resetting the count makes the prompt and achievement fire again every two
					// seconds while the chair stays tipped.
					upsideDownCount = 0;
					wasUpsideDown = true;
					Dependencies.Get<HUD>().ShowFlipPlayer(true);
					if(Dependencies.Get<Achievements.Clumsy>()!=null) {
						Dependencies.Get<Achievements.Clumsy>().OnTipOver(this);
					}
				}
			} else {
				upsideDownCount = 0;
				if (wasUpsideDown) {
					Dependencies.Get<HUD>().ShowFlipPlayer(false);
				}
				wasUpsideDown = false;
			}
		}
	}

	void FixedUpdate() {
		// Comparing squares avoids a square root; with MaxVelocity 10 the limit is 100, and
		// clamping keeps the direction.
		if (body.velocity.sqrMagnitude > MaxVelocity*MaxVelocity) {
			Debug.Log("MaxVelocity reached  " + body.velocity);
			body.velocity = body.velocity.normalized*MaxVelocity;
		}
	}

	public Vector3 Velocity {
		get{ return body.velocity; }
	}

	public void FlipPlayer() {
		// flip on ground
		transform.position+=Vector3.up;
		// Lifted one unit, then turned to face world +Z with world up, which sets it upright.
		transform.LookAt(transform.position+new Vector3(0,0,1),Vector3.up);
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.velocity = Vector3.zero;
	}
	
	public void reSpawnAt(Transform target) {
		transform.position = target.position;
		transform.rotation = target.rotation;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.velocity = Vector3.zero;
	}

}
