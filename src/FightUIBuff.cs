/*
 * Plain data for one buff: id, value, time and its transform.
 */
using Model;
using GameEnitity;
using UnityEngine;

public class FightUIBuff
{
    public int buffId;
    public float value;
    public float time;
    public Transform buffTran;

}
