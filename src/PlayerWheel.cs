/*
 * Drives one wheel through its WheelCollider. SetTargetRPM turns an input delta into a target
 * speed, or into braking for small input; the brake torque grows while braking continues.
 * FixedUpdate applies motor torque proportional to the RPM error with a gain that decays, and
 * returns to idle braking after one second without input. Update spins the wheel model to match
 * the RPM. Every 0.1 s it also lays skidmarks when slip is high and nudges an airborne wheel that
 * is close to a surface.
 */
using UnityEngine;

public class PlayerWheel : MonoBehaviour {
	public Player.Wheels Side;
	public Rigidbody PlayerBody;
	public WheelCollider Wheel;
	public Transform WheelModel;
	public MeshCollider WheelColliderModel;
	public AudioSource SfxSource;
	public Skidmarks skidmarks;
	public float IdleBrakeTorque = 3;
	public float BrakeTorqueIncrease = 0.5f;
	public float BrakeInputThreshold = 0.05f;
	public float MotorTargetRPM = 150;
	public float MotorTargetForce = 0.4f;
	public float MotorTargetForceDampning = 0.95f;
	public float ExistingForceAdd = 0.2f;

	public float skidmarkThreshold = 0.5f;

	private float timeSinceSkidmark;


	private float targetRPM;
	private float targetRPMForce;
	private float timeSinceInput;
	private bool isBraking;

	private int skidmarkID = -1;

	// Use this for initialization
	void Start () {
		Wheel.brakeTorque = IdleBrakeTorque;
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 modelRotation = new Vector3();
		// rpm*360/60 is degrees per second; e.g. 60 rpm turns the model 360 degrees a second, 6
		// degrees per frame at 60 fps.
		modelRotation.x = Wheel.rpm*360/60*Time.deltaTime;
		WheelModel.Rotate(modelRotation);

		timeSinceSkidmark+=Time.deltaTime;
		if (timeSinceSkidmark > 0.1f) {

			HandleSkidmarks();

			HandleGrip();

			timeSinceSkidmark = 0;
		}
		
		timeSinceInput+=Time.deltaTime;
	}


	void HandleGrip() {
		if(Wheel.isGrounded) {
			return;
		}

		Transform wheelTrans = transform;
		// The capsule sits a little below the wheel center and reaches 0.25 each way along its
		// forward.
		Vector3 offset = -wheelTrans.up * Wheel.radius * 0.1f;
		Vector3 capOffset = wheelTrans.forward*0.25f;
		Vector3 capOffsetA = wheelTrans.position+offset+capOffset;
		Vector3 capOffsetB = wheelTrans.position+offset-capOffset;
		Debug.DrawLine(capOffsetA,capOffsetB,Color.cyan,0.1f,false);

		RaycastHit[] hits = Physics.CapsuleCastAll(capOffsetA,capOffsetB,0.13f,-wheelTrans.up,0.5f);

		bool isHit = false;
		foreach (var hit in hits) {

			// Hits on the wheel's own mesh collider do not count.
			if(hit.collider != WheelColliderModel) {
				Debug.DrawLine(hit.point,capOffsetA,Color.red,0.15f);
				Debug.DrawLine(hit.point,capOffsetB,Color.red,0.15f);
				isHit = true;
				break;
			}
		}

		if (isHit) {
			// The push is motor torque scaled by 0.01 and limited to ±0.2 of velocity change; e.g.
			// torque 10 gives 0.1.
			float force = Mathf.Clamp (Wheel.motorTorque*0.01f,-0.2f,0.2f);
			PlayerBody.AddForceAtPosition(wheelTrans.forward*force,wheelTrans.position+offset,ForceMode.VelocityChange);
		}

	}


	void HandleSkidmarks() {
		WheelHit info;
		bool isHit = Wheel.GetGroundHit(out info);
		if (isHit) {
			
			// The ID returned by AddSkidMark is passed back while slipping continues; -1 is passed
			// after a moving platform, a gap or low slip.
			if(info.collider.gameObject.tag == "MovingPlatform") {
				skidmarkID = -1;
				return;
			}
			
			float sS = Mathf.Abs(info.sidewaysSlip);
			float fS = Mathf.Abs(info.forwardSlip);
			if (sS > skidmarkThreshold || fS > skidmarkThreshold) {
				// E.g. threshold 0.5 and slip 1.0 give 1.0/0.5*0.5 = 1.
				float force = Mathf.Max(sS,fS)/skidmarkThreshold * 0.5f;
				skidmarkID = skidmarks.AddSkidMark(info.point,info.normal,force,0.08f,skidmarkID);
			} else {
				skidmarkID = -1;
			}
		} else {
			skidmarkID = -1;
		}
	}

	void FixedUpdate() {

		if (timeSinceInput<1) {
			if(!isBraking) {
				float torque = (targetRPM-Wheel.rpm)*targetRPMForce;
				Wheel.motorTorque = torque;
				// The gain fades each step after input; at 0.95 a gain of 0.4 becomes 0.38, then
				// 0.361.
				targetRPMForce *= MotorTargetForceDampning;
				Debug.DrawRay(transform.position+Vector3.up*0.9f,transform.forward*targetRPM*0.01f,Color.yellow);
			}
		} else {
			Wheel.motorTorque = 0;
			Wheel.brakeTorque = IdleBrakeTorque;
		}
		Debug.DrawRay(transform.position+Vector3.up*1.0f,transform.forward*Wheel.rpm*0.01f,Color.white);
	}


	public void SetTargetRPM(float deltaY) {
		float newTargetRPM = deltaY*MotorTargetRPM;
		// Part of the current rpm is added to the target; e.g. deltaY 0.5, rpm 100 with the
		// defaults gives 75 + 20 = 95.
		newTargetRPM+=rpm*ExistingForceAdd;
		bool wasBraking = isBraking;
		isBraking = Mathf.Abs(deltaY)<BrakeInputThreshold;

		targetRPMForce = MotorTargetForce;
		targetRPM = newTargetRPM;
		timeSinceInput = 0;
		if (isBraking) {
			Wheel.motorTorque = 0;
			// The first braking input doubles the idle brake torque, and each further one adds
			// BrakeTorqueIncrease.
			if(wasBraking) {
				Wheel.brakeTorque += BrakeTorqueIncrease;
			}else {
				Wheel.brakeTorque = IdleBrakeTorque*2;
			}
		} else {
			Wheel.brakeTorque = IdleBrakeTorque;
		}
	}

	public float rpm {
		get { return Wheel.rpm; }
	}

}
