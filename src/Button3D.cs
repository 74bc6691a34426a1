/*
 * Clickable 3D button driven by Unity's mouse callbacks: pressing swaps in the down texture and
 * plays the button sound, releasing over the button notifies every registered IButtonListener and
 * then restores the original texture after a short delay, and leaving the button also restores it.
 * InputEnabled gates all three callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Button3D : MonoBehaviour
{
    public TextMesh TextField;
    public Texture2D DownTexture;
    public MeshRenderer BtnBg;
    public System.Object Data;
    public string InitButtonText;
    string buttonText;
    Texture orgTexture;
    public bool InputEnabled = true;
    List<IButtonListener> listeners = new List<IButtonListener>();
    void OnDestroy() { 
        listeners.Clear();
        listeners = null;
    }

    // Use this for initialization
    void Start()
    {
        if (BtnBg != null)
        {
            // Captured once so the pressed texture can be undone; with no BtnBg, no texture
            // swapping happens at all.
            orgTexture = BtnBg.material.mainTexture;
        }

        if (InitButtonText != null && InitButtonText.Length > 0)
        {
            ButtonText = InitButtonText;
        }
    }

    public string ButtonText
    {
        set
        {
            // TextField must be assigned before this setter is used.
            TextField.text = value;
            buttonText = value;
        }
        get
        {
            return buttonText;
        }
    }

    public void ScaleText(float xScale, float yScale)
    {
        Vector3 scale = TextField.transform.localScale;
        scale.x *= xScale;
        scale.y *= yScale;
        TextField.transform.localScale = scale;
    }

    public void AddListener(IButtonListener listener)
    {
        listeners.Add(listener);
    }

    public void RemoveListener(IButtonListener listener)
    {
        listeners.Remove(listener);
    }

    void OnMouseDown()
    {
        if (!InputEnabled)
        {
            return;
        }
        if (DownTexture != null && BtnBg != null)
        {
            BtnBg.material.mainTexture = DownTexture;
        }
        Dependencies.Get<AudioPlayer>().Play(AudioPlayer.ID.Button);
    }

    /// <summary>
    /// Unity runs a mouse callback that returns IEnumerator as a coroutine, so the reset waits 0.1
    /// s.
    /// </summary>
    IEnumerator OnMouseExit()
    {
        if (InputEnabled && BtnBg != null)
        { 
            yield return new WaitForSeconds(.1f);
            BtnBg.material.mainTexture = orgTexture;
        }
    }

    IEnumerator OnMouseUpAsButton()
    {
        if (InputEnabled)
        {
            // copy list because if anyone removes themselves, it breaks the iteration
            List<IButtonListener> listCopy = listeners.GetRange(0, listeners.Count);
            foreach (IButtonListener listener in listCopy)
            {
                listener.OnButton(this);
            }
            // Hands back the reset routine so the texture returns after the listeners have run.
            return OnMouseExit();
        }
        return null;
    }    
}
