/*
 * Collects callbacks through setAnimationEvent and runs each of them, in the order added, whenever
 * an animation clip calls AnimationDoEvent.
 */
using UnityEngine;

public class CustomAnimationEvent{
    public delegate void CustomEvent();
    public event CustomEvent onEvent;

    public void setAnimationEvent(CustomEvent cb)
    {
        onEvent += cb;
    }
    /// <summary>
    /// Animation clip 呼叫事件
    /// </summary>
    public void AnimationDoEvent() {
        onEvent();
    }
}
