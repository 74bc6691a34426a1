/*
 * Sends error reports as an HTTP POST to a fixed logging endpoint. Each body lists device model,
 * graphics memory, fill rate and the message. Sending stops after maxNumOfLogs reports per
 * component.
 */
using UnityEngine;
using System.Collections.Generic;

public class RemoteLogging : MonoBehaviour {

	public int maxNumOfLogs = 5;
	private int numLogsSent;

	// Use this for initialization
	void Start () {
		numLogsSent = 0;
	}
	

	public WWW LogRemotely(string message)
	{
		// Once the limit is reached this returns null instead of a request, so callers must check
		// for it.
		if (numLogsSent >= maxNumOfLogs) return null;
		var url = "http://logs.example/http/log.php?type=error&productID=extreme_wheelchairing";
		var dict = new Dictionary<string, string>();
		dict["deviceModel"] = SystemInfo.deviceModel;
		dict["graphicsMemorySize"] = string.Empty + SystemInfo.graphicsMemorySize;
		dict["graphicsPixelFillrate"] = string.Empty + SystemInfo.graphicsPixelFillrate;
		dict["message"] = message;
		
		var formattedMessage = string.Empty;
		// The body is one "key=value" line per entry.
		foreach(var entry in dict)
			formattedMessage += entry.Key + "=" + entry.Value + "\n";
		
		var www = new WWW(url, GetBytes(formattedMessage));
		numLogsSent++;
		
		return www;
	}
	
	private byte[] GetBytes(string str)
	{
		// Copies the string's raw UTF-16 code units, two bytes per char, so "ab" becomes four
		// bytes.
		byte[] bytes = new byte[str.Length * sizeof(char)];
		System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
		return bytes;
	}
	
	/// <summary>
	/// Only prints a note; the response bytes are not read.
	/// </summary>
	public void HandleRemoteResponse(byte[] result)
	{
		print("Logger.HandleNetworkGet() logged remotely");
	}
}
