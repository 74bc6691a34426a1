/*
 * Base for tweened in/out animations. Start plays the In animation when TriggerOnStart is set, and
 * subclasses call Complete when their tween ends. Complete raises Done, then either hands off to
 * an out animation or destroys the object.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public abstract class Anim : MonoBehaviour
{
    public enum InOut
    {
        In,
        Out
    }

    public bool TriggerOnStart = true;
    public EaseType EaseIn = EaseType.EaseOutCubic;
    public EaseType EaseOut = EaseType.EaseInCubic;
    public float Duration = 0.5f;
    public bool AutoAnimOut = false;
    public bool DestroyWhenDone = false;
    public Anim AnimOutOverride = null;
    public float Delay = 0.0f;
    public float DelayOut = 0.0f;

    public delegate void DoneHandler ();
    public event DoneHandler Done;

    private bool autoAnimOutDone;

    public abstract void StartAnim(InOut inOut);

    void Start()
    {
        if (TriggerOnStart)
            StartAnim(InOut.In);
    }

    protected void Complete()
    {
        if (Done != null) {
            Done();
        }

        // The first completion with AutoAnimOut set starts AnimOutOverride's Out animation and
        // does nothing if no override is set. A later completion, or any completion with
        // AutoAnimOut off, destroys the object if DestroyWhenDone is set.
        if (AutoAnimOut && !autoAnimOutDone)
        {
            autoAnimOutDone = true;

            if (AnimOutOverride != null)
            {
                AnimOutOverride.StartAnim(InOut.Out);
            }
        }
        else if (DestroyWhenDone)
        {
            Destroy(gameObject);
        }
    }
}
