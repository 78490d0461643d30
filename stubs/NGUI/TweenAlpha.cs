// Stand-in for NGUI: TweenAlpha; fades the alpha of the object's widget from `from` to `to` (linear);
// leaves out panels and easing curves. Without a widget on the object it changes nothing.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        // GetComponents, not GetComponent: on a blank placeholder a lookup must not grow a widget.
        UIWidget[] widgets = gameObject.GetComponents<UIWidget>();
        if (widgets.Length > 0)
        {
            widgets[0].alpha = from + (to - from) * factor;
        }
    }
}
