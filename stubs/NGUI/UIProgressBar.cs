// Stand-in for NGUI: UIProgressBar; keeps its value (0..1) and alpha; leaves out the foreground/thumb widgets,
// dragging and change events.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;
    float mAlpha = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
