// Stand-in for NGUI: TweenPosition; moves the local position from `from` to `to` (linear);
// leaves out world space and easing curves.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}
