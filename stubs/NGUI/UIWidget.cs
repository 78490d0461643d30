// Stand-in for NGUI: UIWidget, the base of labels, sprites and textures; keeps color, alpha, depth and size;
// leaves out drawing, pivots, anchors and panels.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    Color mColor = Color.white;
    int mDepth;
    int mWidth = 100;
    int mHeight = 100;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    /// The color's alpha, kept within 0..1.
    public virtual float alpha
    {
        get { return mColor.a; }
        set { mColor.a = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    /// Sizes the widget to its art; there is no art here, so the size stays as it is.
    public virtual void MakePixelPerfect()
    {
    }
}
