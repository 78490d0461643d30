/*
 * Turns the drop config that FileMgr returns for an id into a DropData. The crystal total is split
 * into large, middle and small crystal counts by value tier, money and gold are copied, and at
 * most one item is picked by rolling five item slots in order. With no config for the id, null is
 * returned.
 */
using System;
using GameEvent;
using AppUtility;
using Model;
using UnityEngine;

namespace GameDrop
{
	/// <summary>
	/// 掉落管理类
	/// </summary>
	public class DropMgr : Singleton<DropMgr>,IEvent 
	{
		public DropMgr()
		{

		}
		/// <summary>
		/// 获取掉落数据
		/// </summary>
		/// <returns>掉落数据</returns>
		/// <param name="id">掉落Id.</param>
		public DropData GetDropData(int id)
		{			
			DropData dropData = new DropData();
			// A single DropItemData serves all five slot checks, since at most one item is added.
			DropItemData dropItemData = new DropItemData();
			DropDto cfgData = Singleton<FileMgr>.GetInstance().GetDropData(id); 
			if(cfgData!=null)
			{
				//计算水晶
				if(cfgData.crystal<DropCommon.DROP_RANGE_1)
				{
					dropData.crystalS = cfgData.crystal/DropCommon.DROP_CRYSTAL_SMALL_COUNT;
				}else if(cfgData.crystal<DropCommon.DROP_RANGE_2){
					dropData.crystalL = 1;
					// Random.Range with ints excludes the upper bound, so this gives 1 or 2.
					dropData.crystalM = UnityEngine.Random.Range(1,3);
					int sValue = cfgData.crystal-DropCommon.DROP_CRYSTAL_LARGE_COUNT-dropData.crystalM*DropCommon.DROP_CRYSTAL_MINDLE_COUNT;
					dropData.crystalS = sValue/DropCommon.DROP_CRYSTAL_SMALL_COUNT;
				}else if(cfgData.crystal<DropCommon.DROP_RANGE_3){
					// From 1000 to 2999: 2 to 4 large and 3 to 5 middle, with small taking what
					// remains. For example, 2900 with 2 large and 3 middle leaves 150, which gives
					// 3 small.
					dropData.crystalL = UnityEngine.Random.Range(2,5);
					dropData.crystalM = UnityEngine.Random.Range(3,6);
					int sValue = cfgData.crystal-dropData.crystalL*DropCommon.DROP_CRYSTAL_LARGE_COUNT-dropData.crystalM*DropCommon.DROP_CRYSTAL_MINDLE_COUNT;
					dropData.crystalS = sValue/DropCommon.DROP_CRYSTAL_SMALL_COUNT;
				}else{
					// 3000 and above: for example, 10000 with 4 large and 8 middle leaves 4000,
					// which gives 80 small.
					dropData.crystalL = UnityEngine.Random.Range(4,7);
					dropData.crystalM = UnityEngine.Random.Range(8,13);
					int sValue = cfgData.crystal-dropData.crystalL*DropCommon.DROP_CRYSTAL_LARGE_COUNT-dropData.crystalM*DropCommon.DROP_CRYSTAL_MINDLE_COUNT;
					dropData.crystalS = sValue/DropCommon.DROP_CRYSTAL_SMALL_COUNT;
				}

				//计算物品
                dropData.money = cfgData.money;
                dropData.gold = cfgData.gold;
				// Slots are rolled in order, and the first success returns with one item. Later
				// slots are rolled only after earlier ones fail, so their real chance is lower
				// than their rate.
				if(InRate(cfgData.rate1))
				{
					dropItemData.itemId = cfgData.item1;
					dropItemData.count = 1;
					dropData.dropItemList.Add(dropItemData);
					return dropData;
				}
				if(InRate(cfgData.rate2))
				{
					dropItemData.itemId = cfgData.item2;
					dropItemData.count = 1;
					dropData.dropItemList.Add(dropItemData);
					return dropData;
					
				}
				if(InRate(cfgData.rate3))
				{
					dropItemData.itemId = cfgData.item3;
					dropItemData.count = 1;
					dropData.dropItemList.Add(dropItemData);
					return dropData;
				}
				if(InRate(cfgData.rate4))
				{
					dropItemData.itemId = cfgData.item4;
					dropItemData.count = 1;
					dropData.dropItemList.Add(dropItemData);
					return dropData;
				}
				if(InRate(cfgData.rate5))
				{
					dropItemData.itemId = cfgData.item5;
					dropItemData.count = 1;
					dropData.dropItemList.Add(dropItemData);
					return dropData;
				}
			}else
			{
				return null;
			}
			// Reached when no slot hits: the result has crystals and currency only, with an empty
			// item list.
			return dropData;
		}

		/// <summary>
		/// 判断掉率
		/// </summary>
		/// <returns><c>true</c>在掉率范围内, <c>false</c> 不在掉率范围内.</returns>
		/// <param name="rate">掉率值</param>
		private bool InRate(int rate)
		{
			// Range(0,1000) yields 0 to 999, so the rate is per thousand: 250 hits 25% of the
			// time, 1000 or more always hits, and 0 or less never does.
			if(UnityEngine.Random.Range(0,1000)<rate)	//掉落范围控制在0-1000以内
			{
				return true;
			}
			return false;
		}

		#region IEvent implementation
		public void OnMessage (EventMessageBase message)
		{

		}
		#endregion

	}
}
