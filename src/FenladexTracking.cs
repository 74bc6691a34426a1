/*
 * Sends a tracking GET request built from the app ID, runtime platform and event id. It waits for
 * the request in a coroutine, logs either the response text or the error, and then disposes the
 * request.
 */
using System.Collections;
using UnityEngine;


public class FenladexTracking : MonoBehaviour {
	public void track(string id, string appID) {
		string url = "http://tracking.example/http/tracking.php?id=" + appID + "_" + Application.platform  + "_" + id;

		WWW www = new WWW(url);
		StartCoroutine(WaitForRequest(www));
	}

	private IEnumerator WaitForRequest(WWW www) {
		yield return www;
		if (www.error == null) {
			Debug.Log("WWW result: " + www.text);
		} else {
			Debug.Log("WWW Error: "+ www.error);
		}    
		www.Dispose();
	} 
}
