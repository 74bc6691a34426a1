/*
 * Tweens localScale between From and To. In uses EaseIn and Delay; Out swaps the endpoints and
 * uses EaseOut and DelayOut. Completion runs Anim.Complete.
 */
using UnityEngine;
using Holoville.HOTween;

public class ScaleInOut : Anim
{
    public Vector3 From;
    public Vector3 To;

    public override void StartAnim(InOut inOut)
    {
        Vector3 from, to;
        EaseType easeType;
        float delay;

        if (inOut == InOut.In)
        {
            easeType = EaseIn;
            to = To;
            from = From;
            delay = Delay;
        }
        else
        {
            easeType = EaseOut;
            to = From;
            from = To;
            delay = DelayOut;
        }

        // Snaps to the start scale first so the tween begins at From or To even if an earlier
        // tween left it elsewhere.
        transform.localScale = from;
		
		TweenParms parms = new TweenParms();
        parms.Prop("localScale", to);
        parms.Ease(easeType);
        parms.Delay(delay);
        parms.OnComplete(Complete);

		HOTween.To (transform, Duration, parms);
    }
}
