// Stand-in for NGUI: UITweener, the base of the tweens; runs forward over `duration` seconds of game time
// (Time.deltaTime), applies the value each frame, then disables itself and calls onFinished once;
// leaves out curves, delays, styles (loop, ping-pong), playing in reverse and real-time tweens.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    /// 0 at `from`, 1 at `to`.
    float mFactor;

    /// Back to the start: the factor is 0 and `from` is applied at once.
    public void ResetToBeginning()
    {
        mFactor = 0f;
        OnUpdate(0f);
    }

    /// Runs on from the current factor (enabled again if it was disabled).
    public void PlayForward()
    {
        enabled = true;
    }

    void Update()
    {
        mFactor = duration > 0f ? mFactor + Time.deltaTime / duration : 1f;
        if (mFactor < 1f)
        {
            OnUpdate(mFactor);
            return;
        }
        mFactor = 1f;
        OnUpdate(1f);
        // Disabled before the callbacks, so a callback that plays this tween again keeps it running.
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    /// Applies the value at the given factor (0..1).
    protected abstract void OnUpdate(float factor);
}
