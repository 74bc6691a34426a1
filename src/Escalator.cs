/*
 * Builds an escalator from copies of StepPrefab laid along the polyline of Spline points, spaced
 * StepSize.magnitude apart. For each step it records which segment the step is on and how far
 * along it is. Each physics step moves every step forward by Speed per second and carries any
 * overshoot into the next segment. After the last segment a step jumps back to the first point.
 */
using UnityEngine;
using System.Collections.Generic;

public class Escalator : MonoBehaviour {
	public GameObject StepPrefab;
	public Vector3 StepSize;
	private int numSteps;
	public List<Transform> Spline;
	private List<Vector3> SplinePos;

	private float stepDist;

	public float Speed = 1;

	private List<GameObject> steps;

	private Dictionary<GameObject,StepData> stepMap = new Dictionary<GameObject,StepData>();
	private float moveTime;

	private class StepData {
		public float Move;
		public int Index;
	}

	// Use this for initialization
	void Start () {

		SplinePos = new List<Vector3>();
		foreach (Transform t in Spline) {
			SplinePos.Add(t.localPosition);
		}

		stepDist = StepSize.magnitude;
		steps = new List<GameObject>();

		float moveAmount = 0;
		for (int i = 0; i < (SplinePos.Count-1); i++) {
			Vector3 p0 = SplinePos[i];
			Vector3 p1 = SplinePos[i+1];
			Vector3 dir = p1-p0;

			float distance = dir.magnitude;
			dir.Normalize();
			while (moveAmount<distance) {

				GameObject newStep = GameObject.Instantiate(StepPrefab) as GameObject;
				newStep.transform.parent = transform;
				newStep.transform.localRotation = Quaternion.Euler(0,0,0);
				steps.Add(newStep);
				newStep.transform.localPosition = p0+dir*moveAmount;
				StepData stepData = new StepData();
				stepData.Index = i;
				stepData.Move = moveAmount;
				stepMap[newStep] = stepData;
				moveAmount += stepDist;
			}

			// Overshoot past this segment's end carries into the next one, so spacing stays even
			// around corners; e.g. a length of 2.5 with spacing 1 puts steps at 0, 1 and 2, and
			// the next segment starts at 0.5.
			moveAmount -= distance;
		}
		moveTime = 0;
		Destroy(StepPrefab);
	}

	void FixedUpdate() {
		moveTime += Time.deltaTime*Speed;
		float d = Time.deltaTime*Speed;
		for (int i = 0; i < steps.Count; i++) {
			GameObject step = steps[i];
			StepData data = stepMap[step];

			Vector3 nextPath = SplinePos[(data.Index+1)%SplinePos.Count] - SplinePos[data.Index%SplinePos.Count];
			float nextMagn = nextPath.magnitude;
			nextPath.Normalize();
			Vector3 localPos = SplinePos[data.Index%SplinePos.Count]+nextPath*data.Move;

			// MovePosition takes world space, so the local spline position goes through
			// TransformPoint.
			step.rigidbody.MovePosition(transform.TransformPoint(localPos));

			data.Move += d;
			if (data.Move > nextMagn) {
				data.Move -= nextMagn;
				data.Index++;
				// Index only covers segment starts 0 to Count-2, so reaching the last point
				// restarts the step on the first segment.
				if(data.Index == SplinePos.Count-1) {
					data.Index = 0;
				}
			}
		}
	}
}
