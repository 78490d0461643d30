/*
 * Skill effect that damages each enemy-type entity in the target list and then creates item
 * entities through EnitityMgr. The '#'-separated parameter gives damage in field 0, item module id
 * in field 1 and item count in field 2.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEnitity;
using AppUtility;
namespace GameSkill
{
    public class EffectItem
    {
        public static bool EffectItemFun(BaseEnitity scr, object dest, string parameter)
        {
			List<BaseEnitity> enemyList = dest as List<BaseEnitity>;
			string[] array = parameter.Split(new char[]{'#'});
			if (enemyList != null && enemyList.Count > 0)
            {
				for (int i = enemyList.Count - 1; i >= 0; i--)
                {
                    BaseEnitityData data = enemyList[i].GetData();
					if(data.m_Type == EnitityType.ENITITY_ENEMY)
					{
                        EnemyNormal enemy = enemyList[i] as EnemyNormal;
                    	enemy.mBlood -= int.Parse(array[0]);
					}
                }
            }
			//生成的道具个数
			int itemCount = int.Parse(array[2]);
			// With "100#7#3", three items of module 7 are created, all at the fixed position (600,
			// 300, 0). A count of 0 creates none.
			for(int count = 0; count < itemCount; count++)
			{
            	ItemEnitityData itemData = new ItemEnitityData();
            	itemData.m_MoudleId = int.Parse(array[1]);
            	itemData.m_position = new Vector3(600f,300f,0f);
            	
            	AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().CreateEnitity(GameEnitity.EnitityType.ENITITY_ITEM, itemData);
			}
            return false;
        }
    }
	
}
