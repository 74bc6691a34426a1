// The example host's side of the engine: starts the game, runs frames and turns commands into input.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Host
{
	public const float FrameTime = 1f / 60f;

	/// <summary>Starts the game as a phone would, with its saved state in the given file, and runs the first frame of "Menu".</summary>
	public static void Start(string prefsFile)
	{
		Engine.Reset();
		PlayerPrefs.FilePath = prefsFile;
		Application.platform = RuntimePlatform.Android;
		Scenes.Register();
		Application.LoadLevel("Menu");
		Engine.Frame(FrameTime);
		Scenes.RegisterLevels();
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.QuitRequested; i++) {
			Engine.Frame(FrameTime);
		}
	}

	/// <summary>Presses and releases the active button that shows the text; false when there is none.</summary>
	public static bool Click(string text)
	{
		foreach (TextMesh mesh in Engine.ActiveComponents<TextMesh>()) {
			if (mesh.text != text) {
				continue;
			}
			for (Transform t = mesh.transform; t != null; t = t.parent) {
				if (t.GetComponent<Collider>() != null) {
					t.gameObject.SendMessage("OnMouseDown");
					t.gameObject.SendMessage("OnMouseUpAsButton");
					Frames(1);
					return true;
				}
			}
		}
		return false;
	}

	public static void Key(KeyCode key)
	{
		Input.PressKey(key);
		Frames(1);
	}

	/// <summary>Holds a touch on the "left", "right" or "both" halves of the screen, moving up by dy of the screen's height a frame.</summary>
	public static void Push(string side, float dy, int frames)
	{
		List<float> xs = new List<float>();
		if (side != "right") {
			xs.Add(Screen.width * 0.25f);
		}
		if (side != "left") {
			xs.Add(Screen.width * 0.75f);
		}
		for (int f = 0; f < frames; f++) {
			Touch[] touches = new Touch[xs.Count];
			for (int i = 0; i < xs.Count; i++) {
				touches[i] = new Touch {
					fingerId = i,
					position = new Vector2(xs[i], Screen.height * (0.2f + dy * f)),
					deltaPosition = new Vector2(0, f == 0 ? 0 : dy * Screen.height),
					phase = f == 0 ? TouchPhase.Began : (dy == 0 ? TouchPhase.Stationary : TouchPhase.Moved)
				};
			}
			Input.touches = touches;
			Frames(1);
		}
		Input.touches = new Touch[0];
	}

	/// <summary>Makes the player enter the trigger of the named object, as a physics engine would report it.</summary>
	public static bool Enter(string name)
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		foreach (Transform t in Engine.ActiveComponents<Transform>()) {
			if (t.name == name && player != null) {
				t.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
				Frames(1);
				return true;
			}
		}
		return false;
	}

	/// <summary>The text of every active TextMesh, in the order of the scene.</summary>
	public static List<string> Texts()
	{
		List<string> texts = new List<string>();
		foreach (TextMesh mesh in Engine.ActiveComponents<TextMesh>()) {
			texts.Add(mesh.text);
		}
		return texts;
	}
}
