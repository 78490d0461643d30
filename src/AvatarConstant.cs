using UnityEngine;

/// <summary>
/// The combined avatar texture and where each AvatarPart sits in it, in pixels with y counted
/// from the top. The body takes the top-left quarter; the other parts are 256 x 256 cells
/// around it, none overlapping.
/// </summary>
public static class AvatarConstant
{
    public static Vector2 MAX_AVATAR_TEXTURE_SIZE = new Vector2(1024, 1024);

    public static Rect RECT_MAIN_BODY = new Rect(0, 0, 512, 512);
    public static Rect RECT_HEAD = new Rect(512, 0, 256, 256);
    public static Rect RECT_CHEST = new Rect(768, 0, 256, 256);
    public static Rect RECT_BACK = new Rect(512, 256, 256, 256);
    public static Rect RECT_SHOULDER = new Rect(768, 256, 256, 256);
    public static Rect RECT_HAND = new Rect(0, 512, 256, 256);
    public static Rect RECT_LEG = new Rect(256, 512, 256, 256);
    public static Rect RECT_FOOT = new Rect(512, 512, 256, 256);
    public static Rect RECT_WEAPON = new Rect(768, 512, 256, 256);
    public static Rect RECT_UNKOWN = new Rect(0, 768, 256, 256);
}
