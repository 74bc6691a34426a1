/*
 * An Anim subclass whose StartAnim does nothing.
 */
using UnityEngine;
using Holoville.HOTween;

public class FadeInOut : Anim
{
    public override void StartAnim(InOut inOut)
    {
    }
}
