// Stand-in for NGUI: UITexture; keeps its uv rectangle (and the widget's color); leaves out the texture and drawing.
using UnityEngine;

public class UITexture : UIWidget
{
    Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Rect uvRect
    {
        get { return mRect; }
        set { mRect = value; }
    }
}
