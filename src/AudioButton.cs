/*
 * Toggles either the sound-effects or the music flag in AudioSettings: Start reads the current
 * flag, each click of the attached Button3D inverts it, and UpdateStatus swaps the icon texture
 * and writes the flag back before the change is saved.
 */
using UnityEngine;

[RequireComponent(typeof(Button3D))]
public class AudioButton : MonoBehaviour, IButtonListener
{
    public enum Type
    {
        Sfx,
        Music
    }

    public Type BtnType;
    public MeshRenderer IconRenderer;
    public Texture2D OnTexture;
    public Texture2D OffTexture;
    public bool BtnEnabled;

	// Use this for initialization
	void Start () {
        if (BtnType == Type.Sfx)
        {
            BtnEnabled = AudioSettings.SfxEnabled;
        }
        if (BtnType == Type.Music)
        {
            BtnEnabled = AudioSettings.MusicEnabled;
        }
        GetComponent<Button3D>().AddListener(this);
        UpdateStatus();
	}

    /// <summary>
    /// Writes BtnEnabled back to the shared flag as well as setting the icon, so the call from
    /// Start rewrites the value it has just read.
    /// </summary>
    void UpdateStatus()
    {
        if (BtnEnabled)
        {
            IconRenderer.material.mainTexture = OnTexture;
        }
        else
        {
            IconRenderer.material.mainTexture = OffTexture;
        }
        if (BtnType == Type.Sfx)
        {
            AudioSettings.SfxEnabled = BtnEnabled;
        }
        if (BtnType == Type.Music)
        {
            AudioSettings.MusicEnabled = BtnEnabled;
        }
    }

    public void OnButton(Button3D button)
    {
        BtnEnabled = !BtnEnabled;
        UpdateStatus();
        Dependencies.Get<Persistent>().Save();        
    }
}
