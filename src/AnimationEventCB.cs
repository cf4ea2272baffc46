using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on an animated object; the clip's animation events call animationEvent(idx),
/// animation1, animation2 and animationEnd, which run the callbacks the scripts set here.
/// </summary>
public class AnimationEventCB : MonoBehaviour
{
    public delegate void EndEvent();
    public delegate void AnimEvent();

    private Dictionary<int, AnimEvent> eventCBDict = new Dictionary<int, AnimEvent>();
    private AnimEvent animation1CB;
    private AnimEvent animation2CB;
    private EndEvent animationEndCB;

    // Clears the numbered event callbacks.
    public void init()
    {
        eventCBDict.Clear();
    }

    public void setAnimationEventCB(int idx, AnimEvent cb)
    {
        eventCBDict[idx] = cb;
    }

    public void setAnimation1CB(AnimEvent cb)
    {
        animation1CB = cb;
    }

    public void setAnimation2CB(AnimEvent cb)
    {
        animation2CB = cb;
    }

    public void setAnimationEndCB(EndEvent cb)
    {
        animationEndCB = cb;
    }

    // Animation event with an int parameter.
    public void animationEvent(int idx)
    {
        AnimEvent cb;
        if (eventCBDict.TryGetValue(idx, out cb) && cb != null)
        {
            cb();
        }
    }

    public void animation1()
    {
        if (animation1CB != null)
        {
            animation1CB();
        }
    }

    public void animation2()
    {
        if (animation2CB != null)
        {
            animation2CB();
        }
    }

    public void animationEnd()
    {
        if (animationEndCB != null)
        {
            animationEndCB();
        }
    }
}
