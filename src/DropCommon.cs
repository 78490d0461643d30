/*
 * Drop tuning constants: the value of small, middle and large crystals (50, 250, 1000) and the
 * crystal-total thresholds DropMgr uses to pick a tier. Also defines DropData, the result of one
 * drop.
 */
using System.Collections.Generic;
using UnityEngine;
using Model;

public class DropCommon
{
	public static int DROP_DATA_MAX_COUNT = 5;

	public static int DROP_CRYSTAL_SMALL_COUNT = 50;
	public static int DROP_CRYSTAL_MINDLE_COUNT = 250;
	public static int DROP_CRYSTAL_LARGE_COUNT = 1000;

	public static int DROP_RANGE_1 = 500;
	public static int DROP_RANGE_2 = 1000;
	public static int DROP_RANGE_3 = 3000;
	public static int DROP_RANGE_4 = 10000;
}

public class DropItemData
{
    public int itemId;
    public int count;
}

public class DropData
{	
	public List<DropItemData> dropItemList; //掉落物品列表
	public int money;
	public int gold;
	public int crystalS;
	public int crystalM;
	public int crystalL;

	public DropData ()
	{
		// The list is created up front so callers can add to it or iterate it without null checks.
		dropItemList = new List<DropItemData> ();
	}
}
