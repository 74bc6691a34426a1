/*
 * Fades the alpha of the renderer's material colour from 0 to 1. In uses EaseIn and Delay; Out fades
 * from 1 to 0 with EaseOut and DelayOut. Completion runs Anim.Complete.
 */
using UnityEngine;
using Holoville.HOTween;

public class FadeInOut : Anim
{
    public override void StartAnim(InOut inOut)
    {
        float from, to;
        EaseType easeType;
        float delay;

        if (inOut == InOut.In)
        {
            easeType = EaseIn;
            from = 0f;
            to = 1f;
            delay = Delay;
        }
        else
        {
            easeType = EaseOut;
            from = 1f;
            to = 0f;
            delay = DelayOut;
        }

        Color color = renderer.material.color;
        color.a = from;
        renderer.material.color = color;
        color.a = to;

		TweenParms parms = new TweenParms();
        parms.Prop("color", color);
        parms.Ease(easeType);
        parms.Delay(delay);
        parms.OnComplete(Complete);

		HOTween.To (renderer.material, Duration, parms);
    }
}
