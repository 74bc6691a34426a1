/*
 * Static switches that the sound effect and music players read on every play or frame.
 */
using UnityEngine;

public class AudioSettings
{
	public static bool SfxEnabled = true;
	public static bool MusicEnabled = true;

}
