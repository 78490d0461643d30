/*
 * Static skill-effect handlers that share one signature. Those that read their parameter split it
 * on '#'. EffectAttackFun and EffectAttackStopFun damage enemy-type entities in the target list
 * and change shared state, and their End handlers undo the change. The attack pair adds and then
 * removes a fraction on the player's attack percent. The stop pair switches the enemyCanShoot flag
 * in EnitityMgr's effect data off and back on.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEnitity;
using AppUtility;
namespace GameSkill
{
    public class EffectAttack
    {
        public static bool EffectAttackFun(BaseEnitity scr, object dest,string parameter)
        {
            // Field 0 is the damage dealt to each enemy and field 1 the attack-speed bonus in
            // percent. For "50#20", each enemy loses 50 blood and the player gains 0.2.
            string[] array = parameter.Split(new char[]{'#'});
            List<BaseEnitity> enemyList = dest as List<BaseEnitity>;

            if (enemyList != null && enemyList.Count > 0)
            {
                for (int i = enemyList.Count - 1; i >= 0; i--)
                {
                    BaseEnitityData data = enemyList[i].GetData();
                    // Entities of any other type in the list are passed over untouched.
                    if (data.m_Type == EnitityType.ENITITY_ENEMY)
                    {
                        EnemyNormal enemy = enemyList[i] as EnemyNormal;
                        enemy.mBlood -= int.Parse(array[0]);
                    }
                }
            }
            //攻速增加
            
            int attackPer = int.Parse(array[1]);
           //跟有关的一律是百分比 比如攻速
            float bonus = attackPer * 0.01f;
            GameEnitity.Player player = EnitityMgr.GetInstance().GetPlayer();
            // Percent values are stored as fractions, so 20 becomes 0.2 and is added on top of any
            // bonus already present.
            player.mPlayerData.m_effectAttackPercent += bonus;
            player.RestEmitter();
            return false;
        }
        public static bool EffectAttackFunEnd(BaseEnitity scr, object dest,string parameter)
        {
            
			string[] array = parameter.Split(new char[]{'#'});
            int attackPer = int.Parse(array[1]);

            float bonus = attackPer * 0.01f;
            GameEnitity.Player player = EnitityMgr.GetInstance().GetPlayer();
            // Subtracts the same fraction EffectAttackFun added, so both calls must receive the
            // same field 1. No damage is dealt here.
            player.mPlayerData.m_effectAttackPercent -= bonus;
            player.RestEmitter();

            return false;
        }

        public static bool EffectAttackStopFun(BaseEnitity scr, object dest,string parameter)
        {
            string[] array = parameter.Split(new char[]{'#'});
            List<BaseEnitity> enemyList = dest as List<BaseEnitity>;

            if (enemyList != null && enemyList.Count > 0)
            {
                for (int i = enemyList.Count - 1; i >= 0; i--)
                {
                    BaseEnitityData data = enemyList[i].GetData();
                    if (data.m_Type == EnitityType.ENITITY_ENEMY)
                    {
                        EnemyNormal enemy = enemyList[i] as EnemyNormal;
                        enemy.mBlood -= int.Parse(array[0]);
                    }
                }
            }
           
            // The flag stays false until EffectAttackStopFunEnd sets it back to true.
            EnitityMgr.GetInstance().mEffectData.enemyCanShoot = false;

            return false;
        }
        public static bool EffectAttackStopFunEnd(BaseEnitity scr, object dest, string parameter)
        {
            EnitityMgr.GetInstance().mEffectData.enemyCanShoot = true;
            return false;
        }
        public static bool EffectAttackDash(BaseEnitity scr, object dest, string parameter)
        {
            // Returns true and does nothing else, unlike every other handler in this class, which
            // returns false.
            return true;
        }
    }
}
