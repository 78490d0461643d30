/*
 * Holds one fight UI skill button's pet id, slot, cooldown timers and widgets.
 */
using UnityEngine;

public class SkillButton{
    public int id;
    public int index;
    public float cdTime;
    public float totalCDTime;
    public Transform button;
    public UISprite cdSprite;
}
