/*
 * Listens to all log output and handles each distinct error or exception. It shows a wrapped,
 * trimmed message in the scene and sends a shortened copy to Google Analytics. onLog filters and
 * formats the text, then Show queues the on-screen message so that one is placed per seven-second
 * window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExceptionInformer : MonoBehaviour {

	public GameObject ErrorPrefab;

	public Transform MessageContainer;

	/// <summary>
	/// Holds the condition plus stack trace of every reported error, so repeats are ignored for
	/// this component's lifetime.
	/// </summary>
	List<string> history = new List<string>();

	/// <summary>
	/// Count of messages currently on screen; Show waits while it is above zero.
	/// </summary>
	int queued = 0;

	void Awake() {
		Application.RegisterLogCallback(onLog);
	}

	void onLog(string condition, string stackTrace, LogType type) {
		// Looked up again on each log until an object tagged HUDCamera is found.
		if (MessageContainer == null) {
			GameObject msgContainer = GameObject.FindGameObjectWithTag("HUDCamera");
			if (msgContainer != null) {
				MessageContainer = msgContainer.transform;
			}
		}

		if (type == LogType.Exception || type == LogType.Error) {
			if (history.Contains(condition + stackTrace))
				return;

			history.Add(condition + stackTrace);

			string conditionFormatted = condition + "\n" + stackTrace;

			if (conditionFormatted.Length > 300) {
				conditionFormatted = conditionFormatted.Substring(0, 300) + "...";
			}

			int lineLength = 60;
			int i = 0;
			while (i < 300) {
				if (i >= conditionFormatted.Length)
					break;
				// Each inserted newline shifts the later text, so breaks fall at 0, 60, 120, 180
				// and 240. This gives a leading newline and lines of 59 characters; a full
				// 303-character message gets five breaks.
				conditionFormatted = conditionFormatted.Insert(i, "\n");
				i += lineLength;
			}

			StartCoroutine(Show(conditionFormatted));

			// Analytics fields are cut to 100 characters plus an ellipsis.
			if (condition.Length > 100) {
				condition = condition.Substring(0, 100) + "...";
			}

			if (stackTrace.Length > 100) {
				stackTrace = stackTrace.Substring(0, 100) + "...";
			}
			GoogleAnalytics.Instance.LogEvent("Exception", condition, stackTrace);
		}

	}

	IEnumerator Show(string conditionFormatted) {

		while (queued > 0) {
			yield return null;
		}

		queued++;

		GameObject msg = (GameObject) GameObject.Instantiate(ErrorPrefab);
		// Parented to the main camera unless a message container is known.
		msg.transform.parent = Camera.main.transform;
		if (MessageContainer != null) {
			msg.transform.parent = MessageContainer;
		}
		msg.transform.localPosition = new Vector3(0f, 0.5f, 0.13f);
		msg.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		msg.transform.localScale *= 0.7f;
		msg.GetComponent<TextMesh>().text = conditionFormatted;

		yield return new WaitForSeconds(7f);

		queued--;
	}
}
