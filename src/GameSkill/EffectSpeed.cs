/*
 * Bullet speed effect: damages enemy targets and sets the global enemy bullet speed factor. The
 * End handler sets that factor back to 1.
 */
using System;
using System.Collections.Generic;
using GameEnitity;

namespace GameSkill
{
    public class EffectSpeed
    {
        
        public static bool EffectBulletSpeedFun(BaseEnitity scr, object dest, string parameter)
        {
			// The parameter is damage#percent. For example, 20#50 takes 20 blood from each enemy
			// target and sets the factor to 0.5. The percent is applied even when there are no
			// targets.
			string[] parStrs = parameter.Split('#');
            List<BaseEnitity> targets = dest as List<BaseEnitity>;
			if(targets != null && targets.Count > 0){
				for (int i = targets.Count - 1; i >= 0; i--)
		        {
		            BaseEnitityData data = targets[i].GetData();
					if(data.m_Type == EnitityType.ENITITY_ENEMY){
						EnemyNormal enemy = targets[i] as EnemyNormal;
						enemy.mBlood -= int.Parse(parStrs[0]);
					}
				}
			}
			int speedPer = int.Parse(parStrs[1]);
			float realSpeedPer = speedPer * 0.01f;
			EnitityMgr.GetInstance().mEffectData.enemyBulletSpeedPer = realSpeedPer;
			return false;
        }
		
		public static bool EffectBulletSpeedFunEnd(BaseEnitity scr, object dest, string parameter)
        {
			EnitityMgr.GetInstance().mEffectData.enemyBulletSpeedPer = 1;
			return false;
        }
    }
}
