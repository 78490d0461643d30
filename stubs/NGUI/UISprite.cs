// Stand-in for NGUI: UISprite; keeps atlas, sprite name and fill amount; leaves out the atlas lookup and drawing.

public class UISprite : UIWidget
{
    UIAtlas mAtlas;
    string mSpriteName;
    float mFillAmount = 1f;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    /// Share of the sprite drawn (skill cool-down), 0..1.
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = UnityEngine.Mathf.Clamp01(value); }
    }
}
