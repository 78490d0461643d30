using Model;
using GameEnitity;
using UnityEngine;

public class FightUIBuff
{
    public int buffId;
    public float value;
    /// <summary>
    /// Together with value, these hold per-buff UI state.
    /// </summary>
    public float time;
    public Transform buffTran;

}

public class SkillButton{
    public int id;
    public int index;
    /// <summary>
    /// Remaining cooldown, counted against totalCDTime.
    /// </summary>
    public float cdTime;
    public float totalCDTime;
    public Transform button;
    public UISprite cdSprite;
}
