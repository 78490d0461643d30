// Stand-in for NGUI: UILabel; keeps text, font size and effect style; leaves out fonts and text layout.

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
    }

    string mText = "";
    int mFontSize = 16;
    Effect mEffect = Effect.None;

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; }
    }

    public Effect effectStyle
    {
        get { return mEffect; }
        set { mEffect = value; }
    }
}
