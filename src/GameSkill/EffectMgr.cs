/*
 * Dispatches skill effects by name. Init fills a table that maps effect function names to static
 * handlers, ExecuteEffect calls the handler named in the skill data, and ExecuteEffectEnd calls
 * the matching End handler. Init must run before either call.
 */
using System.Collections.Generic;
using GameEnitity;
using UnityEngine;

namespace GameSkill
{
	public class EffectMgr : AppUtility.Singleton<EffectMgr>
    {
        delegate bool ExecuteEffectDelegate(BaseEnitity scr,  object dest, string parameter);
		
		Dictionary<string,ExecuteEffectDelegate> effectDic;

        public EffectMgr()
        {
        }

        public void Init()
        {
			// Builds a new dictionary on each call, so repeating Init does not hit duplicate keys.
			effectDic = new Dictionary<string,ExecuteEffectDelegate>();
			
			//HP's skill effect
			effectDic.Add("EffectHpNum",EffectHp.EffectHpNum);
			effectDic.Add("EffectHpPercent",EffectHp.EffectHpPercent);
			effectDic.Add("EffectProtect",EffectHp.EffectProtect);
			
			//Item's skill effect
			effectDic.Add("EffectItemFun",EffectItem.EffectItemFun);
			
			//Attack's skill effect
			effectDic.Add("EffectAttackFun",EffectAttack.EffectAttackFun);
			effectDic.Add("EffectAttackFunEnd",EffectAttack.EffectAttackFunEnd);
			effectDic.Add("EffectAttackStopFun",EffectAttack.EffectAttackStopFun);
			effectDic.Add("EffectAttackStopFunEnd",EffectAttack.EffectAttackStopFunEnd);
			
			
			//Speed's skill effect
			effectDic.Add("EffectBulletSpeedFun",EffectSpeed.EffectBulletSpeedFun);
			effectDic.Add("EffectBulletSpeedFunEnd",EffectSpeed.EffectBulletSpeedFunEnd);
        }

        public void ExecuteEffect(BaseEnitity scr, object dest, string funName, string parameter)
        {
			// Unknown names are ignored, and the handler's bool result is discarded.
			if(effectDic.ContainsKey(funName)){
				effectDic[funName](scr, dest, parameter);
			}
        }
		
		public void ExecuteEffectEnd(BaseEnitity scr, object dest, string funName, string parameter)
		{
			// For example, EffectBulletSpeedFun becomes EffectBulletSpeedFunEnd. Names with no End
			// entry do nothing.
			funName += "End";
			if(effectDic.ContainsKey(funName)){
				effectDic[funName](scr, dest, parameter);
			}
		}
       
		
		
	}
}
