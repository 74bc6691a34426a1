/*
 * Slides one localPosition axis between From and To. In uses EaseIn and Delay, while Out swaps the
 * endpoints and uses EaseOut and DelayOut. The other two coordinates keep their current values,
 * and completion runs Anim.Complete.
 */
using UnityEngine;
using Holoville.HOTween;

public class SlideInOut : Anim
{
    public Axis Axis;
    public float From;
    public float To;

    public override void StartAnim(InOut inOut)
    {
        float fromF, toF;
        EaseType easeType;
        float delay;

        if (inOut == InOut.In)
        {
            easeType = EaseIn;
            toF = To;
            fromF = From;
            delay = Delay;
        }
        else
        {
            easeType = EaseOut;
            toF = From;
            fromF = To;
            delay = DelayOut;
        }

        // Both positions start from the current position, so only the chosen axis differs; with
        // Axis Y, From -2, To 0 and the object at (3, 5, 1), it tweens from (3, -2, 1) to (3, 0,
        // 1).
        Vector3 initpos = transform.localPosition;
        Vector3 endpos = initpos;
        
        if (Axis == Axis.X)
        {
            initpos.x = fromF;
            endpos.x = toF;
        }
        else if (Axis == Axis.Y)
        {
            initpos.y = fromF;
            endpos.y = toF;
        }
        else if (Axis == Axis.Z)
        {
            initpos.z = fromF;
            endpos.z = toF;
        }

        // Jumps to the start position before tweening, even if there is a Delay.
        transform.localPosition = initpos;
		
		TweenParms parms = new TweenParms();
        parms.Prop("localPosition",endpos);
        parms.Ease(easeType);
        parms.Delay(delay);
        parms.OnComplete(Complete);

		HOTween.To (transform, Duration, parms);
    }
}
